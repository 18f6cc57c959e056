/*
 * Drives a running game into a mission and checks how SP_Info handles a passed mission: the best
 * time it keeps, which mission or campaign it unlocks, and the win screen after the last mission.
 * Each test first sets the active campaign and mission numbers, then calls MissionPass or
 * ProceedToNextMission.
 */
using UnityEngine;
using Xunit;

/// <summary>The unlock and best-time rules of SP_Info.MissionPass, and where ProceedToNextMission leads.</summary>
public class ProgressRulesTests
{
    /// <summary>
    /// Goes from the start screen through the single-player and launch buttons, then reads SP_Info
    /// from the object tagged SP_Info.
    /// </summary>
    static SP_Info InMission()
    {
        Play.Start();
        Play.Click("SinglePlayerButton");
        Play.Click("LaunchButton");
        return GameObject.FindWithTag("SP_Info").GetComponent<SP_Info>();
    }

    [Fact]
    public void OnlyABetterTimeReplacesTheBest()
    {
        SP_Info info = InMission();
        info.MissionPass(10f);
        // 12 is slower than 10, so the best stays 10; the later 8 is faster and replaces it.
        info.MissionPass(12f);
        Assert.Equal(10f, info.GetCampaign(0).GetMission(0).GetBestTime());
        info.MissionPass(8f);
        Assert.Equal(8f, info.GetCampaign(0).GetMission(0).GetBestTime());
    }

    [Fact]
    public void PassingUnlocksTheNextMissionOrTheNextCampaign()
    {
        SP_Info info = InMission();
        info.SetActiveCampaignNum(3); info.SetActiveMissionNum(4);
        info.MissionPass(5f);
        Assert.True(info.MissionIsUnlocked(3, 5));
        Assert.False(info.CampaignIsUnlocked(4));
        // Passing mission 9 is expected to unlock campaign 4 and its mission 0.
        info.SetActiveMissionNum(9);
        info.MissionPass(5f);
        Assert.True(info.CampaignIsUnlocked(4) && info.MissionIsUnlocked(4, 0));
        info.SetActiveCampaignNum(10);
        info.MissionPass(5f);
        Assert.True(info.MissionIsUnlocked(0, 0));
    }

    [Fact]
    public void TheLastMissionOfTheGameLeadsToTheWinScreen()
    {
        SP_Info info = InMission();
        info.SetActiveCampaignNum(10); info.SetActiveMissionNum(9);
        info.ProceedToNextMission();
        Engine.Run(2);
        Assert.Equal("Win_Screen", Application.loadedLevelName);
        Assert.EndsWith(" u", Play.Text("TotalFuel"));
    }
}
