using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SplashTests
{
    [Fact]
    public void SplashAsksForMainMenuAfterThreeAndAHalfSeconds()
    {
        PlayerLoop.NewScene();
        new GameObject("splash").AddComponent<SplashController>();
        for (int frame = 0; frame < 200; frame++)
        {
            PlayerLoop.RunFrame(1 / 60f);
        }
        Assert.Null(SceneManager.requestedScene);
        for (int frame = 0; frame < 20; frame++)
        {
            PlayerLoop.RunFrame(1 / 60f);
        }
        Assert.Equal("Main Menu", SceneManager.requestedScene);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }
}
