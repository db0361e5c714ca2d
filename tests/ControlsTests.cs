/*
 * Drives a race's player car through the on-screen buttons, the steering slider and tilt, and
 * checks the race recorder. StartRace resets the game and writes a player save and a steering
 * choice as prefs. It then opens Monza without a second reset, so those prefs are the ones read.
 * After 4.1 seconds, past the countdown, it hands back the first car's Drivetrain. The recorder
 * tests check where finished recordings are filed and when a snapshot is taken.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ControlsTests
{
  static Drivetrain StartRace(bool tilt)
  {
    Game.Reset();
    PlayerPrefs.SetString("Player", "You;0;0,0,0,0,0,0;0;You;0;0");
    // A value of 1 means tilt steering and 0 means the swipe slider, as the menu tests show for
    // SteeringMethod.
    PlayerPrefs.SetInt("SteeringMethod", tilt.ToBit());
    Game.Open("Monza Track", false);
    Engine.Run(4.1f);
    return GameController.instance.cars[0].GetComponent<Drivetrain>();
  }

  [Fact]
  public void ButtonsAndSwipeReachTheDrivetrain()
  {
    var car = StartRace(false);
    Host.Hold("Throttle");
    Engine.Run(1);
    Host.Release("Throttle");
    Assert.Equal(0, car.throttle);
    // The speed readout starts with a whole number followed by a space.
    int speed = int.Parse(Game.Text("Speed").Split(' ')[0]);
    Assert.True(speed > 40);
    Host.Hold("Brake");
    Engine.Run(0.2f);
    Assert.True(int.Parse(Game.Text("Speed").Split(' ')[0]) < speed);
    Host.Release("Brake");
    Host.Hold("Handbrake");
    Assert.True(car.handbrake);
    Host.Release("Handbrake");
    Host.Touch("GearUp");
    Host.Touch("GearUp");
    Host.Touch("GearDown");
    Assert.Equal(2, car.gear);
    var heading = car.transform.eulerAngles.y;
    // The drag is to the right edge of the 1280-wide screen. The heading must have grown by the
    // time the drag ends, and steering must be back at 0.
    Host.Drag("SteeringSlider", 1280);
    Assert.True(car.transform.eulerAngles.y > heading);
    Assert.Equal(0, car.steering);
    // With slider steering the handbrake button sits at x -1.5. Under tilt it moves to x 1.5.
    Assert.Equal(new Vector3(-1.5f, -0.8f, 0), Host.Find("Handbrake").transform.localPosition);
  }

  [Fact]
  public void TiltSteersAndMovesTheHandbrake()
  {
    var car = StartRace(true);
    Host.Tilt(0.4f);
    Engine.Frame();
    Assert.Equal(0.5f, car.steering, 3);
    Assert.Equal(new Vector3(1.5f, -0.8f, 0), Host.Find("Handbrake").transform.localPosition);
  }

  [Fact]
  public void WithoutAGyroscopeTiltComesFromTheAccelerometer()
  {
    Game.Reset();
    SystemInfo.supportsGyroscope = false;
    var gyro = GyroControl.Instance;
    Host.Tilt(0.35f);
    Engine.Run(0.2f);
    Assert.Equal(0.5f, gyro.currentInput, 3);
  }

  [Fact]
  public void RecordedRacesAreNumberedPerModelAndReadBack()
  {
    Game.Reset();
    // The recording must be written and read back under de-DE, where a comma is the decimal
    // separator, so its numbers can't depend on the current culture.
    CultureInfo.CurrentCulture = new CultureInfo("de-DE");
    Global.startRecordingOnLoad = true;
    PlayerPrefs.SetString("Player", "You;0;0,0,0,0,0,0;0;You;0;0");
    PlayerPrefs.SetInt("SteeringMethod", 0);
    Game.Open("Monza Track", false);
    var car = GameController.instance.cars[0].transform;
    Engine.Run(4.1f);
    Host.Hold("Throttle");
    Engine.Run(1);
    Host.Drag("SteeringSlider", 0);
    Host.Drag("SteeringSlider", 0);
    Engine.Run(1);
    var pose = (car.position, car.eulerAngles);
    Host.Touch("StopRecordingButton");
    // Recordings go under Races in a folder per track. Vice.txt holds the count so far, and
    // Vice1.txt holds one snapshot per line.
    var dir = Path.Combine(Application.persistentDataPath, "Races", "MonzaRev");
    Assert.Equal("1", File.ReadAllText(Path.Combine(dir, "Vice.txt")));
    var snapshots = File.ReadAllLines(Path.Combine(dir, "Vice1.txt")).Select(line => new Recorder.Snapshot(line)).ToList();
    // Four snapshots: the first is the starting grid pose, and the last matches the pose when Stop
    // was touched, heading to the nearest whole degree.
    Assert.Equal(4, snapshots.Count);
    Assert.Equal(new Vector3(-10, 0, 5).ToString(), snapshots[0].position.ToString());
    Assert.Equal(pose.position.ToString(), snapshots[3].position.ToString());
    Assert.Equal(pose.eulerAngles.y, snapshots[3].rotation.y, 0);
    Assert.True(snapshots[3].time > 1);

    Host.Touch("RestartButton");
    Engine.Run(1);
    Host.Touch("StopRecordingButton");
    // A second recording of the same track and model is numbered 2.
    Assert.True(File.Exists(Path.Combine(dir, "Vice2.txt")));
    Recorder.ClearRacesForCurrentTrack();
    Assert.Empty(Directory.GetFiles(dir));
    CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
  }

  [Fact]
  public void SnapshotsAreTakenPastTheTurnAngleOrTheHeight()
  {
    Game.Reset();
    var recorder = new GameObject("Car").AddComponent<Recorder>();
    recorder.StartRecording();
    // A 2-degree turn alone leaves only one snapshot.
    recorder.transform.Rotate(0, 2, 0);
    Engine.Frame();
    Assert.Single(recorder.GetSnapshots());
    recorder.transform.Rotate(0, 1.5f, 0);
    Engine.Frame();
    // After 3.5 degrees of turning in all and a 0.05 rise there are two snapshots, and a rise to
    // 0.15 adds a third.
    recorder.transform.position = new Vector3(5, 0.05f, 0);
    Engine.Frame();
    Assert.Equal(2, recorder.GetSnapshots().Count);
    recorder.transform.position = new Vector3(5, 0.15f, 0);
    Engine.Frame();
    Assert.Equal(3, recorder.GetSnapshots().Count);
  }
}
