/*
 * Checks that the objects tagged Options, SP_Info and Music each exist exactly once after
 * starting, and still exactly once after main_menu is loaded again.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartingReachesTheMainMenuWithThePersistentObjectsOnce()
    {
        Play.Start();
        Assert.Equal("main_menu", Application.loadedLevelName);
        foreach (string tag in new[] { "Options", "SP_Info", "Music" })
            Assert.Single(GameObject.FindGameObjectsWithTag(tag));
        Application.LoadLevel("main_menu");
        Engine.Run(3);
        foreach (string tag in new[] { "Options", "SP_Info", "Music" })
            Assert.Single(GameObject.FindGameObjectsWithTag(tag));
    }
}
