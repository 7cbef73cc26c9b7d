/*
 * Drives each scene through Player.Build and Player.Command in the same way as text commands, then
 * checks the outcome through GameObject.Find, PlayerPrefs, SceneManager.requestedScene and the
 * scripts' fields. PlayerLoop, PlayerPrefs and Screen are static and shared, so test
 * parallelization is turned off, and the constructor resets the saved values that Build leaves in
 * place.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, each through the scene that the example host builds and the commands it takes.
/// </summary>
public class JobTests
{
    public JobTests()
    {
        // xUnit creates a new instance for each test, so every test starts with no coins and no
        // unlocked vehicles.
        PlayerPrefs.DeleteAll();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    static VehicleSelection Garage()
    {
        Player.Build("garage");
        return (VehicleSelection)Player.script;
    }

    static bool Shown(string name)
    {
        // GameObject.Find only sees active objects, so false means the object is inactive or does
        // not exist.
        return GameObject.Find(name) != null;
    }

    [Fact]
    public void SplashAsksForMainMenuAfterThreeAndAHalfSeconds()
    {
        Player.Build("splash");
        // Build's frame plus 204 more makes about 3.42 s, still short of 3.5 s; the next 12 frames
        // bring it to about 3.62 s.
        Player.Command("wait 3.4");
        Assert.Null(SceneManager.requestedScene);
        Player.Command("wait 0.2");
        Assert.Equal("Main Menu", SceneManager.requestedScene);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void DragTurnsTheCameraAroundTheTargetUntilThePitchLimit()
    {
        Player.Build("orbit");
        MouseOrbitScript orbit = (MouseOrbitScript)Player.script;
        // Each frame of this drag adds 10 degrees of yaw and 24 of pitch, so the fourth stops at 80.
        for (int i = 0; i < 4; i++)
        {
            Player.Command("drag 2 -10");
        }
        Player.Command("end");
        // The second of waiting after "end" checks that the camera stops turning once the drag
        // ends.
        Player.Command("wait 1");
        Vector3 angles = orbit.transform.eulerAngles;
        Vector3 offset = orbit.transform.position - orbit.target.position;
        Assert.False(orbit.isDrag);
        Assert.Equal(80f, angles.x, 0.01f);
        Assert.Equal(40f, angles.y, 0.01f);
        // The camera started 10 units from the target at the origin, so this checks that orbiting
        // keeps that distance.
        Assert.Equal(10, Math.Sqrt(offset.x * offset.x + offset.y * offset.y + offset.z * offset.z), 3);
        Player.Command("wait 1");
        Assert.Equal(angles.y, orbit.transform.eulerAngles.y, 0.01f);
    }

    [Fact]
    public void SpawnerPlacesMaxprefabPlusOneCopiesInsideItsBox()
    {
        Player.Build("spawn");
        Player.Command("wait 1");
        SpawnObjects spawner = (SpawnObjects)Player.script;
        GameObject[] copies = PlayerLoop.objects.Where(go => go.name.EndsWith("(Clone)")).ToArray();
        // With maxprefab 10 this expects 11 copies.
        Assert.Equal(spawner.maxprefab + 1, copies.Length);
        foreach (GameObject copy in copies)
        {
            Vector3 d = copy.transform.position - spawner.transform.position;
            // The limits 5, 2 and 5 are half of objectsize (10, 4, 10), measured from the
            // spawner's position.
            Assert.True(Math.Abs(d.x) <= 5 && Math.Abs(d.y) <= 2 && Math.Abs(d.z) <= 5, d.ToString());
        }
    }

    [Fact]
    public void GarageBrowsesWithPriceArrowsAndLock()
    {
        VehicleSelection garage = Garage();
        Assert.False(Shown("leftButton") || Shown("lockedImage"));
        Player.Command("RightFun");
        Assert.Equal(1, garage.activeObjectIdx);
        // The price shown for index 1 is vehicleprice[1], 200.
        Assert.Equal("200$", garage.vehiclepricetxt.text);
        Assert.True(Shown("leftButton") && Shown("rightButton"));
        Assert.True(Shown("lockedImage") && Shown("buyBtn"));
        Player.Command("LeftFun");
        Assert.Equal("0$", garage.vehiclepricetxt.text);
        Assert.False(Shown("leftButton") || Shown("lockedImage") || Shown("buyBtn"));
        // Left from the first vehicle wraps round to the last.
        Player.Command("LeftFun");
        Assert.Equal(4, garage.activeObjectIdx);
        Assert.Equal("800$", garage.vehiclepricetxt.text);
        Assert.False(Shown("rightButton"));
        // Only the selected vehicle and its card stay on screen.
        Assert.Equal(new[] { garage.vehicleList[4] }, garage.vehicleList.Where(v => v.activeSelf));
        Assert.Equal(new[] { garage.vehicles[4] }, garage.vehicles.Where(v => v.activeSelf));
    }

    [Fact]
    public void GarageUnlocksWithEnoughCoinsOnly()
    {
        Garage();
        Player.Command("RightFun");
        // No coins have been earned yet, so the 200 price cannot be paid.
        Player.Command("NextBtnFun");
        Assert.True(Shown("insuficientCash"));
        Assert.False(Shown("unlockDialog"));
        Player.Command("CashOKBtnFun");
        Assert.False(Shown("insuficientCash"));
        // Each reward adds 100, so two rewards give exactly the 200 the second vehicle costs.
        Player.Command("GiveReward");
        Player.Command("GiveReward");
        Player.Command("NextBtnFun");
        Assert.True(Shown("unlockDialog"));
        Player.Command("UnlockNoBtn");
        Assert.False(Shown("unlockDialog"));
        Assert.Equal(0, PlayerPrefs.GetInt("Vehicle2"));
        Player.Command("NextBtnFun");
        Player.Command("UnlockYesFun");
        Assert.False(Shown("unlockDialog"));
        Assert.Equal(0, PlayerPrefs.GetInt("TotalEarning"));
        Assert.Equal(1, PlayerPrefs.GetInt("Vehicle2"));
        Assert.False(Shown("lockedImage"));
    }

    [Fact]
    public void RewardAddsHundredCoins()
    {
        VehicleSelection garage = Garage();
        Player.Command("GiveReward");
        Assert.Equal(100, PlayerPrefs.GetInt("TotalEarning"));
        Assert.Equal("100$", garage.totalEarningTxt.text);
    }

    [Fact]
    public void NextOnAnOwnedVehicleSavesItAndOpensLevelSelection()
    {
        Garage();
        // Marks the third vehicle, index 2, as owned before browsing to it.
        PlayerPrefs.SetInt("Vehicle3", 1);
        Player.Command("RightFun");
        Player.Command("RightFun");
        Player.Command("NextBtnFun");
        Assert.True(Shown("loading") && Shown("LevelSelectionPanel"));
        Player.Command("wait 1.1");
        // The chosen vehicle is saved as its index plus one.
        Assert.Equal(3, PlayerPrefs.GetInt("Vehicle"));
        Assert.Equal(2, PlayerPrefs.GetInt("texture"));
        Assert.False(Shown("vehcicleselectionPanel") || Shown("vehicleSelectionScript") || Shown("loading"));
        Assert.True(Shown("LevelSelectionPanel") && Shown("LevelSelectionScript"));
    }

    [Fact]
    public void BackReturnsToTheMainMenu()
    {
        Garage();
        Player.Command("BackButtonFun");
        Assert.True(Shown("loading"));
        // The scene request waits for the delay; it is not made at the press itself.
        Assert.Null(SceneManager.requestedScene);
        Player.Command("wait 1.1");
        Assert.Equal("Main Menu", SceneManager.requestedScene);
        Assert.True(Shown("mainMenuPanel") && Shown("maincam"));
        Assert.False(Shown("vehicelcam") || Shown("vehcicleselectionPanel") || Shown("loading"));
    }

    [Fact]
    public void PurchaseHidesUnlockAll()
    {
        Garage();
        Assert.True(Shown("unlockAll"));
        Player.Command("PurchasingDone");
        Assert.False(Shown("unlockAll") || Shown("purchaseComplete"));
        // Prefs survive Build, so the next garage reads the purchase and hides unlockAll from its
        // first frame.
        PlayerPrefs.SetInt("Purchase", 1);
        Garage();
        Assert.False(Shown("unlockAll"));
    }

    [Fact]
    public void AnimatorFlagsTurnOnTheSpawnPoints()
    {
        Player.Build("animation");
        Animator anim = ((animationfunctionality)Player.script).anim;
        // The frames come to about 0.92 s and then 1.12 s, so "abc" must turn on between these;
        // the later waits put "abc2" between about 5.82 s and 6.22 s.
        Player.Command("wait 0.9");
        Assert.False(anim.GetBool("abc") || Shown("spawnpoint"));
        Player.Command("wait 0.2");
        Assert.True(anim.GetBool("abc") && Shown("spawnpoint"));
        Player.Command("wait 4.7");
        Assert.False(anim.GetBool("abc2") || Shown("spawnpoint1"));
        Player.Command("wait 0.4");
        Assert.True(anim.GetBool("abc2") && Shown("spawnpoint1"));
    }

    [Fact]
    public void FootballAloneTurnsNonKinematicInTheTrigger()
    {
        Player.Build("football");
        // The crate enters first and must stay kinematic, so only the body tagged football reacts.
        Player.Command("enter crate");
        Player.Command("enter ball");
        Assert.False(GameObject.Find("ball").GetComponent<Rigidbody>().isKinematic);
        Assert.True(GameObject.Find("crate").GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void UnknownSceneAndCommandAreNamed()
    {
        // After an unknown scene, script is null and the scene is empty, so "jump" matches no
        // case.
        Assert.False(Player.Build("nowhere"));
        Assert.Equal("unknown command: jump", Player.Command("jump"));
    }
}
