using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Multiplayer jobs between this test (hosting) and a second host-program process that joins.</summary>
public class MultiplayerTests
{
    static Process Peer(string script)
    {
        var p = new Process { StartInfo = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\"")
            { RedirectStandardInput = true, RedirectStandardOutput = false, UseShellExecute = false } };
        p.StartInfo.Environment["UNITY_PERSISTENT_DATA_PATH"] = Play.DataDir + "-peer";
        p.Start();
        p.StandardInput.Write(script);
        p.StandardInput.Close();
        return p;
    }

    static bool RunUntil(Func<bool> done, int seconds = 20)
    {
        var sw = Stopwatch.StartNew();
        while (sw.Elapsed.TotalSeconds < seconds) { Engine.Step(); if (done()) return true; System.Threading.Thread.Sleep(5); }
        return false;
    }

    [Fact]
    public void AJoinedPeerIsListedPlaysTheChosenArenaAndIsDroppedWhenItLeaves()
    {
        Play.Start();
        Play.Click("MultiplayerButton");
        Play.Click("LANButton", 4);
        Play.Click("HostButton");
        Assert.True(Network.isServer);
        Assert.Equal("Sumo", Play.Text("LevelName"));
        Process peer = Peer("click MultiplayerButton\nclick LANButton\nwait 5\ntype IPInputText 127.0.0.1\nclick JoinButton\nwait 600\n");
        try
        {
            Assert.True(RunUntil(() => Play.Text("PlayerList").Contains("NUM 1")));
            Play.Click("NextLevelButton");
            Assert.Equal("Arena", Play.Text("LevelName"));
            Play.Click("StartMatchButton");
            Assert.True(RunUntil(() => Application.loadedLevelName == "mp_arena" && GameObject.FindObjectsOfType<NetworkRocket>().Length == 2));
            Assert.True(RunUntil(() => Network.connections.Length == 0, 30));
        }
        finally { if (!peer.WaitForExit(20000)) peer.Kill(); }
    }

    [Fact]
    public void ABadServerPortOpensTheFailurePanelAndItsButtonClosesIt()
    {
        Play.Start();
        Play.Click("MultiplayerButton");
        Play.Click("LANButton", 4);
        Play.Find<UnityEngine.UI.Text>("ServerPortInputText").text = "port";
        Play.Click("HostButton");
        Assert.False(Network.isServer);
        Assert.NotNull(Play.Find<ConnectionFailurePanel>("ConnectionFailurePanel(Clone)"));
        Play.Click("CloseFailureButton");
        Assert.Null(Play.Find<ConnectionFailurePanel>("ConnectionFailurePanel(Clone)"));
    }
}
