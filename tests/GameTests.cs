/*
 * Tests that drive the game through Host.Command and Host.Load just as typed commands would, then
 * check GUI texts, transforms, PlayerPrefs and the printed output. Each test starts with a new
 * prefs file in the temp folder, a 1280x720 screen, the quit flag down, console output captured
 * and the main menu loaded. The tests share the static Engine, Input, Screen and PlayerPrefs
 * state, and the assembly runs them one at a time. Tap turns a GUI element's screen rectangle into
 * a touch one pixel inside its corner. Park holds each of the four markers on its own sensor, each
 * for one frame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
    /// <summary>
    /// Collects everything Host prints, so tests can look for event lines such as sound crash or
    /// url.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests() {
        // A new file name for each test means the prefs start empty, since no such file exists
        // yet, and setting the name drops any cached values.
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Screen.width = 1280;
        Screen.height = 720;
        Engine.quit = false;
        Console.SetOut(output);
        // Loading here runs the menu's first frame, so every test begins after the menu's Start
        // has read the empty prefs.
        Host.Load("MainMenu");
    }

    static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    static GUIText Text(string name) { return Get<GUIText>(name); }
    static Controller Controls() { return Get<Controller>("Controller"); }
    static float Heading(string name) { return GameObject.Find(name).transform.localRotation.eulerAngles.y; }

    static void Run(params string[] commands) {
        foreach (string c in commands) {
            Host.Command(c);
        }
    }

    static void Tap(string name) {
        Rect r = Get<GUIElement>(name).GetScreenRect();
        // Taps one pixel inside the rectangle's x, y corner: the mute text at 64, 644 is tapped at
        // 65, 645.
        Run("touch " + (int)(r.x + 1) + " " + (int)(r.y + 1) + " Began");
    }

    static void Park() {
        Run("trigger FrontMarker1 FrontCollider Stay", "trigger FrontMarker2 FrontCollider Stay", "trigger BackMarker1 BackCollider Stay", "trigger BackMarker2 BackCollider Stay");
    }

    [Fact]
    public void FirstLaunchSavesDefaultsAndShowsThem() {
        Assert.Equal("False", PlayerPrefs.GetString("Mute"));
        Assert.Equal(1, PlayerPrefs.GetInt("BestLevel"));
        Assert.Equal("Mute OFF", Text("mute").text);
        Assert.Equal("Level 1", Text("level").text);
    }

    [Fact]
    public void MuteTogglesIsSavedAndSilencesTheLevel() {
        Tap("mute");
        Assert.Equal(("Mute ON", Color.green, "True"), (Text("mute").text, Text("mute").color, PlayerPrefs.GetString("Mute")));
        Host.Load("MainMenu");
        Assert.Equal("Mute ON", Text("mute").text);
        Host.Load("Level1");
        Assert.False(Get<AudioListener>("Camera").enabled);
        // With the Camera's listener off while muted, this crash prints no sound event.
        Run("trigger carBody Obstacle Enter");
        Assert.Equal("The car crashed!", Text("msgText").text);
        Assert.DoesNotContain("sound crash", output.ToString());
        Host.Load("MainMenu");
        Tap("mute");
        Assert.Equal(("Mute OFF", Color.red, "False"), (Text("mute").text, Text("mute").color, PlayerPrefs.GetString("Mute")));
    }

    [Fact]
    public void ArrowsStayBetweenOneAndTheBestLevel() {
        PlayerPrefs.SetInt("BestLevel", 3);
        // The menu is loaded again so that it reads the new BestLevel.
        Host.Load("MainMenu");
        Tap("left");
        Assert.Equal("Level 1", Text("level").text);
        Tap("right");
        Tap("right");
        Tap("right");
        Assert.Equal("Level 3", Text("level").text);
        Tap("left");
        Assert.Equal("Level 2", Text("level").text);
    }

    [Fact]
    public void PlayOpensTheLoadingScreenThenTheLevel() {
        PlayerPrefs.SetInt("BestLevel", 2);
        Host.Load("MainMenu");
        Tap("right");
        Tap("play");
        Assert.Equal(("LoadingScene", "Level2"), (Host.scene, PlayerPrefs.GetString("Level")));
        Tap("bg");
        Assert.Contains("url market://search?q=pub:", output.ToString());
        // The loading scene has run 1 frame from Load and 1 from the tap; 144 more make 146 and it
        // is still showing, while 9 more make 155 and Level2 is up.
        Run("wait 4.8");
        Assert.Equal("LoadingScene", Host.scene);
        Run("wait 0.3");
        Assert.Equal(("Level2", 2), (Host.scene, Get<GameEngine>("GameEngine").levelNumber));
    }

    [Fact]
    public void EscapeInTheMenuQuits() {
        Run("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TouchControlsDriveUntilTheLevelEnds() {
        Host.Load("Level1");
        // The pedal spans 36 to 324 in height: 252 is three quarters of the way up and reads as
        // speed 0.5, while the bottom edge at 36 reads as -1.
        Run("touch 1100 252 Stationary");
        Assert.Equal(0.5f, Controls().currentSpeed);
        Run("touch 1100 36 Moved");
        Assert.Equal(-1, Controls().currentSpeed);
        // 244, 100 lies inside the wheel's box, which runs from 64 to 304 across and 36 to 276 up.
        Run("touch 244 100 Stationary");
        Assert.Equal((0, 0.5f), (Controls().currentSpeed, Controls().currentRotation));
        Run("touch 244 100 Ended");
        Assert.Equal(0, Controls().currentRotation);
        Run("touch 600 500 Moved");
        Assert.Equal(3, Heading("Camera"), 3);
        Run("touch 700 500 Stationary");
        Assert.Equal(3, Heading("Camera"), 3);
        // Further one-pixel drags to the right take the camera on to 141 degrees; dragging left
        // afterwards ends at 219, the same angle on the other side of 0.
        for (int x = 601; x < 700; x++) {
            Run("touch " + x + " 500 Moved");
        }
        Assert.Equal(141, Heading("Camera"), 3);
        for (int x = 500; x > 380; x--) {
            Run("touch " + x + " 500 Moved");
        }
        Assert.Equal(360 - 141, Heading("Camera"), 3);
        // After a crash the pedal no longer changes the speed.
        Run("trigger carBody Obstacle Enter", "touch 1100 252 Stationary");
        Assert.Equal(0, Controls().currentSpeed);
    }

    [Fact]
    public void LayoutFollowsTheScreen() {
        Host.Load("Level1");
        // Sizes follow the screen height: the 240 wheel is a third of 720 and the 144-wide pedal a
        // fifth, so at 1080 they become 360 and 216.
        Assert.Equal(new Rect(64, 36, 240, 240), Get<GUITexture>("WheelController").GetScreenRect());
        Assert.Equal(new Rect(1216 - 144, 36, 144, 288), Get<GUITexture>("AccController").GetScreenRect());
        Screen.height = 1080;
        Host.Load("Level1");
        Assert.Equal((360, 216), (Get<GUITexture>("WheelController").GetScreenRect().width, Get<GUITexture>("AccController").GetScreenRect().width));
    }

    [Fact]
    public void PedalAndWheelMoveTheCarAndTheFollowerTracksIt() {
        Host.Load("Level1");
        // 30 frames make one second at the fixed step.
        Run("touch 1100 252 Stationary 30");
        Vector3 car = GameObject.Find("genericCar").transform.localPosition;
        Assert.Equal(0, car.x, 2);
        Assert.Equal(5, car.z, 2);
        Assert.Equal(car.z, GameObject.Find("follower").transform.localPosition.z);
        Run("touch 244 100 Stationary 30");
        Assert.Equal(45, Heading("genericCar"), 1);
        Assert.Equal(315, Heading("follower"), 1);
        Run("wait 1");
        // With nothing touched for a second, the car stays put.
        Assert.Equal(car.z, GameObject.Find("genericCar").transform.localPosition.z);
    }

    [Fact]
    public void OnlyTheBodySensorIsNoCrash() {
        Host.Load("Level1");
        Run("trigger carBody BodyCollider Enter");
        Assert.Equal("", Text("msgText").text);
        Run("trigger carBody Obstacle Enter");
        Assert.Equal(("The car crashed!", Color.red), (Text("msgText").text, Text("msgText").color));
        Assert.True(Controls().isEnd);
        Assert.Contains("sound crash", output.ToString());
    }

    [Fact]
    public void ParkedOnlyWhileEachMarkerSeesItsOwnSensor() {
        Host.Load("Level1");
        // A marker touched by the other end's sensor stays clear.
        Run("trigger FrontMarker1 BackCollider Stay", "trigger BackMarker1 FrontCollider Stay");
        Assert.False(Get<ParkingCollider>("FrontMarker1").isColl || Get<ParkingCollider>("BackMarker1").isColl);
        Park();
        Assert.Equal(("Level Completed!", Color.green), (Text("msgText").text, Text("msgText").color));
        // Only the exit of a marker's own sensor ends the parking.
        Run("trigger FrontMarker2 BackCollider Exit");
        Assert.True(Get<ParkingPlaceHandler>("ParkingPlace").isOK);
        Run("trigger FrontMarker2 FrontCollider Exit");
        Assert.False(Get<ParkingPlaceHandler>("ParkingPlace").isOK);
    }

    [Fact]
    public void TimeCountsDownToTimeOver() {
        Host.Load("Level1");
        // With Load's frame, 55.3 s gives 1660 frames, about 55.33 s; 4.8 s more gives 1804
        // frames, about 60.13 s, past the 60 s that Host sets.
        Run("wait 55.3");
        Assert.Equal("Time 4", Text("timeText").text);
        Run("wait 4.8");
        Assert.Equal(("Time 0", "Time Over", Color.red), (Text("timeText").text, Text("msgText").text, Text("msgText").color));
    }

    [Fact]
    public void WinningTheBestLevelUnlocksTheNextOnce() {
        Host.Load("Level1");
        Park();
        // 147 frames after parking still leave the level showing; 6 more bring up the menu.
        Run("wait 4.9");
        Assert.Equal("Level1", Host.scene);
        Run("wait 0.2");
        Assert.Equal(("MainMenu", 2), (Host.scene, PlayerPrefs.GetInt("BestLevel")));
        Host.Load("Level1");
        Park();
        Run("wait 5.1");
        Assert.Equal(2, PlayerPrefs.GetInt("BestLevel"));
        PlayerPrefs.SetInt("BestLevel", 10);
        Host.Load("Level10");
        Park();
        Run("wait 5.1");
        Assert.Equal(10, PlayerPrefs.GetInt("BestLevel"));
    }

    [Fact]
    public void ACrashInTheParkingFrameBlocksTheWin() {
        Host.Load("Level1");
        Run("trigger FrontMarker1 FrontCollider Stay", "trigger FrontMarker2 FrontCollider Stay", "trigger BackMarker1 BackCollider Stay");
        // Sent without running a frame, so the last marker's Stay and the crash are both in place
        // before the same frame.
        GameObject.Find("BackMarker2").SendMessage("OnTriggerStay", Get<Collider>("BackCollider"));
        Run("trigger carBody Obstacle Enter", "wait 5.1");
        Assert.Equal(1, PlayerPrefs.GetInt("BestLevel"));
    }

    [Fact]
    public void EscapeInALevelGoesBackToTheMenu() {
        Host.Load("Level1");
        Run("key Escape");
        Assert.Equal("MainMenu", Host.scene);
    }
}
