/*
 * Checks the options kept by the Options and SP_Info objects. Values set through the settings
 * panels, or set directly, are read back from the engine's globals. They are checked again after
 * Play.Start with keepData, which reuses the data folder as a restart would. Other tests cover
 * clamping, clearing saved data, the music change between campaigns and the ship flown in a
 * mission.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Options, music and ship choice, from the main menu's own panels.</summary>
public class OptionsTests
{
    static Options Opts() { return GameObject.FindWithTag("Options").GetComponent<Options>(); }

    [Fact]
    public void SettingsAreKeptAndShownOnTheNextStart()
    {
        Play.Start();
        Play.Click("SettingsButton");
        Play.Find<Slider>("VolumeSlider").value = 0.25f;
        Play.Find<Toggle>("VsyncToggle").isOn = false;
        Play.Find<Text>("UsernameInput_Text").text = "An Extremely Long Pilot Name";
        Play.Click("SetUsernameButton");
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.Equal(0, QualitySettings.vSyncCount);
        // Usernames are cut to 20 characters: "An Extremely Long Pi" is the first 20 characters of
        // the typed name.
        Assert.Equal("An Extremely Long Pi", Play.Text("MPUsername"));

        Play.Start(keepData: true);
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.Equal(0.25f, Play.Find<Slider>("VolumeSlider").value);
        Assert.False(Play.Find<Toggle>("VsyncToggle").isOn);
        Assert.Equal("An Extremely Long Pi", Opts().GetMPUsername());
    }

    [Fact]
    public void VolumeAndShipChoicesAreClamped()
    {
        Play.Start();
        Opts().SetVolume(1.3f);
        Opts().SetShip1(9);
        Opts().SetShip2(0);
        Assert.Equal(1f, AudioListener.volume);
        // Ship numbers are clamped to 1–6: 9 becomes 6 and 0 becomes 1.
        Assert.Equal(6, Opts().GetShip1());
        Assert.Equal(1, Opts().GetShip2());
    }

    [Fact]
    public void ClearDataWipesSettingsAndProgress()
    {
        Play.Start();
        Opts().SetVolume(0.5f);
        GameObject.FindWithTag("SP_Info").GetComponent<SP_Info>().GetCampaign(1).SetUnlocked(true);
        Play.Click("ClearDataButton");
        Play.Start(keepData: true);
        // Clearing data must drop the stored volume of 0.5.
        Assert.NotEqual(0.5f, AudioListener.volume);
        Assert.False(GameObject.FindWithTag("SP_Info").GetComponent<SP_Info>().CampaignIsUnlocked(1));
    }

    [Fact]
    public void ChangingCampaignCrossFadesTheMusicOverFiveSecondsEvenWhenPaused()
    {
        Play.Start();
        AudioSource music = GameObject.FindWithTag("Music").GetComponent<AudioSource>();
        AudioClip before = music.clip;
        GameObject.FindWithTag("SP_Info").GetComponent<SP_Info>().SetActiveCampaignNum(3);
        // The fade must still progress with the time scale at 0, so it cannot depend on the time
        // scale.
        Time.timeScale = 0;
        Engine.Run(60);
        // 60 frames are 1.2 s: the old clip is still playing, partly faded.
        Assert.InRange(music.volume, 0.4f, 0.65f);
        Assert.Same(before, music.clip);
        Engine.Run(70);
        // By 130 frames (2.6 s) the new clip is playing at low volume, and by 260 frames (5.2 s)
        // it is at full volume.
        Assert.NotSame(before, music.clip);
        Assert.InRange(music.volume, 0f, 0.3f);
        Engine.Run(130);
        Assert.Equal(1f, music.volume);
        Time.timeScale = 1;
        Play.Find<Toggle>("MusicMuteToggle").isOn = true;
        Assert.True(music.mute);
    }

    [Fact]
    public void TheChosenShipFliesInTheMission()
    {
        Play.Start();
        Play.Click("CustomizeButton");
        Play.Click("Ship3Button");
        Assert.Equal(3, Opts().GetShip1());
        Play.Click("SinglePlayerButton");
        Play.Click("LaunchButton");
        Ship ship = GameObject.FindWithTag("Ship").GetComponent<Ship>();
        // Ship 3 reports a GravDr of 5 once flying.
        Assert.Equal(5, ship.GetGravDr());
    }
}
