/*
 * Opens, via ScreenManager, the panel named in goBackPanel, which Deactivator sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class Escape : MonoBehaviour
{
    public string goBackPanel;

    public GameObject DuckMesh;

    void Update()
    {
    }

    /// <summary>
    /// Returning to SelectDuckPanel also shows the given object, and returning to SelectModePanel
    /// hides it. A null object is skipped, and other panels ignore the object.
    /// </summary>
    public void GoBack(GameObject ObjectToActivate)
    {
        if (goBackPanel.Equals("SelectDuckPanel"))
        {
            ScreenManager.SetActive("Canvas", goBackPanel);

            if (ObjectToActivate != null)
                ObjectToActivate.SetActive(true);
        }
        else if (goBackPanel.Equals("SelectModePanel"))
        {
            ScreenManager.SetActive("Canvas", goBackPanel);

            if (ObjectToActivate != null)
                ObjectToActivate.SetActive(false);
        }
        else
        {
            ScreenManager.SetActive("Canvas", goBackPanel);
        }
    }
}
