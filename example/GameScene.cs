using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The two game scenes, "WaveMode" and "InfinityMode". Both stand on one map: a lake at the
/// origin and the spawn points on a ring around it, each facing the ducks over the water. They
/// differ in the ducks (six wave objects, or a DuckManager with a route per state) and in the
/// messages and panels that lead on after a wave or a state.
/// </summary>
public static class GameScene
{
    // Spawn points stand on a ring of this radius at eye height and face this point over the lake.
    const float Ring = 18f;
    const float Eye = 1.7f;
    static readonly Vector3 Aim = new Vector3(0, 5, 0);

    const float GroupSpeed = 3f;
    const float DuckSpeed = 4f;

    // Ducks per wave object: waves[k] alone needs 2k + 3, and the three-wave waves 7-12 need the
    // sum of their minimums, so each has two more.
    static readonly int[] WaveDucks = { 5, 7, 9, 11, 13, 15 };

    public static void BuildWaveMode()
    {
        Build(true);
    }

    public static void BuildInfinityMode()
    {
        Build(false);
    }

    static void Build(bool waveMode)
    {
        // The world: ground, lake, music, input, transitions.
        Kit.Add<BoxCollider>(Kit.Obj("Terrain", null, true, "Terrain"), c => { c.center = new Vector3(0, -0.5f, 0); c.size = new Vector3(400, 1, 400); });
        Kit.Add<BoxCollider>(Kit.Obj("Water", null, true, "Water"), c => { c.center = new Vector3(0, -0.4f, 0); c.size = new Vector3(16, 1, 16); });

        AudioSource music = Kit.Add<AudioSource>(Kit.Obj("BackgroundMusic"), a => a.clip = Kit.Clip("Background Music", 120));
        Kit.Add<EventSystem>(Kit.Obj("EventSystem"));

        GameObject tmObject = Kit.Obj("TransitionManager");
        Kit.Add<AudioSource>(tmObject);
        TransitionManager tm = Kit.Add<TransitionManager>(tmObject, t => t.BackGroundMusic = music);

        GameObject canvas = Kit.Obj("Canvas");

        // The player: Player and FPSController; "Guns" holds gun 1, gun 2, then the camera's home.
        GameObject playerObject = Kit.Obj("Player", null, true, "Player");
        Kit.Add<FPSController>(playerObject);
        Player player = Kit.Add<Player>(playerObject, p => p.isWaveMode = waveMode);

        GameObject guns = Kit.Obj("Guns", playerObject);
        GunManager gunManager = Kit.Add<GunManager>(guns);
        player.gunManager = gunManager;

        GameObject groundHit = EffectPrefab("GroundHitEffect", 1f), waterHit = EffectPrefab("WaterHitEffect", 1f);
        GameObject primaryBullet = BulletPrefab("Bullet", 200, groundHit, waterHit);
        GameObject specialBullet = BulletPrefab("SpecialBullet", 50, groundHit, waterHit);
        GameObject fireEffect = EffectPrefab("FireEffect", 0.2f);

        Gun gun1 = BuildGun(guns, "Shotgun B MP153", 2, false, 10);
        Gun gun2 = BuildGun(guns, "Shotgun M4", 3, true, 15);

        Kit.Add<Camera>(Kit.Obj("Main Camera", guns, true, "MainCamera"));
        GameObject specialCam = Kit.Obj("SpecialCamera", guns, false);
        Kit.Add<Camera>(specialCam);

        gunManager.guns = new[] { gun1.gameObject, gun2.gameObject };

        // The HUD: buttons and texts that Player, Gun and GunManager look up, all direct children.
        GameObject hud = Kit.Panel(canvas, "HudPanel", true, false);
        player.pausedButton = Kit.Trans(hud, tm, "PauseButton").GetComponent<Button>();
        player.FireButton = Kit.Trans(hud, tm, "FireButton").GetComponent<Button>();

        GameObject multiKill = Kit.Obj("MultiKillMessage", hud, false);
        Kit.Add<Image>(multiKill);
        Kit.Label(multiKill, "Text");
        Kit.Add<Deactivator>(multiKill, d => d.lifeTime = 2);

        // The covers show which weapon the hunt started with.
        for (int n = 1; n <= 2; n++)
        {
            GameObject cover = Kit.Obj("Gun" + n + "Cover", hud, n == 1);
            Kit.Add<Image>(cover, i => i.sprite = Kit.Sprite(cover.name));
            Kit.Label(cover, "Weapon", n == 1 ? "SHOTGUN" : "RIFLE");
        }

        player.bulletText = Kit.Label(hud, "BulletText");
        player.timeText = Kit.Label(hud, "TimeText");
        player.coinText = Kit.Label(hud, "CoinText");
        player.scoreText = Kit.Label(hud, "ScoreText");
        player.duckText = Kit.Label(hud, "DuckText");

        // These act on the gun that is current when clicked.
        Kit.Btn(hud, "SwitchGunButton", () => gunManager.SwitchGun());
        GameObject specialFire = Kit.Btn(hud, "SpecialFireButton", () => gunManager.CurrentGun.SpecialFire());
        Kit.Btn(hud, "ZoomButton", () => gunManager.CurrentGun.Zoom());
        Kit.Btn(hud, "ZoomInButton", () => gunManager.CurrentGun.ZoomIn());
        Kit.Btn(hud, "ZoomOutButton", () => gunManager.CurrentGun.ZoomOut());
        Kit.Add<AudioSource>(Kit.Trans(hud, tm, "WhistleButton"), a => a.clip = Kit.Clip("Whistle"));

        GameObject upgradeMessage = Kit.Obj("UpgradeMessage", hud, false);
        Kit.Add<Image>(upgradeMessage);
        Kit.Label(upgradeMessage, "Text", "UPGRADE YOUR WEAPON'S RANGE IN THE STORE");
        Kit.Btn(upgradeMessage, "OkButton", () => gunManager.FncDeactiveMessage());
        gunManager._MessageUpgradeImage = upgradeMessage;

        foreach (Gun gun in new[] { gun1, gun2 })
        {
            gun.primaryBullet = primaryBullet;
            gun.specialBullet = specialBullet;
            gun.fireEffect = fireEffect;
            gun.specialCam = specialCam;
            gun.specialFireButton = specialFire;
            gun.GunManagerScript = gunManager;
        }

        // The hunt: Move slides this panel, then (in a game scene) resumes the HUD.
        GameObject hunt = Kit.Panel(canvas, "HuntTransition", false, false);
        Kit.Label(hunt, "Text", "Back to the hunt...");
        GameObject from = Kit.Obj("HuntTransitionStart");
        GameObject to = Kit.Obj("HuntTransitionEnd");
        to.transform.position = new Vector3(20, 0, 0);
        Kit.Add<Move>(hunt, m => { m.startPosition = from; m.lastPosition = to; m.speed = 20; });

        // Pause and the empty bag.
        GameObject paused = Kit.Panel(canvas, "PausedPanel");
        Kit.Trans(paused, tm, "ResumeButton");
        Kit.Trans(paused, tm, "RestartButton");
        Kit.Trans(paused, tm, "MenuButton");
        tm.SoundButtonsImages = new[] { Kit.Trans(paused, tm, "SoundButton").GetComponent<Image>() };

        GameObject noCartridge = Kit.Panel(canvas, "NoCartridgePopup");
        Kit.Label(noCartridge, "Text", "NO CARTRIDGES LEFT");
        Kit.Trans(noCartridge, tm, "GetCartridgesButton");
        Kit.Trans(noCartridge, tm, "InactiveButtonGamePlay", new[] { noCartridge });
        // The bag: cartridges from the stock (or bought there) go in, and BagNextButton resumes play.
        Kit.Trans(noCartridge, tm, "InactiveButton1", new[] { noCartridge });

        if (waveMode)
            BuildWaves(canvas, tm, player, hunt);
        else
            BuildStates(canvas, tm, player);

        SharedPanels.Build(canvas, tm, hunt);
        // Opened from play, the bag shop is left by buying a bag (its Escape is turned off there)
        // and the bag by BagNextButton: a Back to the HUD would leave it stopped.
        canvas.transform.Find("BagPurchasePanel/BackButton").gameObject.SetActive(false);
        canvas.transform.Find("BagConfirmPanel/BackButton").gameObject.SetActive(false);
    }

