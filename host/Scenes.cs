// Builds in code the objects each scene holds, by the names, tags and components the scripts look
// up; art is left blank.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
    /// <summary>
    /// All ten arena names share the one layout that Arena builds.
    /// </summary>
    public static readonly string[] Arenas = { "mp_sumo", "mp_arena", "mp_blastoff", "mp_lonely_planets", "mp_trapped", "mp_claustrophobia", "mp_rat_race", "mp_king_of_the_ditch", "mp_pillars", "mp_binary_system" };

    /// <summary>
    /// Returns false for a name it does not know. The pattern accepts "C", some digits, "_M" and
    /// exactly one digit. For example, "C2_M5" matches but "C2_M10" does not.
    /// </summary>
    public static bool Load(string name)
    {
        if (name == "main_menu") MainMenu();
        else if (name == "LAN") Lan();
        else if (name == "Win_Screen") WinScreen();
        else if (Arenas.Contains(name)) Arena();
        else if (name == "flight_test" || System.Text.RegularExpressions.Regex.IsMatch(name, @"^C\d+_M\d$")) Mission(name);
        else return false;
        return true;
    }

    /// <summary>
    /// The camera sits at z = -10, behind the z = 0 plane that Obj uses. It follows a transform
    /// only when one is given.
    /// </summary>
    static GameObject Camera(Transform follow = null)
    {
        var cam = Obj("Main Camera", null, "MainCamera");
        cam.transform.localPosition = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        if (follow != null) cam.With<CameraFollowsObject>(c => c.Ship_T = follow);
        return cam;
    }

    static void MainMenu()
    {
        Obj("Init").AddComponent<Init>();
        Camera();
        var canvas = Ui("MainCanvas", null, "MainCanvas");
        // The menu animator starts in "Options". Menu buttons set triggers on it, and every back
        // button sets "Options" again.
        var anim = canvas.With<Animator>(a => a.state = "Options");
        canvas.AddComponent<KickToSPMP>();
        canvas.AddComponent<EscapeGameOptions>();
        canvas.AddComponent<AudioSource>();
        var sounds = canvas.With<MenuSounds>(m => { m.selectClip = Clip("select"); m.blipSelectHighClip = Clip("blip"); });
        var kick = canvas.GetComponent<KickToSPMP>();
        var c = canvas.transform;

        var main = Ui("MainPanel", c);
        // Two listeners are on this button: first the animator trigger, then the select sound.
        // CustomizeButton, further down, sets its trigger with no sound.
        Btn("SinglePlayerButton", main.transform, anim, "SetTrigger", "SinglePlayer").onClick.AddPersistentListener(sounds, "PlaySelectClip");
        Btn("MultiplayerButton", main.transform, anim, "SetTrigger", "Multiplayer").onClick.AddPersistentListener(sounds, "PlaySelectClip");
        Btn("SettingsButton", main.transform, anim, "SetTrigger", "Settings").onClick.AddPersistentListener(sounds, "PlayBlipSelectHighClip");
        Btn("CustomizeButton", main.transform, anim, "SetTrigger", "Customize");
        var quit = Btn("QuitButton", main.transform);
        quit.onClick.AddPersistentListener(quit.gameObject.AddComponent<Quit>(), "QuitGame");

        var sp = Ui("SP_Panel", c, "SP_Panel");
        var spMissions = Ui("MissionListPanel", sp.transform);
        spMissions.AddComponent<ScrollRect>();
        // With runs this lambda at once, so the labels exist under SP_Panel and are assigned
        // before the panel is returned.
        var panel = sp.With<SP_Panel>(p =>
        {
            p.menu_anim = anim;
            p.CampaignName_Te = Label("CampaignName", sp.transform);
            p.MissionName_Te = Label("MissionName", sp.transform);
            p.MissionBestFuel = Label("MissionBestFuel", sp.transform);
            p.MissionBestTime = Label("MissionBestTime", sp.transform);
            p.CampaignBestFuel = Label("CampaignBestFuel", sp.transform);
            p.CampaignBestTime = Label("CampaignBestTime", sp.transform);
            p.MissionListPanel_GO = spMissions;
        });
        var list = Ui("CampaignList", sp.transform);
        // Builds 11 campaign buttons, Campaign0 to Campaign10, holding indices 0 to 10.
        for (int i = 0; i < 11; i++)
        {
            var b = Btn("Campaign" + i, list.transform);
            b.gameObject.AddComponent<ButtonColorHelper>();
            int idx = i;
            b.gameObject.With<SelectCampaignButtonSetup>(s => s.campaignIndex = idx);
        }
        // The launch button first calls SetKickToSP and then LaunchLevel, in the order the
        // listeners were added.
        var launch = Btn("LaunchButton", sp.transform, kick, "SetKickToSP");
        launch.onClick.AddPersistentListener(panel, "LaunchLevel");
        Btn("SPBackButton", sp.transform, anim, "SetTrigger", "Options");

        var mp = Ui("MP_Panel", c);
        // The LAN button calls SetKickToMP before ChangeScene.LoadNetworkTest.
        var lan = Btn("LANButton", mp.transform, kick, "SetKickToMP");
        lan.onClick.AddPersistentListener(lan.gameObject.AddComponent<ChangeScene>(), "LoadNetworkTest");
        Btn("MPBackButton", mp.transform, anim, "SetTrigger", "Options");

        var op = Ui("OptionsPanel", c);
        var opts = op.AddComponent<OptionsPanel>();
        opts.volumeSlider = MakeSlider("VolumeSlider", op.transform, "VolumeSlider", 0, 1);
        opts.volumeSlider.gameObject.AddComponent<AddVolumeListenerToSlider>();
        // The volume slider carries both an AddVolumeListenerToSlider component and a direct
        // listener to OptionsPanel.SetVolumeSlider.
        opts.volumeSlider.onValueChanged.AddPersistentListener(opts, "SetVolumeSlider");
        opts.SPTWToggle = MakeToggle("SPTrainingWheelsToggle", op.transform, "SPTrainingWheels");
        opts.SPTWToggle.onValueChanged.AddPersistentListener(opts.SPTWToggle.gameObject.AddComponent<SetSPTW>(), "ChangeSPTW");
        opts.MusicMute = MakeToggle("MusicMuteToggle", op.transform, "MusicMute");
        opts.MusicMute.onValueChanged.AddPersistentListener(opts.MusicMute.gameObject.AddComponent<SetMM>(), "ChangeMM");
        opts.Vsync = MakeToggle("VsyncToggle", op.transform, "Vsync");
        opts.Vsync.onValueChanged.AddPersistentListener(opts.Vsync.gameObject.AddComponent<SetVsync>(), "ChangeVsync");
        // The username label is tagged "MPUsername_T" and starts empty.
        opts.MPUsername = Label("MPUsername", op.transform, "", "MPUsername_T");
        Label("UsernameInput_Text", op.transform);
        var setName = Btn("SetUsernameButton", op.transform);
        setName.onClick.AddPersistentListener(setName.gameObject.AddComponent<ButtonMPUsernameHelper>(), "ChangeMPUsername");
        // Both ship sliders run over whole numbers from 1 to 6.
        var s1 = MakeSlider("Ship1Slider", op.transform, "Ship1Slider", 1, 6); s1.wholeNumbers = true;
        var s2 = MakeSlider("Ship2Slider", op.transform, "Ship2Slider", 1, 6); s2.wholeNumbers = true;
        var clear = Btn("ClearDataButton", op.transform);
        clear.onClick.AddPersistentListener(clear.gameObject.AddComponent<ClearPersistentData>(), "ClearData");
        Btn("OptionsBackButton", op.transform, anim, "SetTrigger", "Options");

        var cu = Ui("CustomizeShipPanel", c);
        // This panel carries its own Ship component alongside CustomizeShipPanel.
        cu.AddComponent<Ship>();
        var csp = cu.With<CustomizeShipPanel>(p =>
        {
            p.boostValueText = Label("Boost", cu.transform); p.accelValueText = Label("Accel", cu.transform);
            p.bSizeValueText = Label("BulletSize", cu.transform); p.bSpeedValueText = Label("BulletSpeed", cu.transform);
            p.gravDrValueText = Label("GravDrive", cu.transform); p.shipImage = Ui("ShipImage", cu.transform).AddComponent<Image>();
        });
        // These buttons are built without Btn, so none has a "Text" label child. Only Ship1Button
        // gets the default-selected component. ShipIndex is set at once by With, so each button
        // holds its own 1-to-6 number.
        for (int i = 1; i <= 6; i++)
        {
            var g = Ui("Ship" + i + "Button", cu.transform);
            if (i == 1) g.AddComponent<ButtonShipSelectDefaultSelected>();
            g.AddComponent<Image>();
            var helper = g.With<ButtonShipSelectHelper>(h => h.ShipIndex = i);
            var b = g.AddComponent<Button>();
            // A click first sets the ship on the panel and then recolours the pressed button.
            b.onClick.AddPersistentListener(csp, "SetShipByInt", i);
            b.onClick.AddPersistentListener(helper, "TurnSelectedColor");
        }
        Btn("CustomizeBackButton", cu.transform, anim, "SetTrigger", "Options");
    }

    /// <summary>
    /// Every campaign mission and flight_test share this one layout. Only names starting "C2_" add
    /// the trailer space.
    /// </summary>
    static void Mission(string name)
    {
        var ship = Obj("Ship", null, "Ship");
        // An angular drag of 0 means nothing slows the ship's spin.
        Body(ship, 1f).angularDrag = 0;
        ship.AddComponent<PolygonCollider2D>();
        ship.AddComponent<SpriteRenderer>();
        ship.AddComponent<AudioSource>();
        ship.AddComponent<Ship>();
        ship.With<EmitSmoke>(e => { e.SoundEngineOn = Clip("engine"); e.SoundEngineBoostOn = Clip("engine_boost"); });
        ship.With<EmitBullet>(e => e.SoundFire = Clip("fire"));
        ship.With<Rocket>(r => { r.SoundExplode = Clip("explode"); r.SoundCollide = Clip("collide"); r.SoundGravDOn = Clip("gravdrive_on"); r.SoundGravDOff = Clip("gravdrive_off"); });
        ship.AddComponent<Ship1Init>();
        var twg = Obj("TrainingWheel_G", ship.transform); twg.AddComponent<SpriteRenderer>(); twg.AddComponent<SP_TrainingWheel_G>();
        var twv = Obj("TrainingWheel_V", ship.transform); twv.AddComponent<SpriteRenderer>(); twv.AddComponent<SP_TrainingWheel_V>();
        // The "YOU" tag floats 1.5 above the ship. IgnoreParentRotation sits on the tag object.
        var label = Obj("ShipLabel", ship.transform, null, 0, 1.5f); label.AddComponent<TextMesh>().text = "YOU"; label.AddComponent<IgnoreParentRotation>();

        // The main camera, the ChaseCam and the Spotlight all track the same ship transform.
        Camera(ship.transform);
        Obj("ChaseCam").With<SmoothFollow>(f => f.target = ship.transform);
        Obj("Spotlight", null, null, 0, 5).With<SmoothLookAt>(l => l.target = ship.transform);
        Obj("Gravity", null, "Gravity").AddComponent<Gravity>();

        // The planet sits at (9,-6). Its body is kinematic, its collider radius is 2 and SpinRB2D
        // gets an angular velocity of 20.
        var planet = Obj("Planet", null, "Planet", 9, -6);
        Body(planet, 1f, true);
        planet.With<CircleCollider2D>(c => c.radius = 2f);
        planet.With<SpinRB2D>(s => s.angularVelocity = 20);

        // The portal is a trigger of radius 2 at (4,12), tagged "WinTrigger".
        var portal = Obj("Portal", null, "WinTrigger", 4, 12);
        portal.With<CircleCollider2D>(c => { c.radius = 2f; c.isTrigger = true; });
        portal.AddComponent<PortalMissionSuccess>();
        portal.With<RotateOscillateZ>();

        var fail = Obj("fail_safe_space", null, "fail_safe_space");
        fail.AddComponent<FailIfOutOfSafeSpace>();
        var safe = Obj("SafeSpace");
        // The 40 × 40 trigger is centred on the origin, so it spans -20 to 20 on both axes.
        safe.With<BoxCollider2D>(b => { b.size = new Vector2(40, 40); b.isTrigger = true; });
        safe.AddComponent<SafeSpace>();
        // For example, "C2_M3" adds the trailer, but "C12_M3" does not, since it does not start
        // with "C2_". The 20 × 30 trailer centred at (0,4) spans x from -10 to 10 and y from -11
        // to 19.
        if (name.StartsWith("C2_"))
        {
            fail.AddComponent<FailIfOutOfSafeSpaceTrailer>();
            var trail = Obj("TrailerSpace", null, null, 0, 4);
            trail.With<BoxCollider2D>(b => { b.size = new Vector2(20, 30); b.isTrigger = true; });
            trail.AddComponent<SafeSpaceTrailer>();
            trail.With<MoveOscillateX>(m => m.magnitude = 1);
        }

        var turret = Obj("Turret", null, null, -10, 6);
        Body(turret, 1f, true);
        turret.AddComponent<AudioSource>();
        // The turret at (-10,6) uses an EmitBullet with an emit period of 1 and its own firing
        // sound.
        turret.With<EmitBullet>(e => { e.emitPeriod = 1f; e.SoundFire = Clip("turret_fire"); });
        turret.AddComponent<TurretArm>();

        var mover = Obj("Mover", null, null, -6, -8); Body(mover, 1f, true); mover.With<BoxCollider2D>(b => b.size = new Vector2(2, 1)); mover.AddComponent<MoveOscillateX>();
        // Mover2's MoveOscillateXY gets an xyPeriodDiff of π/2, a quarter turn.
        var mover2 = Obj("Mover2", null, null, 8, 6); Body(mover2, 1f, true); mover2.With<CircleCollider2D>(cc => cc.radius = 0.5f); mover2.With<MoveOscillateXY>(m => m.xyPeriodDiff = Mathf.PI / 2);

        Obj("TotalTime", null, null, -12, 14).With<TextMesh>().gameObject.AddComponent<TextMeshSetTotalTime>();
        Obj("TotalFuel", null, null, -12, 13).With<TextMesh>().gameObject.AddComponent<TextMeshSetTotalFuel>();

        // The HUD is tagged "LevelHUDMenu". Its time and fuel labels and its two 0-to-1 bars are
        // handed to LevelHUDMenuSP.
        var hud = Ui("LevelHUDMenuSP", null, "LevelHUDMenu");
        hud.With<LevelHUDMenuSP>(h =>
        {
            h.Time_t = Label("TimeText", hud.transform); h.Fuel_t = Label("FuelText", hud.transform);
            h.GravDr_t = MakeSlider("GravDriveBar", hud.transform, null, 0, 1); h.Boost_t = MakeSlider("BoostBar", hud.transform, null, 0, 1);
        });

        var canvas = Ui("Canvas", null);
        canvas.AddComponent<LevelMenus>();
        // The flags pick each panel's extra parts: retry and quit for the pause menu, next, retry
        // and quit for the win menu, and a begin button for the description menu.
        MenuPanel("PauseMenu", canvas.transform, "PauseMenu", true, false, false);
        MenuPanel("WinMenu", canvas.transform, "WinMenu", false, true, false);
        MenuPanel("DescMenu", canvas.transform, "DescMenu", false, false, true);
    }

    /// <summary>
    /// Every panel has campaign, mission and best-score labels. All but the description panel also
    /// get an EggOn label.
    /// </summary>
    static void MenuPanel(string name, Transform canvas, string tag, bool pause, bool win, bool desc)
    {
        var g = Ui(name, canvas, tag);
        var m = g.AddComponent<LevelPauseMenu>();
        m.CampaignTitle = Label("CampaignTitle", g.transform);
        m.MissionTitle = Label("MissionTitle", g.transform);
        m.BestFuel = Label("BestFuel", g.transform);
        m.BestTime = Label("BestTime", g.transform);
        if (!desc) m.EggOn_T = Label("EggOn", g.transform);
        // These two buttons are parented to the canvas, not to the panel. They appear as
        // "Canvas/RetryButton" and "Canvas/QuitToMenuButton" at depth 1, which Program reports as
        // shown.
        if (pause) { m.Retry_Button = Btn("RetryButton", canvas); m.Quit_Button = Btn("QuitToMenuButton", canvas); }
        if (win)
        {
            m.NextMission_Button = Btn("NextMissionButton", g.transform);
            Btn("WinRetryButton", g.transform).gameObject.AddComponent<ButtonRetrySetup>();
            Btn("WinQuitToMenuButton", g.transform).gameObject.AddComponent<ButtonQuitToMenuSetup>();
        }
        if (desc) m.BeginMission_Button = Btn("BeginMissionButton", g.transform);
    }

    static void Lan()
    {
        Camera();
        var canvas = Ui("MainCanvas", null, "MainCanvas");
        // The canvas and the event system both carry Persistent.
        canvas.AddComponent<Persistent>();
        var ev = Obj("MP_EventSystem", null, "MP_EventSystem");
        ev.AddComponent<Persistent>();
        var select = Ui("SelectPanel", canvas.transform);
        Label("IPInputText", select.transform);
        Label("PortInputText", select.transform);
        Label("ServerPortInputText", select.transform);
        Label("MyIP", select.transform).gameObject.AddComponent<SetTextToIP>();
        Label("MyPort", select.transform).gameObject.AddComponent<SetTextToPort>();

        var net = Obj("Networking", null, "Networking");
        net.AddComponent<NetworkView>();
        var snb = net.With<SelectNetBehavior>(s => s.SelectPanel = select.transform);
        // Server and Client start disabled.
        net.AddComponent<Server>().enabled = false;
        net.AddComponent<Client>().enabled = false;
        var browser = net.AddComponent<ServerBrowser>();
        net.AddComponent<LevelLoader>();
        net.AddComponent<NetworkEscapeQuit>();

        Btn("HostButton", select.transform, snb, "BecomeServer");
        Btn("JoinButton", select.transform, snb, "BecomeClient");
        var custom = Btn("CustomConnectButton", select.transform);
        custom.onClick.AddPersistentListener(custom.gameObject.AddComponent<ConnectToServerCustomButton>(), "CustomConnect");
        Btn("BrowseServersButton", select.transform, browser, "CreateServerList");
        Btn("RefreshServersButton", select.transform, browser, "RefreshHostData");
        Btn("CloseServersButton", select.transform, browser, "DestroyServerList");
        Btn("BackToMenuButton", select.transform, snb, "QuitMPToMainMenu");
    }

    /// <summary>
    /// The arena has four MP_Spawn points at (±8,±8) and a kinematic planet of radius 2 at the
    /// origin. The 40 × 40 trigger here carries the tag "safe_space" and no SafeSpace component.
    /// </summary>
    static void Arena()
    {
        Camera();
        Obj("MP_Level", null, "MP_Level").AddComponent<MP_Level>();
        float[,] spots = { { -8, 8 }, { 8, 8 }, { -8, -8 }, { 8, -8 } };
        for (int i = 0; i < 4; i++) Obj("MP_Spawn" + i, null, "MP_Spawn", spots[i, 0], spots[i, 1]).AddComponent<MP_Spawn>();
        Obj("Gravity", null, "Gravity").AddComponent<NetworkGravity>();
        var planet = Obj("Planet", null, "Planet");
        Body(planet, 1f, true);
        planet.With<CircleCollider2D>(c => c.radius = 2f);
        var safe = Obj("SafeSpace", null, "safe_space");
        safe.With<BoxCollider2D>(b => { b.size = new Vector2(40, 40); b.isTrigger = true; });
        var hud = Ui("LevelHUDMenuMP", null);
        hud.With<LevelHUDMenuMP>(h =>
        {
            h.Time_t = Label("TimeText", hud.transform); h.Fuel_t = Label("FuelText", hud.transform);
            h.GravDr_t = MakeSlider("GravDriveBar", hud.transform, null, 0, 1); h.Boost_t = MakeSlider("BoostBar", hud.transform, null, 0, 1);
        });
        Obj("LevelLoadedMessage").AddComponent<LevelLoadedMessage>();
    }

    static void WinScreen()
    {
        Camera();
        // The logo starts 20 units below the origin and carries logorise. The Loader's
        // LoadLevelAfterTime gets "main_menu" as its level.
        var logo = Obj("Logo", null, null, 0, -20); logo.AddComponent<SpriteRenderer>(); logo.AddComponent<logorise>();
        Obj("TotalTime", null, null, 0, -2).With<TextMesh>().gameObject.AddComponent<TextMeshSetTotalTime>();
        Obj("TotalFuel", null, null, 0, -3).With<TextMesh>().gameObject.AddComponent<TextMeshSetTotalFuel>();
        Obj("Loader").With<LoadLevelAfterTime>(l => l.LevelToLoad = "main_menu");
    }
}
