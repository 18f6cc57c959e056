using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FlightTests
{
    public FlightTests()
    {
        string dir = Path.Combine(Path.GetTempPath(), "grtests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        Engine.Reset();
        Engine.SceneBuilder = name => true;
        Resources.Register("Prefabs/General/Smoke", () => { var g = new GameObject("Smoke"); g.AddComponent<Rigidbody2D>(); return g; });
        Resources.Register("Prefabs/General/GravSmoke", () => new GameObject("GravSmoke"));
        Resources.Register("Sprites/Boost_Ind", () => new GameObject("Boost_Ind"));
        Resources.Register("Sprites/classic", () => new Sprite("classic"));
    }

    static Rocket MakeShip()
    {
        Engine.BeginSceneBuild();
        var grav = new GameObject("Gravity") { tag = "Gravity" };
        grav.AddComponent<Gravity>();
        var ship = new GameObject("Ship") { tag = "Ship" };
        ship.AddComponent<Rigidbody2D>();
        ship.AddComponent<PolygonCollider2D>();
        ship.AddComponent<SpriteRenderer>();
        ship.AddComponent<AudioSource>();
        ship.AddComponent<Ship>();
        ship.AddComponent<EmitSmoke>();
        ship.AddComponent<EmitBullet>();
        var r = ship.AddComponent<Rocket>();
        Engine.EndSceneBuild();
        r.BecomeShipByIndex(1);
        return r;
    }

    [Fact]
    public void HoldingThrustSpendsFuelAndMovesTheShip()
    {
        Rocket r = MakeShip();
        Engine.Run(2);
        Input.SetButton("Thrust1", true);
        Engine.Run(50);
        Input.SetButton("Thrust1", false);
        Engine.Run(2);
        Assert.InRange(r.GetTotalFuelTimer(), 44f, 46f);
        Assert.True(r.GetRB().velocity.y > 1f);
        float spent = r.GetTotalFuelTimer();
        Engine.Run(20);
        Assert.Equal(spent, r.GetTotalFuelTimer());
    }
}
