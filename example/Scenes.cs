// The game's scenes, built in code as the engine's scene files would hold them: objects, their
// scripts and the public fields the scripts read. Art is blank placeholders.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
  /// <summary>
  /// Each builder runs when Engine.LoadScene loads its name. Monza and TestScene share a 150 by 200
  /// rectangle; Canyon uses 100 by 300.
  /// </summary>
  public static void Register()
  {
    Engine.RegisterScene("Loader", BuildLoader);
    Engine.RegisterScene("Main", BuildMain);
    Engine.RegisterScene("Monza Track", () => BuildTrack(new[] { P(0, 0), P(0, 200), P(150, 200), P(150, 0) }));
    Engine.RegisterScene("Canyon Track", () => BuildTrack(new[] { P(0, 0), P(0, 300), P(100, 300), P(100, 0) }));
    Engine.RegisterScene("TestScene", () => BuildTrack(new[] { P(0, 0), P(0, 200), P(150, 200), P(150, 0) }));
  }

  /// <summary>
  /// The y coordinate is always 0, so every track point lies flat on the ground, with x and z
  /// given.
  /// </summary>
  static Vector3 P(float x, float z)
  {
    return new Vector3(x, 0, z);
  }

  /// <summary>
  /// An object made inactive here is skipped by Host.Find and Host.Show until a script activates
  /// it.
  /// </summary>
  static GameObject Obj(string name, GameObject parent = null, bool active = true)
  {
    var made = new GameObject(name);
    if (parent != null)
      made.transform.parent = parent.transform;
    made.SetActive(active);
    return made;
  }

  /// <summary>
  /// Each call makes a new object named after the argument, carrying only the requested component.
  /// </summary>
  static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
  {
    return Obj(name, parent, active).AddComponent<T>();
  }

  /// <summary>
  /// The material is only a name; no art is loaded.
  /// </summary>
  static Renderer Look(GameObject on, string material)
  {
    var renderer = on.AddComponent<Renderer>();
    renderer.material = new Material(material);
    return renderer;
  }

  static TextMesh Text(string name, GameObject parent, string text = "", bool active = true)
  {
    var mesh = Add<TextMesh>(name, parent, active);
    mesh.text = text;
    return mesh;
  }

  /// <summary>
  /// Every button gets a renderer whose material carries the button's name. On touch down, the
  /// button sends the action name to the target, so the target must have a method of that name.
  /// </summary>
  static T Button<T>(string name, GameObject parent, GameObject target, string action) where T : ButtonWithSound
  {
    var button = Add<T>(name, parent);
    button.target = target;
    button.action = action;
    Look(button.gameObject, name);
    return button;
  }

  /// <summary>
  /// Returns the object rather than the script, for fields that hold plain objects.
  /// </summary>
  static GameObject Button(string name, GameObject parent, GameObject target, string action)
  {
    return Button<ButtonWithSound>(name, parent, target, action).gameObject;
  }

  /// <summary>
  /// Music plays from the AudioControl object itself, while the button sound plays from a child;
  /// AudioControl reads both fields.
  /// </summary>
  static void Audio()
  {
    var audio = Add<AudioControl>("AudioControl");
    audio.music = audio.gameObject.AddComponent<AudioSource>();
    audio.music.clip = "music";
    audio.sound = Add<AudioSource>("ButtonSound", audio.gameObject);
  }

  static Camera Cam()
  {
    var cam = Add<Camera>("MainCam");
    cam.gameObject.AddComponent<MainCam>();
    return cam;
  }

  /// <summary>
  /// Track scenes pass true and the menu passes false. The hint and the three dots start hidden,
  /// and the spinner turns its own transform at speed 180.
  /// </summary>
  static void Overlay(bool enabledAtStart)
  {
    var overlay = Add<LoadingOverlay>("LoadingOverlay");
    overlay.enabledAtStart = enabledAtStart;
    overlay.loadingRenderer = Look(overlay.gameObject, "overlay");
    overlay.loadingCollider = overlay.gameObject.AddComponent<Collider>();
    overlay.hint = Text("Hint", overlay.gameObject, "Tip: tilt the phone to steer", false).gameObject;
    overlay.dots = Enumerable.Range(1, 3).Select(i => Obj("Dot" + i, overlay.gameObject, false)).ToArray();
    var spinner = Add<LoadingSpinner>("Spinner", overlay.gameObject);
    spinner.spinners = new[] { spinner.transform };
    spinner.speeds = new[] { 180f };
  }

  /// <summary>
  /// The loader scene holds only the loader and its bar, which draws on a child object.
  /// </summary>
  static void BuildLoader()
  {
    var loader = Add<Loader>("Loader");
    loader.bar = loader.gameObject.AddComponent<LoadingBar>();
    loader.bar.tf = Obj("Bar", loader.gameObject).transform;
    Look(loader.bar.tf.gameObject, "bar");
  }

  /// <summary>
  /// Five child objects, named after the bar with 1 to 5 appended, serve as the bar's segments.
  /// </summary>
  static StatBars Bars(string name, GameObject parent)
  {
    var bars = Add<StatBars>(name, parent);
    bars.bars = Enumerable.Range(1, 5).Select(i => Obj(name + i, bars.gameObject)).ToArray();
    return bars;
  }

  /// <summary>
  /// The slider moves along x from -1 to 1. Its bar is made a sibling under the parent, not a child
  /// of the slider.
  /// </summary>
  static VolumeSlider Volume(string name, GameObject parent, bool isMusic, Camera cam)
  {
    var slider = Add<VolumeSlider>(name, parent);
    slider.isMusic = isMusic;
    slider.startX = -1;
    slider.endX = 1;
    slider.mainCam = cam;
    slider.bar = Obj(name + "Bar", parent).transform;
    Look(slider.bar.gameObject, name + "Bar");
    return slider;
  }

  /// <summary>
  /// Only the main pane and the always-on helpers start active; each page and popup is built as an
  /// inactive root object.
  /// </summary>
  static void BuildMain()
  {
    var menu = Add<MenuController>("MenuController");
    var cam = Cam();
    Audio();
    Overlay(false);
    // Most menu buttons send their action here, so MenuController must define each of those
    // methods.
    var m = menu.gameObject;

    menu.mainPane = Add<Pane>("MainPane");
    var main = menu.mainPane.gameObject;
    main.AddComponent<ScaleToRatio>();
    var resize = main.AddComponent<ResizeMenu>();
    Button("Play", main, m, "PlayAction");
    // ResizeMenu receives the two side columns: Options and Credits on the left, Ranking and
    // Achievements on the right.
    resize.leftButtonsList = new[] { Button("Options", main, m, "OptionsAction"), Button("Credits", main, m, "CreditsAction") };
    resize.rightButtonsList = new[] { Button("Ranking", main, m, "RankingAction"), Button("Achievements", main, m, "AchievsAction") };
    menu.unlockButton = Button("ButtonUnlock", main, m, "UnlockAction");
    // DisableNoAdsButton.CheckState hides this button once premium is bought.
    menu.unlockButton.AddComponent<DisableNoAdsButton>();
    Text("TrainingRaces", main).gameObject.AddComponent<TrainingRaceCountDisplay>();

    var options = Add<OptionsPageSwitcher>("OptionsPage", null, false);
    menu.optionsPage = options.gameObject;
    options.buttonActiveMat = new Material("tab active");
    options.buttonInactiveMat = new Material("tab inactive");
    // The tab buttons target the options page itself, so the OptionsPageSwitcher handles the
    // switch and swaps these renderers between its active and inactive materials.
    options.soundUnderlay = Button("SoundTab", menu.optionsPage, menu.optionsPage, "SwitchToSoundPage").GetComponent<Renderer>();
    options.controlsUnderlay = Button("ControlsTab", menu.optionsPage, menu.optionsPage, "SwitchToControlsPage").GetComponent<Renderer>();
    options.soundPage = Obj("SoundPage", menu.optionsPage);
    Volume("MusicSlider", options.soundPage, true, cam);
    Volume("SoundSlider", options.soundPage, false, cam);
    var controls = Add<OptionsControlsSwitcher>("ControlsPage", menu.optionsPage);
    options.controlsPage = controls.gameObject;
    controls.activeTilt = new Material("tilt active");
    controls.inactiveTilt = new Material("tilt inactive");
    controls.activeSwipe = new Material("swipe active");
    controls.inactiveSwipe = new Material("swipe inactive");
    controls.tiltRenderer = Button("OptionsTilt", controls.gameObject, controls.gameObject, "TiltChosenAction").GetComponent<Renderer>();
    controls.swipeRenderer = Button("OptionsSwipe", controls.gameObject, controls.gameObject, "SwipeChosenAction").GetComponent<Renderer>();
    // The close button sends the same action as the main Options button.
    Button("OptionsClose", menu.optionsPage, m, "OptionsAction");

    menu.creditsPage = Add<Credits>("CreditsPage", null, false).gameObject;
    Text("CreditsText", menu.creditsPage, "Made by the racing team");
    Button("CreditsClose", menu.creditsPage, m, "CreditsAction");

    var store = Add<StorePage>("StorePage", null, false);
    menu.storePage = store.gameObject;
    Button("StoreBack", menu.storePage, menu.storePage, "BackAction");
    // RestoreButton is a ButtonWithSound subtype, so the generic builder can fill in its target
    // and action.
    Button<RestoreButton>("StoreRestore", menu.storePage, menu.storePage, "RestoreAction");
    // The unlock slider runs along x from -1 to 1 and starts at -1, the left end.
    var unlocker = Add<StoreUnlocker>("UnlockSlider", menu.storePage);
    unlocker.mainCam = cam;
    unlocker.startX = -1;
    unlocker.endX = 1;
    unlocker.transform.localPosition = new Vector3(-1, 0, 0);
    unlocker.control = store;

    // The exit overlay has no script of its own; both of its buttons report to the menu.
    menu.exitOverlay = Obj("ExitOverlay", null, false);
    Button("ConfirmExit", menu.exitOverlay, m, "ConfirmExitAction");
    Button("CancelExit", menu.exitOverlay, m, "CancelExitAction");

    // Each popup's buttons target the popup itself, so the popup's script gets the Continue and
    // Cancel actions.
    menu.gcDeniedPopup = Add<PopupGPS>("SignInPopup", null, false).gameObject;
    Button("SignInContinue", menu.gcDeniedPopup, menu.gcDeniedPopup, "ContinueAction");
    Button("SignInCancel", menu.gcDeniedPopup, menu.gcDeniedPopup, "CancelAction");

    menu.noNetPopup = Add<PopupNoNet>("NoNetPopup", null, false).gameObject;
    Button("NoNetContinue", menu.noNetPopup, menu.noNetPopup, "ContinueAction");
    Button("NoNetCancel", menu.noNetPopup, menu.noNetPopup, "CancelAction");

    menu.controlsPopup = Add<PopupControls>("ControlsPopup", null, false);
    var popup = menu.controlsPopup.gameObject;
    Button("ControlsSwipe", popup, popup, "SwipeAction");
    Button("ControlsTilt", popup, popup, "TiltAction");
    Button("ControlsCancel", popup, popup, "CancelAction");

    BuildCarSelect(menu);
    BuildTrackSelect(menu);
  }

  static void BuildCarSelect(MenuController menu)
  {
    var pane = Add<CarSelectPane>("CarSelect", null, false);
    menu.carSelectPane = pane;
    var p = pane.gameObject;
    var stand = Add<CarSelectRotator>("CarStand", p).gameObject;
    // Rows follow CarModel order and give speed, acceleration and handling. R18 is index 2, so its
    // stats are 1, 1 and 0.8.
    var stats = new[] { new[] { .6f, .8f, .6f }, new[] { .8f, .6f, .6f }, new[] { 1f, 1f, .8f }, new[] { .6f, .6f, .8f }, new[] { .4f, .4f, .6f }, new[] { .8f, .8f, 1f } };
    pane.carDetails = Enum.GetValues(typeof(CarModel)).Cast<CarModel>().Select(model =>
    {
      var details = Add<CarDetails>(model.ToString(), stand);
      details.gameObject.AddComponent<Car>().type = model;
      details.carName = model.ToString().ToUpper();
      // The model starts inactive, and its paint material is stored in the details.
      details.model = Obj(model + "Model", details.gameObject, false);
      details.mat = Look(details.model, model + " paint").material;
      // Skin names follow the pattern "<model> skin <n>", the same material name
      // CarResourceManager builds when spawning a car.
      details.skins = Enumerable.Range(0, 4).Select(i => new Texture2D { name = model + " skin " + i }).ToArray();
      var s = stats[(int)model];
      details.speedStat = s[0];
      details.accelStat = s[1];
      details.handlingStat = s[2];
      return details;
    }).ToArray();
    pane.carNameDisplay = Text("CarName", p);
    pane.carStatsDisplay = Add<CarStatsDisplay>("Stats", p);
    pane.carStatsDisplay.speedBar = Bars("Speed", pane.carStatsDisplay.gameObject);
    pane.carStatsDisplay.accelBar = Bars("Accel", pane.carStatsDisplay.gameObject);
    pane.carStatsDisplay.handlingBar = Bars("Handling", pane.carStatsDisplay.gameObject);
    pane.skinButtonSelectedMat = new Material("skin selected");
    pane.skinButtonUnselectedMat = new Material("skin unselected");
    // The four skin buttons each know the pane and their index; the pane keeps their renderers to
    // mark the chosen skin.
    pane.skinButtonRenderers = Enumerable.Range(0, 4).Select(i =>
    {
      var skin = Add<CarSkinButton>("Skin" + i, p);
      skin.control = pane;
      skin.skinNum = i;
      return Look(skin.gameObject, "skin button");
    }).ToArray();
    Button("NextSkin", p, p, "SetNextSkinAction");
    Button("CarLeft", p, p, "CarLeftAction");
    Button("CarRight", p, p, "CarRightAction");
    pane.selectButton = Button("CarSelectButton", p, p, "SelectAction");
    pane.unlockButton = Button("CarUnlock", p, p, "UnlockAction");
    Button("CarBack", p, p, "BackAction");
  }

  static void BuildTrackSelect(MenuController menu)
  {
    var pane = Add<TrackSelectPane>("TrackSelect", null, false);
    menu.trackSelectPane = pane;
    var p = pane.gameObject;
    pane.trackNameDisplay = Text("TrackName", p);
    pane.buttonSelectedMat = new Material("track selected");
    pane.buttonUnselectedMat = new Material("track unselected");
    pane.buttonRenderers = Enumerable.Range(0, 4).Select(i =>
    {
      var button = Add<TrackSelectButton>("Track" + i, p);
      button.control = pane;
      button.trackNum = i;
      return Look(button.gameObject, "track button");
    }).ToArray();
    pane.trackOverview = Look(Obj("TrackOverview", p), "overview");
    // Overview materials are kept in track-button order: index 0 is monza, 3 is ravine.
    pane.trackOverviewMats = new[] { "monza", "canyon", "aznom", "ravine" }.Select(n => new Material(n + " overview")).ToArray();
    pane.raceButton = Button("Race", p, p, "RaceAction");
    // Unlike the other track buttons, this one targets the menu object, so MenuController handles
    // the unlock.
    pane.unlockButton = Button("TrackUnlock", p, menu.gameObject, "UnlockAction");
    Button("TrackLeft", p, p, "TrackLeftAction");
    Button("TrackRight", p, p, "TrackRightAction");
    Button("TrackBack", p, p, "BackAction");
  }

  /// <summary>A track template: buoys around the loop, buoy 0 on the start line, each facing the
  /// next, and four grid spots behind the line.</summary>
  static GameObject Track(string name, Vector3[] loop)
  {
    // Marking the track as a template keeps it out of Host.Show. Each track runs two laps.
    var track = Add<TrackController>(name);
    track.gameObject.isPrefab = true;
    track.laps = 2;
    // Buoy i faces buoy i+1, and the last one wraps round to face buoy 0. With four points, Buoy3
    // faces Buoy0.
    track.buoys = loop.Select((point, i) => Spot("Buoy" + i, track.gameObject, point, loop[(i + 1) % loop.Length])).ToArray();
    var ahead = loop[1] - loop[0];
    // Dividing by the length gives a unit direction from buoy 0 toward buoy 1.
    ahead = ahead * (1 / ahead.magnitude);
    // This turns ahead a quarter turn to the right seen from above: for ahead (0,0,1), right is
    // (1,0,0).
    var right = new Vector3(ahead.z, 0, -ahead.x);
    track.gridSpots = Enumerable.Range(0, 4).Select(i =>
    {
      // Integer division pairs the spots into rows 10 and 22 units behind the line, even spots 5
      // to the left and odd spots 5 to the right. On Monza, Grid0 sits at (-5,0,-10) and Grid3 at
      // (5,0,-22).
      var spot = loop[0] - ahead * (10 + 12 * (i / 2)) + right * (i % 2 == 0 ? -5 : 5);
      // Facing one step ahead points each grid spot along the track.
      return Spot("Grid" + i, track.gameObject, spot, spot + ahead);
    }).ToArray();
    return track.gameObject;
  }

  static Transform Spot(string name, GameObject parent, Vector3 at, Vector3 facing)
  {
    var spot = Obj(name, parent).transform;
    spot.position = at;
    // Atan2 of the x and z offsets gives the heading in degrees, 0 along +z and 90 along +x. Buoy1
    // on Monza, at (0,200) facing (150,200), gets 90.
    spot.eulerAngles = new Vector3(0, (float)(Math.Atan2(facing.x - at.x, facing.z - at.z) * 180 / Math.PI), 0);
    return spot;
  }

  /// <summary>
  /// The race scene starts with the overlay on. Its buttons send their actions to the
  /// GameController object.
  /// </summary>
  static void BuildTrack(Vector3[] loop)
  {
    var game = Add<GameController>("GameController");
    var g = game.gameObject;
    Audio();
    Overlay(true);
    game.loadScreen = Obj("LoadScreen");
    game.timer = Add<Timer>("Timer");
    game.camControl = Add<CarCamerasController>("CameraRig");
    game.camControl.gameObject.AddComponent<Camera>();
    game.auxCam = Add<CarCameras>("AuxCam").gameObject;
    game.auxCam.AddComponent<Camera>();
    game.settings = Add<SettingsMenu>("Settings", null, false);
    game.normalTrackPrefab = Track("Track", loop);
    // The start point stays first and the rest are reversed: p0,p1,p2,p3 becomes p0,p3,p2,p1. On
    // Monza the grid then faces +x toward (150,0).
    game.reverseTrackPrefab = Track("TrackReversed", new[] { loop[0] }.Concat(loop.Skip(1).Reverse()).ToArray());
    // The tutorial track uses the same loop as the normal track.
    game.tutorialPrefab = Track("TrackTutorial", loop);

    var ui = Add<UIControl>("UI");
    game.ui = ui;
    var u = ui.gameObject;
    ui.speedDisplay = Add<SpeedDisplay>("Speed", u);
    ui.speedDisplay.text = ui.speedDisplay.gameObject.AddComponent<TextMesh>();
    ui.countdown = Text("Countdown", u);
    var results = Add<RaceFinishedOverlay>("Results", u);
    // Rows Place1 to Place4 are indexed from 0 by RaceFinishedOverlay.SetFinished.
    results.rows = Enumerable.Range(1, 4).Select(i => Text("Place" + i, results.gameObject)).ToArray();
    ui.raceFinishedOverlay = results;
    ui.wrongWayDisplay = Add<WrongWayDisplay>("WrongWay", u);
    // The wrong-way sign starts hidden, under the display that toggles it.
    ui.wrongWayDisplay.sign = Text("WrongWaySign", ui.wrongWayDisplay.gameObject, "WRONG WAY", false).gameObject;

    var buttons = Add<MobileControllerButtons>("Controls", u);
    ui.controls = buttons.gameObject;
    buttons.throttleButton = Add<BoolButton>("Throttle", ui.controls);
    buttons.brakeButton = Add<BoolButton>("Brake", ui.controls);
    buttons.handbrakeButton = Add<BoolButton>("Handbrake", ui.controls);
    buttons.handbrakeButton.transform.localPosition = new Vector3(-1.5f, -0.8f, 0);
    buttons.gearUpButton = Add<BoolButton>("GearUp", ui.controls);
    buttons.gearDownButton = Add<BoolButton>("GearDown", ui.controls);
    buttons.steeringSlider = Add<SteeringSlider>("SteeringSlider", ui.controls);
    buttons.tiltHandbrakeSpot = Obj("TiltHandbrakeSpot", ui.controls).transform;
    // The tilt handbrake spot mirrors the handbrake button across x, at the same height.
    buttons.tiltHandbrakeSpot.localPosition = new Vector3(1.5f, -0.8f, 0);

    Button("AuxCamButton", u, g, "ToggleAuxCam");
    Button("SettingsButton", u, g, "ToggleSettings");
    Button("ResetButton", u, g, "ResetPlayerCar");
    Button("StopRecordingButton", u, g, "StopRecording");
    Button("RestartButton", u, g, "RestartGame");
    Button("QuitButton", u, g, "QuitToMain");
  }
}
