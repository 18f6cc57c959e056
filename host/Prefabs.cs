// Registers every prefab, sprite and panel path the scripts pass to Resources.Load, built in code
// with blank placeholders for art.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Prefabs
{
    /// <summary>
    /// Each entry becomes a sprite path "Sprites/&lt;name&gt;". The six names are lower-case and
    /// kept apart from Gibs, whose spellings differ.
    /// </summary>
    static readonly string[] Ships = { "classic", "top_hat", "grob_cube", "bow_tie", "circle_ship", "axe_ship" };
    /// <summary>
    /// Each entry becomes "Prefabs/Networked/N_Gibs_&lt;name&gt;". For example, "Axe" yields
    /// "Prefabs/Networked/N_Gibs_Axe".
    /// </summary>
    static readonly string[] Gibs = { "Classic", "Top_Hat", "Grob_Cube", "Bow_Tie", "Circle_Ship", "Axe" };

    /// <summary>
    /// Each Register call pairs a load path with a factory lambda, and the objects are built by
    /// those lambdas, not here. The three general objects whose names begin with "Persistent" each
    /// carry a Persistent component and a tag the scripts search for ("Options", "SP_Info",
    /// "Music"). The networked prefabs and the panels are registered last by the two helpers.
    /// </summary>
    public static void RegisterAll()
    {
        // The foreach variable is fresh on each pass, so each stored lambda keeps its own sprite
        // name.
        foreach (string s in Ships) Resources.Register("Sprites/" + s, () => new Sprite(s));
        Resources.Register("Sprites/Boost_Ind", () => { var g = Obj("Boost_Ind"); g.AddComponent<SpriteRenderer>(); return g; });

        Resources.Register("Prefabs/General/PersistentOptions", () => { var g = Obj("PersistentOptions", null, "Options"); g.AddComponent<Options>(); g.AddComponent<Persistent>(); return g; });
        Resources.Register("Prefabs/General/PersistentSPInfo", () =>
        {
            var g = Obj("PersistentSPInfo", null, "SP_Info");
            g.AddComponent<AudioSource>();
            g.With<SP_Info>(s => { s.MissionSuccessClip = Clip("mission_success"); s.MissionFailClip = Clip("mission_fail"); });
            g.AddComponent<Persistent>();
            return g;
        });
        Resources.Register("Prefabs/General/PersistentMusic", () =>
        {
            var g = Obj("PersistentMusic", null, "Music");
            // One clip instance serves both as the source's looping clip and as Music.MainTheme.
            var main = Clip("MainTheme");
            g.With<AudioSource>(a => { a.clip = main; a.playOnAwake = true; a.loop = true; });
            g.With<Music>(m => { m.MainTheme = main; m.SongA = Clip("SongA"); m.SongB = Clip("SongB"); m.SongC = Clip("SongC"); m.SongD = Clip("SongD"); });
            g.AddComponent<Persistent>();
            return g;
        });

        // The bullet has mass 0.1 and a collider radius of 0.1. TimedBulletDestructor gets a
        // 2-second timeout and TimeGrow a growth factor of 1.5.
        Resources.Register("Prefabs/General/Bullet", () =>
        {
            var g = Obj("Bullet", null, "Projectile");
            Body(g, 0.1f);
            g.With<CircleCollider2D>(c => c.radius = 0.1f);
            g.AddComponent<SpriteRenderer>();
            g.With<TimedBulletDestructor>(t => t.timeOut = 2f);
            g.With<TimeGrow>(t => t.growFactor = 1.5f);
            return g;
        });
        // Smoke gets a very light body (mass 0.01). GravSmoke, on the next line, has no body. Both
        // have a 0.5-second timeout.
        Resources.Register("Prefabs/General/Smoke", () => { var g = Obj("Smoke"); Body(g, 0.01f); g.AddComponent<SpriteRenderer>(); g.With<TimedObjectDestructor>(t => t.timeOut = 0.5f); return g; });
        Resources.Register("Prefabs/General/GravSmoke", () => { var g = Obj("GravSmoke"); g.AddComponent<SpriteRenderer>(); g.With<TimedObjectDestructor>(t => t.timeOut = 0.5f); return g; });

        // The foreach variable gib is fresh on each pass, so each factory builds its own name.
        foreach (string gib in Gibs)
            Resources.Register("Prefabs/Networked/N_Gibs_" + gib, () =>
            {
                var g = Obj("N_Gibs_" + gib);
                g.AddComponent<NetworkView>();
                g.With<TimedObjectDestructor>(t => t.timeOut = 5f);
                // Each gib prefab holds four pieces, each with a light body (0.2) and a GOExplode.
                // The whole group gets a 5-second timeout.
                for (int i = 0; i < 4; i++)
                {
                    // The offsets put one piece at each corner of a 0.6 square. Tracing i from 0
                    // to 3 gives (-0.3,-0.3), (0.3,-0.3), (-0.3,0.3) and (0.3,0.3).
                    var p = Obj("Gib" + i, g.transform, null, i % 2 == 0 ? -0.3f : 0.3f, i < 2 ? -0.3f : 0.3f);
                    Body(p, 0.2f); p.AddComponent<SpriteRenderer>(); p.AddComponent<GOExplode>();
                }
                return g;
            });

        // The two mission panels differ only in button count: C_1Ms has 1 button and C_10Ms has
        // 10.
        Resources.Register("Prefabs/SP_Panels/C_1Ms", () => MissionPanel("C_1Ms", 1));
        Resources.Register("Prefabs/SP_Panels/C_10Ms", () => MissionPanel("C_10Ms", 10));

        RegisterNetworked();
        RegisterPanels();
    }

    /// <summary>
    /// Builds n buttons named Mission0 to Mission(n-1). Each carries a ButtonColorHelper and a
    /// SelectMissionButtonSetup holding its zero-based index.
    /// </summary>
    static GameObject MissionPanel(string name, int n)
    {
        var g = Ui(name, null);
        for (int i = 0; i < n; i++)
        {
            var b = Btn("Mission" + i, g.transform);
            b.gameObject.AddComponent<ButtonColorHelper>();
            // The copy gives each button its own index. For n = 10, the indices run from 0 to 9.
            int idx = i;
            b.gameObject.With<SelectMissionButtonSetup>(s => s.missionIndex = idx);
        }
        return g;
    }

    static void RegisterNetworked()
    {
        Resources.Register("Prefabs/Networked/N_ClassicShip", () =>
        {
            var g = Obj("N_ClassicShip", null, "Ship");
            var view = g.AddComponent<NetworkView>();
            Body(g, 1f);
            g.AddComponent<PolygonCollider2D>();
            g.AddComponent<SpriteRenderer>();
            g.AddComponent<AudioSource>();
            g.AddComponent<Ship>();
            g.AddComponent<NetworkEmitSmoke>();
            g.AddComponent<NetworkEmitBullet>();
            // The NetworkRocket component is set as what the view observes, so it is the component
            // whose state the view synchronises.
            view.observed = g.AddComponent<NetworkRocket>();
            g.AddComponent<NetworkShipFailIfOutOfSafeSpace>();
            // An "ID" child sits 1.5 above the ship with a TextMesh. Program reports TextMesh
            // text, so whatever is written there shows in the output.
            var id = Obj("ID", g.transform, null, 0, 1.5f);
            id.AddComponent<TextMesh>();
            return g;
        });
        // Registers five sizes of networked bullet, N_Bullet_1 to N_Bullet_5. These factories run
        // after the loop has ended, when i has reached 6, so size keeps each one's own value.
        // Without the copy, every bullet would be built as size 6.
        for (int i = 1; i <= 5; i++)
        {
            int size = i;
            Resources.Register("Prefabs/Networked/N_Bullet_" + i, () =>
            {
                var g = Obj("N_Bullet_" + size, null, "Projectile");
                var view = g.AddComponent<NetworkView>();
                // Mass and radius scale with size. For size 5, mass is 0.1 × 5 = 0.5 and radius is
                // 0.08 × 5 = 0.4.
                Body(g, 0.1f * size);
                g.With<CircleCollider2D>(c => c.radius = 0.08f * size);
                g.AddComponent<SpriteRenderer>();
                view.observed = g.AddComponent<StateSync_Bullet>();
                g.With<NetworkTimedBulletDestructor>(t => t.timeOut = 2f);
                return g;
            });
        }
    }

    static void RegisterPanels()
    {
        // The server lobby holds the player list, a level selector with previous and next buttons,
        // a start button, and the shared ship, exit and address parts.
        Resources.Register("Prefabs/Panels/ServerLobbyPanel", () =>
        {
            var g = Ui("ServerLobbyPanel", null);
            Label("Title", g.transform, "Server Lobby");
            Label("PlayerList", g.transform).gameObject.AddComponent<MakeTextListPlayers_Server>();
            // The label is made before the NetworkLevelSelect component so the builder lambda can
            // hand it over as LevelText. The arrow buttons then call DecLevel and IncLevel on that
            // same component.
            var sel = Ui("LevelSelect", g.transform);
            var lvl = Label("LevelName", sel.transform);
            var nls = sel.With<NetworkLevelSelect>(n => n.LevelText = lvl);
            Btn("PrevLevelButton", sel.transform, nls, "DecLevel");
            Btn("NextLevelButton", sel.transform, nls, "IncLevel");
            var start = Btn("StartMatchButton", g.transform);
            // Btn needs its target up front, but the handler here lives on the button's own
            // object. So the button is made first and the listener is added once the component
            // exists.
            start.onClick.AddPersistentListener(start.gameObject.AddComponent<ServerStartMatchButton>(), "StartMatch");
            // The server lobby shows this machine's IP and port.
            LobbyButtonsAndAddress<SetTextToIP, SetTextToPort>(g.transform, "MyIP", "MyPort");
            return g;
        });
        Resources.Register("Prefabs/Panels/ClientLobbyPanel", () =>
        {
            var g = Ui("ClientLobbyPanel", null);
            Label("Title", g.transform, "Client Lobby");
            Label("PlayerList", g.transform).gameObject.AddComponent<MakeTextListPlayers_Client>();
            var lvl = Label("LevelName", g.transform);
            // The client cannot change the level. Its level label carries its own
            // NetworkKeepStageUpdated, which writes into that label.
            lvl.gameObject.With<NetworkKeepStageUpdated>(n => n.LevelText = lvl);
            // The client lobby shows the host's IP and port instead of its own.
            LobbyButtonsAndAddress<SetTextToHostIP, SetTextToHostPort>(g.transform, "HostIP", "HostPort");
            return g;
        });
        Resources.Register("Prefabs/Panels/ConnectionFailurePanel", () =>
        {
            var g = Ui("ConnectionFailurePanel", null);
            var err = Label("ErrorText", g.transform);
            g.With<ConnectionFailurePanel>(c => c.ErrorText = err);
            var box = Ui("Box", g.transform);
            // The close button sits inside a "Box" child rather than directly on the panel.
            Btn("CloseFailureButton", box.transform).gameObject.AddComponent<ConnectionFailurePanelCloseButton>();
            return g;
        });
        Resources.Register("Prefabs/Panels/MPQuitPanel", () =>
        {
            var g = Ui("MPQuitPanel", null);
            Label("Title", g.transform, "Leave the game?");
            Btn("ExitMPButton", g.transform).gameObject.AddComponent<ExitMPButton>();
            return g;
        });
        Resources.Register("Prefabs/Panels/WinnerPanel", () =>
        {
            var g = Ui("WinnerPanel", null);
            var t = Label("WinnerText", g.transform);
            g.With<WinnerPanel>(w => w.winnerString = t);
            var b = Btn("BackToLobbyButton", g.transform);
            b.onClick.AddPersistentListener(b.gameObject.AddComponent<WinnerPanelButtonHelper>(), "ActivateLobby");
            return g;
        });
        Resources.Register("Prefabs/Panels/ClientServerSearchPanel", () =>
        {
            var g = Ui("ClientServerSearchPanel", null);
            Label("Title", g.transform, "Servers");
            Ui("ScrollableServerList", g.transform);
            return g;
        });
        // A bare button with no listener and no parent.
        Resources.Register("Prefabs/Panels/ConnectToServerButton", () => Btn("ConnectToServerButton", null).gameObject);
        Resources.Register("Prefabs/MP_Panels/MP_Countdown_Panel", () =>
        {
            var g = Ui("MP_Countdown_Panel", null);
            g.AddComponent<AudioSource>();
            var t = Label("Countdown", g.transform);
            // The countdown text and its sound are handed to MP_Countdown_Panel, which shares the
            // object with the AudioSource added above.
            g.With<MP_Countdown_Panel>(c => { c.Countdown_Te = t; c.CountdownSound = Clip("countdown"); });
            return g;
        });
    }

    /// <summary>What both lobbies hold below the level name: ship buttons, exit, and an address.</summary>
    static void LobbyButtonsAndAddress<TIp, TPort>(Transform parent, string ipName, string portName) where TIp : Component where TPort : Component
    {
        // Builds six buttons, Ship1Button to Ship6Button. Each passes its 1-based number to
        // SetShipByInt. The value of i is passed as an argument when the listener is added, so no
        // closure is involved.
        for (int i = 1; i <= 6; i++)
        {
            var b = Btn("Ship" + i + "Button", parent);
            b.onClick.AddPersistentListener(b.gameObject.AddComponent<MP_SetShipButton>(), "SetShipByInt", i);
        }
        Btn("ExitButton", parent).gameObject.AddComponent<ExitMPButton>();
        // The caller's type arguments decide which components fill the address labels. These are
        // SetTextToIP/SetTextToPort for the server and SetTextToHostIP/SetTextToHostPort for the
        // client.
        Label(ipName, parent).gameObject.AddComponent<TIp>();
        Label(portName, parent).gameObject.AddComponent<TPort>();
    }
}
