/*
 * Keeps one gun from an array active, chosen at scene start from the saved WeaponIndex, and lets
 * the HUD cycle guns or dismiss the upgrade prompt. At start it shows the matching HUD cover and
 * loads that weapon's saved upgrades into its Gun.
 */
using UnityEngine;
using UnityEngine.UI;
public class GunManager : MonoBehaviour
{    
    public GameObject[] guns;
    public int gunIndex;

    void Start()
    {
        // A missing key selects the first gun; a saved index past the end of guns fails in
        // SwitchGun.
        gunIndex = PlayerPrefs.GetInt("WeaponIndex");
        SwitchGun(gunIndex);

        if(gunIndex == 0)
        {
            ScreenManager.GetChild("Canvas", "HudPanel").transform.Find("Gun1Cover").gameObject.SetActive(true);
            ScreenManager.GetChild("Canvas", "HudPanel").transform.Find("Gun2Cover").gameObject.SetActive(false);

            CurrentGun.LoadWeapon1Upgrades();
        }
        else if(gunIndex == 1)
        {
            ScreenManager.GetChild("Canvas", "HudPanel").transform.Find("Gun1Cover").gameObject.SetActive(false);
            ScreenManager.GetChild("Canvas", "HudPanel").transform.Find("Gun2Cover").gameObject.SetActive(true);

            CurrentGun.LoadWeapon2Upgrades();
        }
    }

    public Gun CurrentGun
    {
        get
        {
            // Looked up on each access, so it follows gunIndex.
            return guns[gunIndex].GetComponent<Gun>();
        }
    }

    public void SwitchGun()
    {
        Next();
        CurrentGun.Pick();
    }

    public void SwitchGun(int index)
    {
        if (guns.Length > 0)
        {
            for (int i = 0; i < guns.Length; i++)
            {
                guns[i].SetActive(false);
            }
            guns[index].SetActive(true);
            gunIndex = index;
        }
    }

    public void Next()
    {
        if (guns.Length > 0)
        {
            for (int i = 0; i < guns.Length; i++)
            {
                guns[i].SetActive(false);
            }

            gunIndex += 1;

            // Wraps around: with two guns, index 1 steps back to 0. Covers and upgrades are not
            // reloaded here.
            if (gunIndex > guns.Length - 1) gunIndex = 0;

            guns[gunIndex].SetActive(true);
        }
    }

    public GameObject _MessageUpgradeImage;
    public void FncDeactiveMessage()
    {
        _MessageUpgradeImage.SetActive(false);

        for (int i = 0; i < guns.Length; i++)
        {
            // Restores the crosshairs that the upgrade prompt hid.
            guns[i].GetComponent<Gun>().showCrosshair = true;
        }
    }
}