    /// <summary>One gun with its placeholders; firing position on the camera's line of sight.</summary>
    static Gun BuildGun(GameObject guns, string name, int chamber, bool multipleReload, float jerkPitch)
    {
        GameObject go = Kit.Obj(name, guns);
        Animation animation = Kit.Add<Animation>(go);
        Kit.Add<AudioSource>(go);

        Gun gun = Kit.Add<Gun>(go, g =>
        {
            g.idleAnim = Kit.Anim("Idle", 1f);
            g.fireAnim = Kit.Anim("Fire", 0.3f);
            g.reloadAnim = Kit.Anim("Reload", multipleReload ? 0.5f : 1f);
            g.pickAnim = Kit.Anim("Pick", 0.5f);
            g.holdAnim = Kit.Anim("Hold", 1f);
            g.fireAudio = Kit.Clip(name + " Fire", 0.5f);
            g.reloadAudio = Kit.Clip(name + " Reload", 0.5f);
            g.range = 30;
            g.chamber = chamber;
            g.multipleReload = multipleReload;
            g.showCrosshair = true;
            g.crosshair = Kit.Texture("Crosshair");
            g.scope = Kit.Texture("Scope", 512, 512);
            g.fovs = new[] { 60, 40, 25, 15 };
            g.useJerk = true;
            g.jerkPitch = jerkPitch;
        });

        foreach (AnimationClip clip in new[] { gun.idleAnim, gun.fireAnim, gun.reloadAnim, gun.pickAnim, gun.holdAnim })
            animation.AddClip(clip);
        if (multipleReload)
        {
            animation.AddClip(Kit.Anim("ReloadStart", 0.3f));
            animation.AddClip(Kit.Anim("ReloadCycle", 0.4f));
            animation.AddClip(Kit.Anim("ReloadEnd", 0.3f));
        }

        GameObject firing = Kit.Obj("FiringPosition", go);
        firing.transform.position = new Vector3(0, 0, 0.8f);
        gun.firingPosition = firing.transform;
        return gun;
    }

