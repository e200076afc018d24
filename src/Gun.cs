/*
 * Drives one player weapon: firing on a cooldown, ammo and bag counts kept in PlayerPrefs, reloads
 * chained through Invoke timers, zoom, a crosshair that turns red while aimed at a living duck,
 * and a slow-motion follow shot. Update advances the cooldown, duck lock, follow-shot phases, zoom
 * and crosshair colour each frame. Fire spends a round and spawns a bullet that is removed after
 * range divided by speed seconds. It also schedules the multi-kill check and, when the gun is
 * empty, the reload chosen by multipleReload. Saved upgrade levels set chamber, range, quickness
 * and jerkPitch when GunManager calls a load method.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Gun : MonoBehaviour
{
    //Private Temporary Data
    Animation anim;
    AudioSource audi;

    //Public Animation Clips
    public AnimationClip idleAnim;
    public AnimationClip fireAnim, reloadAnim, pickAnim, holdAnim;

    //Audio Clips
    public AudioClip fireAudio, reloadAudio;

    //Firing Position
    public Transform firingPosition;

    //Bullet List
    public GameObject primaryBullet, specialBullet;

    //Special Fire Button
    public GameObject specialFireButton;

    //Weapon Attribute
    public float fireDelay = 0.5f;
    /// <summary>
    /// Not used; reload timing comes from the animation clip lengths.
    /// </summary>
    float reloadDelay = 1.0f;
    public float range = 100.0f;
    public GameObject fireEffect;
    /// <summary>
    /// Starts false, so the first shot is possible only after fireDelay has elapsed; Fire clears it
    /// after every call.
    /// </summary>
    bool canFire;
    /// <summary>
    /// Seconds since canFire was cleared; Update resets it to zero when the cooldown ends.
    /// </summary>
    float fireTimer;

    //Gun Bag and Ammo
    public int bagCapacity, bag, chamber, ammo;

    //A special Weapon
    public bool multipleReload;

    //Crosshair
    public bool showCrosshair;
    public Texture2D crosshair;
    /// <summary>
    /// Red while locked and white otherwise; set in Update and used by OnGUI.
    /// </summary>
    Color crosshairColor;
    public Texture2D scope;
    /// <summary>
    /// True from Zoom until ZoomOut steps below index 0; while true, OnGUI draws no crosshair.
    /// </summary>
    bool zoom;

    //Locking System
    public float lockDelay = 2.0f;

    //Field of View
    public int[] fovs;
    /// <summary>
    /// Index into fovs that ZoomAdjustment eases the main camera toward; 0 is the unzoomed view.
    /// </summary>
    int zoomIndex;

    //Locked and Lock Target
    bool locked;
    /// <summary>
    /// Set by LockTarget; the next completed lock stores that duck as the follow-shot target and
    /// clears the flag.
    /// </summary>
    bool lockTarget;
    /// <summary>
    /// Seconds the centre ray has stayed on a duck; any other hit or a miss resets it.
    /// </summary>
    float lockTime;

    public bool IsLocked
    {
        get
        {
            return locked;
        }
    }

    //Prediction System
    public GameObject specialCam;
    /// <summary>
    /// True from SpecialFire until ExitPrediction; it gates the follow-shot logic in Update and
    /// makes Fire spawn specialBullet.
    /// </summary>
    bool prediction;
    /// <summary>
    /// Follow shot phase: 0 until Stage1 fires, 1 while slow motion eases back, 2 while tracking
    /// the bullet to the target.
    /// </summary>
    int status;
    /// <summary>
    /// source is the last bullet Fire spawned; target is the duck frozen by a requested lock.
    /// </summary>
    GameObject source, target;

    //Jerk System
    public bool useJerk;
    public float jerkPitch = 10;
    public float quickness = 0.3f;
    GameObject lastPosition;

    //GUI System
    bool isBagEmpty;
    /// <summary>
    /// Set true by a reload attempt that finds ammo and bag both at zero; ReloadChamber and reloads
    /// that find rounds in the bag clear it.
    /// </summary>
    public bool IsBagEmpty
    {
        get
        {
            return isBagEmpty;
        }
        set
        {
            isBagEmpty = value;
        }
    }

    void Awake()
    {
        anim = GetComponent<Animation>();
        audi = GetComponent<AudioSource>();

        // Restarts at zero for each new instance, so the upgrade prompt can appear on that
        // instance's first shot.
        FireCount = 0;
    }

    void Start()
    {
        // Missing keys read as zero, so a fresh save starts with an empty bag and no rounds.
        bagCapacity = PlayerPrefs.GetInt("BagCapacity");
        bag = PlayerPrefs.GetInt("Bag");
        ammo = PlayerPrefs.GetInt("Ammo");

        // An empty gun is refilled at once from the bag, without animation or sound: bag 5 and
        // chamber 3 leave ammo 3 and bag 2.
        if(ammo == 0)
        {
            ReloadChamber();
        }
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.F))
        {
            Fire();
        }

        // Cooldown: with fireDelay 0.5 at 60 fps, roughly 30 frames pass before canFire returns;
        // deltaTime is scaled, so slow motion stretches it.
        if(!canFire)
        {
            fireTimer += Time.deltaTime;
            if(fireTimer > fireDelay)
            {
                canFire = true;
                fireTimer = 0.0f;
            }
        }

        RaycastHit hit;
        // The lock ray starts at the main camera, not the muzzle, so locking follows where the
        // view points.
        if(Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, range))
        {
            GameObject obj = hit.transform.gameObject;

            if (obj.tag == "Duck")
            {
                lockTime += Time.deltaTime;

                // After lockDelay seconds on a duck, locked mirrors whether that duck is alive;
                // lockTime keeps growing, so this check repeats every later frame while the ray
                // stays on it.
                if(lockTime >= lockDelay)
                {
                    locked = obj.GetComponent<Duck>().IsAlive;

                    // A lock captures a target only after LockTarget, and only once per request.
                    if(lockTarget)
                    {
                        this.target = obj;
                        this.target.GetComponent<Duck>().Freeze();
                        lockTarget = false;
                    }
                }
            }
            else
            {
                locked = false;
                lockTime = 0.0f;
            }
        }
        else
        {
            lockTime = 0.0f;
            locked = false;
        }

        // Scene-view rays for the camera aim and the muzzle aim, each range units long.
        Debug.DrawRay(Camera.main.transform.position, Camera.main.transform.forward * range, Color.red);
        Debug.DrawRay(firingPosition.position, firingPosition.forward * range, Color.red);

        if (prediction)
        {
            // Once Stage1 has fired, a follow shot with no locked duck or with its bullet gone
            // ends here at full speed.
            if (source == null || this.target == null)
            {
                if (status != 0) ExitPrediction();
                // Returning here also skips the zoom easing and the crosshair colour for this
                // frame.
                return;
            }
            // Time.deltaTime shrinks with timeScale, so the ease starts very slowly from 0.001 and
            // speeds up as timeScale grows; meanwhile the camera watches the bullet, which is
            // steered at the target.
            if(status == 1)
            {
                Time.timeScale = Mathf.Lerp(Time.timeScale, 1, Time.deltaTime * 2);

                specialCam.transform.LookAt(source.transform.position);
                source.transform.LookAt(this.target.transform);
                specialCam.transform.position += specialCam.transform.forward * 5 * Time.deltaTime;

                // Past 0.3, the rest of the ease is skipped and normal speed resumes at once.
                if(Time.timeScale > 0.3f)
                {
                    Time.timeScale = 1;
                    status = 2;
                }
            }

            // Both phases can run in the same frame when phase 1 has just finished.
            if(status == 2)
            {
                source.transform.LookAt(this.target.transform);
                specialCam.transform.position += specialCam.transform.forward * 5 * Time.deltaTime;

                float distance = Vector3.Distance(source.transform.position, this.target.transform.position);
                // Within one unit of the duck the follow shot ends, and ExitPrediction kills the
                // duck.
                if(distance < 1)
                {
                    ExitPrediction();
                }
            }
        }

        // Runs every frame, so fovs needs an entry at every index zoomIndex can reach, at least
        // index 0 always and index 1 once Zoom is called.
        ZoomAdjustment(zoomIndex);

        if(locked)
        {
            crosshairColor = Color.red;
        }
        else
        {
            crosshairColor = Color.white;
        }
    }

    public void SpecialFire()
    {
        // Uses the same gate as Fire but spends nothing itself; the round is spent when Stage1
        // calls Fire.
        if(canFire && ammo > 0 && !anim.IsPlaying(reloadAnim.name))
        {
            LockTarget();
            // Detaching the camera lets it move free of the gun; ExitPrediction puts it back.
            specialCam.transform.parent = null;
            specialCam.SetActive(true);
            prediction = true;
            showCrosshair = false;

            // Invoke counts scaled time, so this runs half a game second later, giving Update time
            // to capture a target for the pending lock.
            Invoke("Stage1", 0.5f);
        }
    }

    void Stage1()
    {
        // Fire spawns specialBullet here because prediction is already true; the near-freeze that
        // follows starts phase 1.
        Fire();
        Time.timeScale = 0.001f;
        status = 1;
    }

    public void ExitPrediction()
    {
        prediction = false;
        status = 0;
        // Normal speed is restored, and the camera goes back under the gun's parent at the pose of
        // that parent's child at index 2.
        Time.timeScale = 1;
        specialCam.SetActive(false);
        specialCam.transform.parent = transform.parent;
        specialCam.transform.position = transform.parent.GetChild(2).position;
        specialCam.transform.rotation = transform.parent.GetChild(2).rotation;
        showCrosshair = true;

        // The bullet is removed, and a target that is still alive is killed, so a follow shot that
        // ends with its target set always kills that duck.
        Destroy(source);

        if(target != null && target.GetComponent<Duck>().IsAlive)
        {
            target.GetComponent<Duck>().Die();
        }
    }

    void OnGUI()
    {
        // The crosshair is hidden while zoomed, while showCrosshair is off during the follow shot
        // or the upgrade prompt, and until ScreenManager reports the game started.
        if(!zoom)
        {
            if (showCrosshair && ScreenManager.Started)
            {
                if (crosshair)
                {
                    GUI.color = crosshairColor;
                    // Centred on screen: on a 1920 by 1080 screen, a 64-pixel texture is drawn at
                    // 928, 508.
                    GUI.DrawTexture(new Rect(Screen.width * 0.5f - crosshair.width * 0.5f, Screen.height * 0.5f - crosshair.height * 0.5f, crosshair.width, crosshair.height), crosshair);
                    // Resets the tint so later GUI drawing is not coloured.
                    GUI.color = Color.white;
                }
            }
        }
    }


    //Firing Method Using Animation and Particle Effects
    public void Fire()
    {
        if (canFire && ammo > 0 && !anim.IsPlaying(reloadAnim.name))
        {
            // Kill count before the shot; MultiKill later subtracts it from the count after the
            // bullet's flight.
            PlayerPrefs.SetInt("PreKill", Variable.Killed);
            if (fireEffect) Instantiate(fireEffect, firingPosition.position, firingPosition.rotation);
            anim.Play(fireAnim.name);
            audi.clip = fireAudio;
            audi.Play();
            DecreaseAmmo();
            FncShowGunUpgradeLevel();

            if (ammo <= 0)
            {
                // With the last round gone, the HUD fire and pause buttons are hidden until a
                // reload path shows them again; the reload waits for the fire animation plus one
                // second.
                ScreenManager.GetChild("HudPanel", "PauseButton").SetActive(false);
                ScreenManager.GetChild("HudPanel", "FireButton").SetActive(false);
                Invoke(multipleReload ? "BeginReload" : "Reload", fireAnim.length + 1);
            }

            // The latest bullet becomes source, which the follow shot steers and tracks.
            GameObject bullet = Instantiate(prediction ? specialBullet : primaryBullet, firingPosition.position, firingPosition.rotation);
            source = bullet;

            // Flight time: range 40 at speed 80 gives 0.5 s, so MultiKill runs at 0.7 s, just
            // after the bullet is destroyed.
            float delay = range / bullet.GetComponent<Bullet>().speed;
            Invoke("MultiKill", delay + 0.2f);

            Destroy(bullet, range / bullet.GetComponent<Bullet>().speed);

            if (useJerk) GetComponentInParent<Player>().Jerk();
        }

        // Cleared even when the shot was refused, so a refused call also restarts the cooldown.
        canFire = false;
    }

    public void MultiKill()
    {
        PlayerPrefs.SetInt("PostKill", Variable.Killed);

        int currentKill = PlayerPrefs.GetInt("PostKill") - PlayerPrefs.GetInt("PreKill");

        if(currentKill > 1)
        {
            // Three kills in one flight give +30 coins, +15 score and the text MULTI KILL +30
            // COINS; a single kill adds nothing here.
            PlayerPrefs.SetInt(DataList.CURRENT_COINS, PlayerPrefs.GetInt(DataList.CURRENT_COINS) + (currentKill * 10));
            PlayerPrefs.SetInt(DataList.CURRENT_SCORE, PlayerPrefs.GetInt(DataList.CURRENT_SCORE) + (currentKill * 5));

            GameObject multiKillMessage = ScreenManager.GetChild("HudPanel", "MultiKillMessage");
            multiKillMessage.transform.Find("Text").GetComponent<Text>().text = "MULTI KILL +" + (currentKill * 10) + " COINS";
            multiKillMessage.GetComponent<Deactivator>().Activate();
        }
    }

    public void DecreaseAmmo()
    {
        ammo -= 1;
        // Clamped so ammo never goes below zero, then saved at once.
        if (ammo <= 0) ammo = 0;
        PlayerPrefs.SetInt("Ammo", ammo);
    }

    public void Reload()
    {
        // Plays the reload animation and fills the chamber when it ends; with an empty bag nothing
        // plays and the HUD buttons stay hidden.
        if (bag > 0)
        {
            anim.Play(reloadAnim.name);
            audi.clip = reloadAudio;
            audi.Play();
            Invoke("ReloadChamber", reloadAnim.length);
        }

        if (ammo <= 0 && bag <= 0)
        {
            isBagEmpty = true;
        }
    }

    public void ReloadChamber()
    {
        // Adds rounds to whatever is left: bag 2 with chamber 6 gives ammo +2 and bag 0.
        if(bag >= chamber)
        {
            bag -= chamber;
            ammo += chamber;
        }
        else
        {
            ammo += bag;
            bag = 0;
        }

        PlayerPrefs.SetInt("Bag", bag);
        PlayerPrefs.SetInt("Ammo", ammo);

        isBagEmpty = false;

        // Shows the fire and pause buttons that Fire hid.
        ScreenManager.GetChild("HudPanel", "FireButton").SetActive(true);
        ScreenManager.GetChild("HudPanel", "PauseButton").SetActive(true);
    }

    public void MultipleReload()
    {
        if (bag > 0)
        {
            // Loads one round per reload clip of length L: bag 2 with chamber 6 gives amount 2,
            // sounds at 0 and L seconds, and rounds added at L and 2L.
            int amount = bag < chamber ? bag : chamber;
            for (int i = 0; i < amount; i++)
            {
                if (i == 0)
                {
                    ReloadAudio();
                }
                else
                {
                    Invoke("ReloadAudio", reloadAnim.length * i);
                }
                Invoke("AddSingleAmmo", reloadAnim.length * (i + 1));
                // PlayQueued stacks one clip per round, so the animation lasts as long as the
                // timed additions.
                anim.PlayQueued(reloadAnim.name);
            }
            isBagEmpty = false;
        }

        if (ammo <= 0 && bag <= 0)
        {
            isBagEmpty = true;
        }
    }

    public void AddSingleAmmo()
    {
        // Saves only ammo; in the BeginReload path the bag count is saved by ReloadEnd.
        if (bag >= 1)
        {
            bag -= 1;
            ammo += 1;
        }
        else
        {
            bag = 0;
            ammo = bag;
        }
        PlayerPrefs.SetInt("Ammo", ammo);
    }

    public void Pick()
    {
        anim.Play(pickAnim.name);
    }

    void ReloadAudio()
    {
        audi.clip = reloadAudio;
        audi.Play();
    }

    public void ZoomAdjustment(int index)
    {
        // Moves a deltaTime fraction of the gap each frame: from 60 toward 30 at 60 fps, the first
        // step is 0.5 degrees, and the steps shrink with the gap.
        Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, fovs[index], Time.deltaTime);
    }

    public void Zoom()
    {
        // Jumps straight to the first zoomed level and hides the crosshair.
        zoomIndex = 1;
        zoom = true;
    }

    public void ZoomIn()
    {
        zoomIndex += 1;
        // Clamped to the last fovs entry.
        if (zoomIndex > fovs.Length - 1) zoomIndex = fovs.Length - 1;
    }

    public void ZoomOut()
    {
        zoomIndex -= 1;
        // Stepping below 0 leaves zoom mode; reaching 0 keeps zoom set until one more step out.
        if(zoomIndex < 0)
        {
            zoomIndex = 0;
            zoom = false;
        }
    }

    public void LockTarget()
    {
        lockTarget = true;
    }

    public void LoadWeapon1Upgrades()
    {
        int grip = PlayerPrefs.GetInt("Weapon1Grip");
        // These locals shadow the field range, hence this.range below; levels outside 0 to 3 keep
        // the current values.
        int range = PlayerPrefs.GetInt("Weapon1Range");

        if (grip == 0)
        {
            quickness = 0.25f;
        }
        else if (grip == 1)
        {
            quickness = 0.3f;
        }
        else if (grip == 2)
        {
            quickness = 0.35f;
        }
        else if (grip == 3)
        {
            quickness = 0.40f;
        }
        

        if(range == 0)
        {
            // Each range level adds 5 units: level 2 gives 40.
            this.range = 30;
        }
        else if(range == 1)
        {
            this.range = 35;
        }
        else if(range == 2)
        {
            this.range = 40;
        }
        else if(range == 3)
        {
            this.range = 45;
        }
    }

    public void LoadWeapon2Upgrades()
    {
        int magazine = PlayerPrefs.GetInt("Weapon2Magazine");
        int grip = PlayerPrefs.GetInt("Weapon2Grip");
        int range = PlayerPrefs.GetInt("Weapon2Range");
        int recoil = PlayerPrefs.GetInt("Weapon2Recoil");

        // Chamber holds three rounds per level plus three: level 4 holds 15.
        if (magazine == 0)
        {
            chamber = 3;
        }
        else if (magazine == 1)
        {
            chamber = 6;
        }
        else if (magazine == 2)
        {
            chamber = 9;
        }
        else if(magazine == 3)
        {
            chamber = 12;
        }
        else if (magazine == 4)
        {
            chamber = 15;
        }
        else if (magazine == 5)
        {
            chamber = 18;
        }

        if (grip == 0)
        {
            quickness = 0.25f;
        }
        else if (grip == 1)
        {
            quickness = 0.3f;
        }
        else if (grip == 2)
        {
            quickness = 0.35f;
        }
        else if (grip == 3)
        {
            quickness = 0.4f;
        }
        else if(grip == 4)
        {
            // The top two grip levels jump to 0.5 and 0.8 instead of following the 0.05 steps
            // below.
            quickness = 0.5f;
        }
        else if(grip == 5)
        {
            quickness = 0.8f;
        }

        if (range == 0)
        {
            this.range = 30;
        }
        else if (range == 1)
        {
            this.range = 35;
        }
        else if (range == 2)
        {
            this.range = 40;
        }
        else if (range == 3)
        {
            this.range = 45;
        }
        else if(range == 4)
        {
            this.range = 50;
        }
        else if(range == 5)
        {
            this.range = 55;
        }

        // Higher recoil levels lower jerkPitch, reaching 0 at level 4; other values keep the
        // current pitch.
        if(recoil == 0)
        {
            jerkPitch = 15;
        }
        else if(recoil == 1)
        {
            jerkPitch = 9;
        }
        else if(recoil == 2)
        {
            jerkPitch = 6;
        }
        else if(recoil == 3)
        {
            jerkPitch = 3;
        }
        else if(recoil == 4)
        {
            jerkPitch = 0;
        }
    }

    public void BeginReload()
    {
        // Reloads in three clips: start, one cycle per round, then end; those clip names must
        // exist on the Animation component.
        anim.Play("ReloadStart");
        Invoke("ReloadCycle", anim.GetClip("ReloadStart").length);
    }

    public void ReloadCycle()
    {
        if (bag > 0)
        {
            // With bag 4 and chamber 3, three cycles are queued, rounds arrive at 1, 2 and 3 cycle
            // lengths, and ReloadEnd is scheduled for 3 cycle lengths.
            int magazine = bag < chamber ? bag : chamber;
            for (int i = 0; i < magazine; i++)
            {
                anim.PlayQueued("ReloadCycle");
                Invoke("AddSingleAmmo", anim.GetClip("ReloadCycle").length * (i + 1));
                Invoke("ReloadEnd", anim.GetClip("ReloadCycle").length * magazine);
            }
            isBagEmpty = false;
        }

        if (ammo <= 0 && bag <= 0)
        {
            isBagEmpty = true;
        }
    }

    void ReloadEnd()
    {
        anim.Play("ReloadEnd");
        // The bag is saved here because AddSingleAmmo saves only ammo; then the HUD buttons hidden
        // by Fire return.
        PlayerPrefs.SetInt("Bag", bag);

        ScreenManager.GetChild("HudPanel", "FireButton").SetActive(true);
        ScreenManager.GetChild("HudPanel", "PauseButton").SetActive(true);
    }

    /// <summary>
    /// Shots fired since Awake; FncShowGunUpgradeLevel increments it before checking, so the first
    /// shot sees 1.
    /// </summary>
    internal int FireCount;

    /// <summary>
    /// Called by Fire for each shot; it counts shots and shows the upgrade prompt on the first
    /// shot while range is below max.
    /// </summary>
    void FncShowGunUpgradeLevel()
    {
        FireCount++;

        // Runs only in the InfinityMode scene, and the guns are told apart by GameObject name, so
        // renaming either gun object stops its prompt.
        if(SceneManager.GetActiveScene().name == "InfinityMode")
        {
            if(gameObject.name == "Shotgun B MP153")
            {
                rangeOfWeapon1 = PlayerPrefs.GetInt("Weapon1Range");
                // Weapon1 range tops out at level 3 and Weapon2 at 5, matching the load methods.
                if(rangeOfWeapon1 < 3 && FireCount < 2)
                {
                    GunManagerScript._MessageUpgradeImage.SetActive(true);
                    showCrosshair = false;
                }
            }
            else
            {
                if (gameObject.name == "Shotgun M4")
                {
                    rangeOfWeapon2 = PlayerPrefs.GetInt("Weapon2Range");
                    if (rangeOfWeapon2 < 5 && FireCount < 2)
                    {
                        GunManagerScript._MessageUpgradeImage.SetActive(true);
                        showCrosshair = false;
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Must be assigned for the upgrade prompt; its message image is shown here and hidden by
    /// GunManager.FncDeactiveMessage.
    /// </summary>
    public GunManager GunManagerScript;
    /// <summary>
    /// Saved range levels, read again on each shot.
    /// </summary>
    int rangeOfWeapon1;
    int rangeOfWeapon2;
}
