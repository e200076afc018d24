/*
 * Each frame, enables and whitens the attached button when a Unity Ads or Vungle video is
 * available, and otherwise disables and blackens it.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoButtonUpdate : MonoBehaviour
{
	private void Update()
	{
		if (VideoAdsIntegration.Instance.IsReady || Vungle.isAdvertAvailable())
		{
			this.GetComponent<Image>().color = Color.white;
			this.GetComponent<Button>().interactable = true;
		}
		else
		{
			this.GetComponent<Image>().color = Color.black;
			this.GetComponent<Button>().interactable = false;
		}
	}
}