    /// <summary>
    /// A bullet; the follow shot's one is slower, so it outlives the slow motion that it is
    /// followed through.
    /// </summary>
    static GameObject BulletPrefab(string name, float speed, GameObject groundHit, GameObject waterHit)
    {
        GameObject go = Kit.Obj(name);
        Kit.Add<SphereCollider>(go, c => c.radius = 0.1f);
        Kit.Add<Rigidbody>(go, r => r.useGravity = false);
        Kit.Add<Bullet>(go, b =>
        {
            b.speed = speed;
            b.GroundHitEffect = groundHit;
            b.WaterHitEffect = waterHit;
        });
        return Engine.Prefab(go);
    }

    /// <summary>A short-lived effect: its Deactivator hides it after lifeTime.</summary>
    static GameObject EffectPrefab(string name, float lifeTime)
    {
        GameObject go = Kit.Obj(name);
        Kit.Add<Deactivator>(go, d => d.lifeTime = lifeTime);
        return Engine.Prefab(go);
    }

    /// <summary>
    /// Spawn points on the ring, spawn point 0 at (0, Eye, -Ring) looking along +z; each faces Aim.
    /// </summary>
    static GameObject[] SpawnPoints(int count)
    {
        GameObject root = Kit.Obj("SpawnPoints");
        GameObject[] points = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            float angle = i * 2f * Mathf.PI / count;
            points[i] = Kit.Obj("SpawnPoint (" + (i + 1) + ")", root);
            points[i].transform.position = new Vector3(-Ring * Mathf.Sin(angle), Eye, -Ring * Mathf.Cos(angle));
            points[i].transform.LookAt(Aim);
        }
        return points;
    }

    /// <summary>
    /// WaveMode: six wave objects, twelve spawn points and lights, the wave messages and the
    /// in-game SelectWavePanel.
    /// </summary>
    static void BuildWaves(GameObject canvas, TransitionManager tm, Player player, GameObject hunt)
    {
        player.playerPositions = SpawnPoints(12);

        GameObject lightRoot = Kit.Obj("Lights");
        player.lights = new GameObject[12];
        for (int i = 0; i < 12; i++)
            player.lights[i] = Kit.Obj("Light (" + (i + 1) + ")", lightRoot, i == 0);

        // Wave k circles the lake at its own height (3 m up to 9 m) and radius (4 m to 6 m), in
        // groups of up to three spread round the circle.
        player.waves = new GameObject[6];
        for (int k = 0; k < 6; k++)
        {
            GameObject wave = Kit.Obj("Wave (" + (k + 1) + ")", null, k == 0);
            Kit.Add<Wave>(wave);
            player.waves[k] = wave;

            float height = 3f + 1.2f * k, radius = 4f + 0.4f * k;
            const int points = 8;
            Transform[] circle = new Transform[points];
            GameObject route = Kit.Obj("Route", wave);
            for (int j = 0; j < points; j++)
            {
                float angle = j * 2f * Mathf.PI / points;
                circle[j] = Kit.Obj("Point (" + (j + 1) + ")", route).transform;
                circle[j].position = new Vector3(radius * Mathf.Sin(angle), height, radius * Mathf.Cos(angle));
            }

            int ducks = WaveDucks[k], groups = (ducks + 2) / 3, named = 0;
            for (int g = 0; g < groups; g++)
            {
                int first = g * points / groups;
                GameObject lake = Kit.Obj("Lake (" + (g + 1) + ")", wave);
                lake.transform.position = new Vector3(-3f + 1.5f * g, 0.3f, -1.5f + k * 0.6f);

                int size = ducks / groups + (g < ducks % groups ? 1 : 0);
                GameObject group = DuckGroup("DuckGroup (" + (g + 1) + ")", wave, size, circle[first].position, "Duck " + (k + 1) + ".", named + 1);
                named += size;
                DuckGroup duckGroup = group.GetComponent<DuckGroup>();
                duckGroup.lake = lake.transform;
                duckGroup.route = new Transform[points];
                for (int j = 0; j < points; j++)
                    duckGroup.route[j] = circle[(first + 1 + j) % points];
            }
        }

        // The in-game wave buttons "1".."12" read SelectWavePanel/LockedWaveMessage, so they live
        // on a panel of that name; its HuntButton resumes play through Move.
        GameObject selectWave = Kit.Panel(canvas, "SelectWavePanel");
        WaveUnlocking unlocking = Kit.Add<WaveUnlocking>(selectWave);
        unlocking.buttons = new GameObject[12];
        for (int i = 0; i < 12; i++)
        {
            GameObject button = Kit.Trans(selectWave, tm, (i + 1).ToString(), new[] { selectWave });
            Kit.Label(button, "Number", (i + 1).ToString());
            Kit.Add<Animator>(button);
            unlocking.buttons[i] = button;
        }
        GameObject locked = Kit.Obj("LockedWaveMessage", selectWave, false);
        Kit.Add<Image>(locked);
        Kit.Label(locked, "Text", "THIS WAVE IS LOCKED");
        Kit.Add<Deactivator>(locked, d => d.lifeTime = 2);
        Kit.Trans(selectWave, tm, "HuntButton", new[] { hunt });
        Kit.Trans(selectWave, tm, "BackButton");

        // Season completed: coin text at child 1 / 2 / 0, the doubled-coins note last.
        GameObject completed = Kit.Panel(canvas, "SeasonCompletedMessage", false, false);
        Kit.Add<Deactivator>(completed, d => { d.lifeTime = 1; d.trigger = selectWave; });
        Kit.Label(completed, "Title", "WAVE COMPLETED");
        GameObject board = Kit.Obj("Board", completed);
        Kit.Add<Image>(board);
        Kit.Add<Image>(Kit.Obj("CoinIcon", board));
        Kit.Label(board, "CoinsLabel", "COINS");
        Kit.Label(Kit.Obj("Coins", board), "Amount", "0");
        GameObject video = Kit.Trans(completed, tm, "VideoButton");
        Kit.Add<Image>(Kit.Obj("Icon", video));
        Kit.Label(video, "Text", "0");
        Kit.Add<VideoButtonUpdate>(video);
        Kit.Trans(completed, tm, "ProceedButton", new[] { completed });
        GameObject doubled = Kit.Obj("DoubledCoinsMessage", completed, false);
        Kit.Add<Image>(doubled);
        Kit.Label(doubled, "Text", "COINS DOUBLED");
        Kit.Add<Deactivator>(doubled, d => d.lifeTime = 2);
        player.seasonCompletedMessage = completed;

        // Time out and the last wave lead to the restart / menu popup.
        GameObject gameOver = Kit.Panel(canvas, "GameOverPopup");
        Kit.Label(gameOver, "Text", "PLAY AGAIN?");
        Kit.Trans(gameOver, tm, "RestartButton");
        Kit.Trans(gameOver, tm, "MenuButton");
        player.seasonFailedMessage = Message(canvas, "SeasonFailedMessage", "TIME IS UP", gameOver);
        player.allSeasonsCompletedMessage = Message(canvas, "AllSeasonsCompletedMessage", "ALL WAVES COMPLETED", gameOver);

        foreach (string name in new[] { "UpgradesAvailablePopup", "Gun2AvailablePopup" })
        {
            GameObject popup = Kit.Panel(canvas, name);
            Kit.Label(popup, "Text", name == "Gun2AvailablePopup" ? "A NEW WEAPON IS AVAILABLE" : "WEAPON UPGRADES ARE AVAILABLE");
            Kit.Trans(popup, tm, "InactiveButton", new[] { popup });
        }
    }

    /// <summary>
    /// InfinityMode: the DuckManager and its group prefab, 26 spawn points with "Routes (n)", the
    /// state message and the in-game SelectInfinityPanel.
    /// </summary>
    static void BuildStates(GameObject canvas, TransitionManager tm, Player player)
    {
        player.playerPositions = SpawnPoints(26);
        player.lights = new GameObject[0];
        player.waves = new GameObject[0];

        // Each state's ducks cross in front of its spawn point over the lake, 14 m to either
        // side, and settle on the water in front of it.
        for (int i = 0; i < 26; i++)
        {
            Transform spawn = player.playerPositions[i].transform;
            Vector3 right = spawn.right;
            right.y = 0;
            right = right.normalized;
            Vector3 over = new Vector3(0, 4f + i % 3, 0);

            GameObject routes = Kit.Obj("Routes (" + (i + 1) + ")");
            Route route = Kit.Add<Route>(routes);
            route.positions = new Transform[3];
            string[] names = { "Start", "End", "Lake" };
            Vector3[] at = { over - right * 14f, over + right * 14f, new Vector3(0, 0.3f, 0) };
            for (int j = 0; j < 3; j++)
            {
                route.positions[j] = Kit.Obj(names[j], routes).transform;
                route.positions[j].position = at[j];
            }
        }

        GameObject groupPrefab = Engine.Prefab(DuckGroup("DuckGroup", null, 3, Vector3.zero, "Duck ", 1));
        Kit.Add<DuckManager>(Kit.Obj("DuckManager"), m => { m.groupPrefab = groupPrefab; m.interval = 6; m.maxGroups = 3; });

        GameObject selectInfinity = Kit.Panel(canvas, "SelectInfinityPanel");
        InfinityUnlocking unlocking = Kit.Add<InfinityUnlocking>(selectInfinity);
        unlocking.buttons = new GameObject[26];
        for (int i = 0; i < 26; i++)
        {
            GameObject button = Kit.Trans(selectInfinity, tm, "GState " + (i + 1), new[] { selectInfinity });
            Kit.Add<Animator>(Kit.Label(button, "Name", "STATE " + (i + 1)).gameObject);
            unlocking.buttons[i] = button;
        }
        Kit.Btn(selectInfinity, "PlayButton", () => player.ProcessStates());
        Kit.Trans(selectInfinity, tm, "BackButton");

        player.stateCompletedMessage = Message(canvas, "StateCompletedMessage", "STATE COMPLETED", selectInfinity);
    }

    /// <summary>
    /// A duck group (tag "Group") at position with size ducks side by side, named prefix and a
    /// number counting from first.
    /// </summary>
    static GameObject DuckGroup(string name, GameObject parent, int size, Vector3 position, string prefix, int first)
    {
        GameObject group = Kit.Obj(name, parent, true, "Group");
        group.transform.position = position;
        Kit.Add<DuckGroup>(group, g => g.speed = GroupSpeed);
        for (int i = 0; i < size; i++)
        {
            GameObject duck = Kit.Obj(prefix + (first + i), group, true, "Duck");
            duck.transform.position = position + new Vector3(1.5f * i - 0.75f * (size - 1), 0.5f * (i % 2), 0);
            Kit.Add<Rigidbody>(duck, r => r.useGravity = false);
            Kit.Add<SphereCollider>(duck, c => c.radius = 0.5f);
            Kit.Add<Duck>(duck, d => d.speed = DuckSpeed);
        }
        return group;
    }

    /// <summary>A timed message: its Deactivator opens trigger after a few seconds.</summary>
    static GameObject Message(GameObject canvas, string name, string text, GameObject trigger)
    {
        GameObject message = Kit.Panel(canvas, name, false, false);
        Kit.Label(message, "Text", text);
        Kit.Add<Deactivator>(message, d => { d.lifeTime = 3; d.trigger = trigger; });
        return message;
    }
}
