using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>Multiplayer jobs between this test (hosting) and a second host-program process that joins.</summary>
public class MultiplayerTests
{
    /// <summary>A second game process fed the given commands; what it prints is kept.</summary>
    sealed class Peer : IDisposable
    {
        readonly Process p;
        readonly StringBuilder printed = new StringBuilder();

        public Peer(string script, bool stayOpen = false, string args = "")
        {
            // Runs the assembly that holds Program under dotnet, with extra arguments such as
            // --fast appended.
            p = new Process { StartInfo = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\" " + args)
                { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false } };
            // Adding -peer to this process's data folder keeps the two processes from sharing
            // saved data.
            p.StartInfo.Environment["UNITY_PERSISTENT_DATA_PATH"] = Play.DataDir + "-peer";
            // Output lines arrive on a reader thread, hence the lock shared with Printed; a null
            // Data marks the end of the stream and is skipped.
            p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (printed) printed.AppendLine(e.Data); };
            p.Start();
            p.BeginOutputReadLine();
            Say(script);
            // Closing input here ends the script; with stayOpen the stream stays open, so later
            // Say calls can add commands.
            if (!stayOpen) p.StandardInput.Close();
        }

        public void Say(string lines) { p.StandardInput.Write(lines); p.StandardInput.Flush(); }

        public string Printed { get { lock (printed) return printed.ToString(); } }

        public void Dispose()
        {
            try { p.StandardInput.Close(); } catch (Exception) { }
            // Waits up to 20 s for the peer to exit on its own before killing it.
            if (!p.WaitForExit(20000)) p.Kill();
        }
    }

    static bool RunUntil(Func<bool> done, int seconds = 20)
    {
        var sw = Stopwatch.StartNew();
        // Runs one engine frame per pass, then sleeps 5 ms to give the other process time. Returns
        // true at the first frame where the condition holds, and false once the deadline passes.
        while (sw.Elapsed.TotalSeconds < seconds) { Engine.Step(); if (done()) return true; System.Threading.Thread.Sleep(5); }
        return false;
    }

    static void ToLanScene()
    {
        Play.Start();
        Play.Click("MultiplayerButton");
        Play.Click("LANButton", 4);
    }

    static void Host()
    {
        ToLanScene();
        Play.Click("HostButton");
        Assert.True(Network.isServer);
    }

    /// <summary>
    /// The joining script opens the LAN scene, runs wait 5, types the loopback address into
    /// IPInputText and clicks Join.
    /// </summary>
    const string JoinByAddress = "click MultiplayerButton\nclick LANButton\nwait 5\ntype IPInputText 127.0.0.1\nclick JoinButton\n";

    static NetworkRocket[] StartMatch(int ships)
    {
        Play.Click("StartMatchButton");
        // Waits first for every expected ship, then for the time scale to return to 1 before play.
        Assert.True(RunUntil(() => GameObject.FindObjectsOfType<NetworkRocket>().Length == ships));
        Assert.True(RunUntil(() => Time.timeScale == 1));
        return GameObject.FindObjectsOfType<NetworkRocket>();
    }

    /// <summary>The host turns its ship away from the planet and thrusts until the round is over.</summary>
    static string FlyOutUntilRoundOver()
    {
        Input.SetButton("RotLeft1", true); Engine.Run(50); Input.SetButton("RotLeft1", false);
        Input.SetButton("Thrust1", true);
        // Play.Text gives null until a WinnerText object exists, which happens when the round
        // ends.
        Assert.True(RunUntil(() => Play.Text("WinnerText") != null));
        Input.SetButton("Thrust1", false);
        return Play.Text("WinnerText");
    }

    [Fact]
    public void AJoinedPeerIsListedPlaysTheChosenArenaAndIsDroppedWhenItLeaves()
    {
        Host();
        Assert.Equal("Sumo", Play.Text("LevelName"));
        using (new Peer(JoinByAddress + "wait 600\n"))
        {
            // NUM 1 appears in the player list once the peer has joined.
            Assert.True(RunUntil(() => Play.Text("PlayerList").Contains("NUM 1")));
            Play.Click("NextLevelButton");
            Assert.Equal("Arena", Play.Text("LevelName"));
            StartMatch(2);
            Assert.Equal("mp_arena", Application.loadedLevelName);
            // The peer's script ends after wait 600 and its input is closed, so its connection
            // must drop within 30 s.
            Assert.True(RunUntil(() => Network.connections.Length == 0, 30));
        }
    }

    [Fact]
    public void APeerJoiningDuringAMatchLoadsTheArenaBeforeTheShipsArrive()
    {
        Host();
        StartMatch(1);
        using (var peer = new Peer(JoinByAddress + "wait 60\n"))
            Assert.True(RunUntil(() => peer.Printed.Contains("+ opened N_ClassicShip(Clone)")));
    }

    [Fact]
    public void TheTypedAddressLobbyIsMadeOnceAndLeavingItBeforeTheServerAnswersDropsTheConnection()
    {
        // Here the peer hosts, kept open for later commands and run with --fast, and this process
        // joins by typing the address and port.
        using (var host = new Peer("click MultiplayerButton\nclick LANButton\nwait 5\nclick HostButton\n", true, "--fast"))
        {
            Action connect = () =>
            {
                Play.Find<UnityEngine.UI.Text>("IPInputText").text = "127.0.0.1";
                Play.Find<UnityEngine.UI.Text>("PortInputText").text = "25002";
                Play.Click("CustomConnectButton");
            };
            ToLanScene();
            // The host's MyPort: 25002 line matches the port typed in connect.
            Assert.True(RunUntil(() => host.Printed.Contains("MyPort: 25002")));
            connect();
            // Exits right after the connect attempt, before the host is given more frames by wait
            // 50.
            Play.Click("ExitButton");
            host.Say("wait 50\n");
            // Within 2 s this process must not become a client, and it must be back on main_menu.
            Assert.False(RunUntil(() => Network.isClient, 2));
            Assert.Equal("main_menu", Application.loadedLevelName);

            Play.Click("MultiplayerButton");
            Play.Click("LANButton", 4);
            connect();
            host.Say("wait 100\n");
            Assert.True(RunUntil(() => Network.isClient));
            Engine.Run(5);
            // The second, completed join must leave exactly one client lobby panel.
            Assert.Single(GameObject.FindObjectsOfType<GameObject>(), g => g.name == "ClientLobbyPanel(Clone)");
        }
    }

    [Fact]
    public void APeerJoinsFromTheServerListAndTurnsOnlyItsOwnShip()
    {
        Host();
        // The peer finds this host in the server list after a refresh and clicks its entry.
        using (var peer = new Peer("click MultiplayerButton\nclick LANButton\nclick BrowseServersButton\nwait 100\nclick RefreshServersButton\nwait 5\nclick ConnectToServerButton(Clone)\n", true))
        {
            Assert.True(RunUntil(() => Play.Text("PlayerList").Contains("CPT Rocket Pilot\nNUM 1")));
            // The peer prints the entry's text: server name, player count and address.
            Assert.True(RunUntil(() => peer.Printed.Contains("ConnectToServerButton(Clone)/Text: Test Server 1 / 4 [127.0.0.1:25002 ]")));
            NetworkRocket[] ships = StartMatch(2);
            // isMine tells this process's ship from the peer's, and each side must match exactly
            // one ship.
            NetworkRocket mine = ships.Single(s => s.isMine()), theirs = ships.Single(s => !s.isMine());
            float myTurn = mine.GetRB().rotation, theirTurn = theirs.GetRB().rotation;
            peer.Say("hold RotLeft1\n");
            // The peer holds RotLeft1 until its ship has turned more than 45°, within 30 s, while
            // this process's ship must not have turned at all.
            Assert.True(RunUntil(() => Math.Abs(theirs.GetRB().rotation - theirTurn) > 45, 30));
            Assert.Equal(myTurn, mine.GetRB().rotation);
        }
    }

    [Fact]
    public void TheLastShipInTheSafeSpaceWinsOnEveryPeerThenTheLobbyAndTheQuitPanelLeadOut()
    {
        Host();
        using (var peer = new Peer(JoinByAddress, true))
        {
            Assert.True(RunUntil(() => Play.Text("PlayerList").Contains("NUM 1")));
            StartMatch(2);
            // The host flying out leaves the peer's ship as the last one in the safe space.
            Assert.Equal("The Winner is:\n1 : Rocket Pilot", FlyOutUntilRoundOver());
            peer.Say("wait 20\n");
            // The peer prints line breaks inside a text as " | ", so the same winner text appears
            // on one line there.
            Assert.True(RunUntil(() => peer.Printed.Contains("WinnerText: The Winner is: | 1 : Rocket Pilot")));

            Play.Click("BackToLobbyButton");
            // Back in the lobby, the winner text object no longer exists.
            Assert.Null(Play.Text("WinnerText"));
            Assert.Equal("Sumo", Play.Text("LevelName"));

            // Escape toggles the quit panel holding ExitMPButton: open, then closed, then open
            // again so it can be clicked.
            Play.Key(KeyCode.Escape);
            Assert.NotNull(Play.Find<ExitMPButton>("ExitMPButton"));
            Play.Key(KeyCode.Escape);
            Assert.Null(Play.Find<ExitMPButton>("ExitMPButton"));
            Play.Key(KeyCode.Escape);
            Play.Click("ExitMPButton");
            Assert.Equal("main_menu", Application.loadedLevelName);
            Assert.False(Network.isServer);
            peer.Say("wait 20\n");
            // Splitting on the scene marker gives 3 pieces once the peer has printed main_menu
            // twice: at its start and after the host left.
            Assert.True(RunUntil(() => peer.Printed.Split("== scene: main_menu").Length == 3));
        }
    }

    [Fact]
    public void AShipWithMoreAccelerationGainsMoreSpeedFromTheSameThrust()
    {
        Host();
        // Starts a one-ship match with the chosen ship and measures its speed after 20 frames of
        // thrust.
        Func<float> thrusted = () =>
        {
            NetworkRocket ship = StartMatch(1)[0];
            Input.SetButton("Thrust1", true); Engine.Run(20); Input.SetButton("Thrust1", false);
            return ship.GetRB().velocity.magnitude;
        };
        Play.Click("Ship3Button");
        float slow = thrusted();
        // The round must end before the lobby's back button leads to the next ship choice.
        FlyOutUntilRoundOver();
        Play.Click("BackToLobbyButton");
        Play.Click("Ship6Button");
        Assert.True(thrusted() > slow);
    }

    [Fact]
    public void WhenNobodyIsLeftNobodyWins()
    {
        Host();
        StartMatch(1);
        // The only ship flying out leaves no one in the safe space.
        Assert.Equal("The Winner is:\nNobody - everyone loses!", FlyOutUntilRoundOver());
    }

    [Fact]
    public void ABadPortOrARefusedJoinOpensTheFailurePanelAndItsButtonClosesIt()
    {
        ToLanScene();
        // A port that is not a number makes hosting fail with IncorrectParameters.
        Play.Find<UnityEngine.UI.Text>("ServerPortInputText").text = "port";
        Play.Click("HostButton");
        Assert.False(Network.isServer);
        Assert.Equal("IncorrectParameters", Play.Text("ErrorText"));
        Play.Click("CloseFailureButton");
        // Play.Find gives null once the panel is gone.
        Assert.Null(Play.Find<ConnectionFailurePanel>("ConnectionFailurePanel(Clone)"));

        Play.Find<UnityEngine.UI.Text>("IPInputText").text = "127.0.0.1";
        // Joining port 1 at the loopback address is expected to fail with ConnectionFailed.
        Play.Find<UnityEngine.UI.Text>("PortInputText").text = "1";
        Play.Click("JoinButton");
        Assert.False(Network.isClient);
        Assert.Equal("ConnectionFailed", Play.Text("ErrorText"));
    }
}
