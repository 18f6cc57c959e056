/*
 * Drives single-player play end to end through the game's own scripts. Each test starts a fresh
 * game with Play.Start, then clicks menu buttons and presses keys through Play, holds virtual
 * buttons with Input.SetButton, and advances a set number of frames with Engine.Run before
 * asserting. Play, Engine, Input and Time are reached through static members, so every test relies
 * on the reset in Play.Start. The attribute below turns off xUnit's parallel runs so that no two
 * tests share that state at once.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Single-player jobs, played from the main menu through the game's own scripts.</summary>
public class FlightTests
{
    /// <summary>
    /// Starts at the main menu, launches the first single-player mission and presses Escape once
    /// before taking the Rocket on the object tagged Ship. The retry test shows that a freshly
    /// loaded mission opens on a description menu that Escape leaves.
    /// </summary>
    static Rocket Launch()
    {
        Play.Start();
        Play.Click("SinglePlayerButton");
        Play.Click("LaunchButton");
        Play.Key(KeyCode.Escape);
        return GameObject.FindWithTag("Ship").GetComponent<Rocket>();
    }

    static SP_Info Info() { return GameObject.FindWithTag("SP_Info").GetComponent<SP_Info>(); }

    /// <summary>
    /// The extra frame after releasing Thrust1 lets the release be read, so asserts see a ship that
    /// is no longer thrusting. Frame counts in the asserts allow for it, as the 26 in the boost
    /// range does.
    /// </summary>
    static void Thrust(int frames) { Input.SetButton("Thrust1", true); Engine.Run(frames); Input.SetButton("Thrust1", false); Engine.Run(1); }

    [Fact]
    public void MissionSelectSkipsLockedCampaignsAndLaunchesTheChosenMission()
    {
        Play.Start();
        Play.Key(KeyCode.Return);
        Input.Tap("Submit"); Engine.Run(2);
        // Return and a Submit tap at this point still leave the game on main_menu.
        Assert.Equal("main_menu", Application.loadedLevelName);
        Play.Click("SinglePlayerButton");
        Play.Click("Campaign2");
        Assert.Equal("Flight Test", Play.Text("CampaignName"));
        // A fresh data folder holds no best time, and the label shows "--- s".
        Assert.Equal("--- s", Play.Text("MissionBestTime"));
        Input.Tap("Submit"); Engine.Run(2);
        Assert.Equal("flight_test", Application.loadedLevelName);
    }

    [Fact]
    public void HoldingThrustSpendsFuelAndMovesTheShip()
    {
        Rocket r = Launch();
        Thrust(50);
        // Fuel is spent at 45 per second while thrusting: 50 frames × 0.02 s × 45 = 45, which lies
        // inside 44–47.
        Assert.InRange(r.GetTotalFuelTimer(), 44f, 47f);
        Assert.True(r.GetRB().velocity.y > 1f);
        float spent = r.GetTotalFuelTimer();
        Engine.Run(20);
        // With thrust released, the fuel total must not move over 20 more frames.
        Assert.Equal(spent, r.GetTotalFuelTimer());
    }

    [Fact]
    public void BoostSpendsFuelHalfAgainFasterAndRunsOut()
    {
        Rocket r = Launch();
        Input.SetButton("Boost1", true);
        Thrust(25);
        // Boosting spends 67.5 per second, half again the 45. That gives 33.75 for 25 frames and
        // 35.1 for 26 frames (counting the release frame), each widened by 1.
        Assert.InRange(r.GetTotalFuelTimer(), 25 * 0.02f * 67.5f - 1f, 26 * 0.02f * 67.5f + 1f);
        // Boost1 stays held for 200 frames, so IsBoosting turning false means boosting stopped by
        // itself.
        Input.SetButton("Boost1", true);
        Engine.Run(200);
        Assert.False(r.IsBoosting());
        Input.SetButton("Boost1", false);
    }

    [Fact]
    public void GravityDriveTogglesAndCutsOutAtItsLimit()
    {
        Rocket r = Launch();
        Input.Tap("GravDriveToggle1"); Engine.Run(2);
        Assert.True(r.GetGravDriveOn());
        Engine.Run(100);
        // After 100 frames with the drive on, it has switched itself off.
        Assert.False(r.GetGravDriveOn());
        Input.Tap("GravDriveToggle1"); Engine.Run(2);
        // A tap after the cut-out leaves the drive off, so it does not come straight back on.
        Assert.False(r.GetGravDriveOn());
    }

    [Fact]
    public void RotatingTurnsTheShip()
    {
        Rocket r = Launch();
        Input.SetButton("RotLeft1", true); Engine.Run(25); Input.SetButton("RotLeft1", false); Engine.Run(2);
        // 25 held frames give about a quarter turn; the range 80–100° leaves room for the two
        // release frames.
        Assert.InRange(r.transform.eulerAngles.z, 80f, 100f);
    }

    [Fact]
    public void FiringEmitsBulletsThatTimeOutAndTheTurretAimsAtTheShip()
    {
        Rocket r = Launch();
        Transform turret = GameObject.Find("Turret").transform;
        Vector3 toShip = (r.transform.position - turret.position).normalized;
        // A dot product above 0.95 keeps the turret's up axis within about 18° of the direction to
        // the ship.
        Assert.True(Vector3.Dot(turret.up, toShip) > 0.95f);
        Assert.True(turret.GetComponent<EmitBullet>().IsEmitEnabled());
        Input.SetButton("Fire1", true); Engine.Run(10); Input.SetButton("Fire1", false); Engine.Run(1);
        // The ship's own bullet is told apart from the turret's by lying above the ship and within
        // 1 unit of it sideways.
        GameObject mine = System.Array.Find(GameObject.FindGameObjectsWithTag("Projectile"), b => b.transform.position.y > r.transform.position.y + 0.5f && Mathf.Abs(b.transform.position.x - r.transform.position.x) < 1f);
        Assert.NotNull(mine);
        Engine.Run(150);
        // Uses == rather than Assert.Null because a destroyed Object equals null only through that
        // operator, while the reference itself stays set.
        Assert.True(mine == null);
    }

    [Fact]
    public void FlyingIntoThePortalPassesUnlocksAndLeadsToTheNextMission()
    {
        Rocket r = Launch();
        Thrust(40);
        // 40 frames of thrust and 150 of coasting carry the ship into the portal.
        Engine.Run(150);
        Assert.True(GameObject.FindWithTag("WinMenu") != null);
        // The win menu stops time.
        Assert.Equal(0f, Time.timeScale);
        float time = GameObject.FindWithTag("WinTrigger").GetComponent<PortalMissionSuccess>().GetTime();
        Assert.Equal(time, Info().GetCampaign(0).GetMission(0).GetBestTime());
        // Passing the first mission of campaign 0 unlocks campaign 1 and its first mission.
        Assert.True(Info().CampaignIsUnlocked(1) && Info().MissionIsUnlocked(1, 0));
        Play.Click("NextMissionButton");
        Assert.Equal("C1_M0", Application.loadedLevelName);
        Assert.Equal("C1: Under the Radar", Play.Text("CampaignTitle"));

        // Restarting with keepData reuses the same data folder, so the progress must survive.
        Play.Start(keepData: true);
        Assert.True(Info().CampaignIsUnlocked(1));
        Assert.Equal(time, Info().GetCampaign(0).GetMission(0).GetBestTime());
        Play.Click("ClearDataButton");
        Play.Start(keepData: true);
        Assert.False(Info().CampaignIsUnlocked(1));
        // -1 is the best time of a mission never passed.
        Assert.Equal(-1f, Info().GetCampaign(0).GetMission(0).GetBestTime());
    }

    [Fact]
    public void LeavingTheSafeSpaceFailsExplodesAndRetryOrQuitFollow()
    {
        Rocket r = Launch();
        // Turning right about a quarter turn and then thrusting flies the ship sideways out of the
        // safe space.
        Input.SetButton("RotRight1", true); Engine.Run(25); Input.SetButton("RotRight1", false);
        Thrust(100);
        Engine.Run(100);
        Assert.True(GameObject.FindWithTag("PauseMenu") != null);
        Assert.NotNull(GameObject.Find("N_Gibs_Classic(Clone)"));
        Engine.Run(260);
        // The ship object is gone 260 frames after the failure.
        Assert.True(r == null);
        Play.Click("RetryButton");
        Assert.Equal("flight_test", Application.loadedLevelName);
        Assert.True(GameObject.FindWithTag("DescMenu") != null);
        Play.Key(KeyCode.Escape);
        // The first Escape leaves the description menu shown after Retry; the second pauses, so
        // that QuitToMenuButton can be clicked.
        Play.Key(KeyCode.Escape);
        Play.Click("QuitToMenuButton");
        Assert.Equal("main_menu", Application.loadedLevelName);
        // Quitting restores the time scale that the pause menu set to 0.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EscapePausesAndResumesTheMissionAndASpinningAIShipFiresAgain()
    {
        Rocket r = Launch();
        // Switching off player control and setting AI routine 1 hands the ship to the AI.
        r.controllable = false; r.SetAIRoutine(1);
        Assert.Equal(1f, Time.timeScale);
        Play.Key(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameObject.FindWithTag("PauseMenu") != null);
        Vector3 at = r.transform.position;
        Engine.Run(20);
        // With the time scale at 0, the ship must not move over 20 frames.
        Assert.Equal(at, r.transform.position);
        Play.Key(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameObject.FindWithTag("PauseMenu") == null);
        Assert.True(r.GetComponent<EmitBullet>().IsEmitEnabled());
    }

    [Fact]
    public void HudAndSceneryMoveEachFrame()
    {
        Rocket r = Launch();
        Transform planet = GameObject.Find("Planet").transform, mover = GameObject.Find("Mover").transform;
        float spin = planet.eulerAngles.z; Vector3 moverAt = mover.position;
        Engine.Run(50);
        // 1.02 s is 51 steps of 0.02 s: the 50 run here plus one counted during Launch.
        Assert.Equal("1.02 s", Play.Text("TimeText"));
        Assert.NotEqual(spin, planet.eulerAngles.z);
        Assert.NotEqual(moverAt, mover.position);
        // The camera follows the ship's x position to two decimal places.
        Assert.Equal(r.transform.position.x, Camera.main.transform.position.x, 2);
    }
}
