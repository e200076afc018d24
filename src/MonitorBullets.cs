using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each frame while active, shows the saved integer under the key named by data.
/// </summary>
public class MonitorBullets : MonoBehaviour
{
    public string data;
    public Text text;

	void Update()
    {
        if (gameObject.activeSelf)
            text.text = PlayerPrefs.GetInt(data).ToString();
	}
}
