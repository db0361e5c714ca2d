/*
 * Drives one race scene, with car index 0 as the player. Awake sets the static instance, time and
 * physics rates and the UI, and builds race data from the loaded scene when none was passed in.
 * Start spawns the track and cars from Global.raceData, attaches a Recorder to the player's car
 * and replay players to the opponents, and schedules StartRace behind the countdown. RaceFinished
 * takes each finishing car's index, shows its result, settles win or loss on the first finisher
 * and, for the player, stops input and saves stats. The public handlers act on the player's car,
 * the auxiliary camera and scene reloads.
 */
using UnityEngine;
using MIVEFEN.Rater.Implementation;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points to the most recently awakened controller.
    /// </summary>
    public static GameController instance;

    public GameObject loadScreen;

    private CarResourceManager carResources;
    public TrackController track;
    public Timer timer;
    public Car[] cars;
    public Recorder rec;
    public RecordingPlayer[] recPlayers;

    public CarCamerasController camControl;
    public GameObject auxCam;
    public SettingsMenu settings;
    public UIControl ui;

    /// <summary>
    /// Counts finishers so far; before it is incremented it is also the zero-based place shown for
    /// the car that just finished.
    /// </summary>
    private int racersFinishedNum;
    private bool playerFinished;

    public Object normalTrackPrefab, reverseTrackPrefab, tutorialPrefab;

    void Awake()
    {
        instance = this;
        Global.Init();

        Application.targetFrameRate = 30;

        // Lets the scene run when opened directly, using the loaded level's name as the track.
        if (Global.raceData == null)
            CreateDebugRace();

        ui.Init(this);

        carResources = CarResourceManager.Create(transform);
        RecordingPlayer.Reset();
        
        // Game time runs 30% faster than real time; fixedDeltaTime is measured in game time, so
        // physics steps 65 times per game second, which is 84.5 times per real second.
        Time.timeScale = 1.3f;
        Time.fixedDeltaTime = 1 / 65.0f;

        // The screen may dim after 300 seconds without touch input.
        Screen.sleepTimeout = 300;

        // A training race runs a single lap; set before Start reads it in LoadRace.
        if (PlayerData.trainingRaces > 0)
            Global.raceData.trackInfo.lapOverride = 1;
    }

    void CreateDebugRace()
    {
        Global.raceData = new RaceData(
            new TrackInfo(
                Application.loadedLevelName,
                true,
                true
                )
        );
    }

    void Start()
    {
        // Must run before LoadRace reads the race data.
        Global.LateInit();

        LoadRace(Global.raceData);
        // Needs the cars array that LoadRace has just filled.
        track.SetupCars(cars);

        camControl.SetCamera(0, cars[0].transform, true);

        auxCam.GetComponent<CarCameras>().target = cars[0].transform;
        auxCam.SetActive(false);

        // The display's achievedMaxSpeed is what ReportStats later saves as the player's top
        // speed.
        ui.speedDisplay.Init(cars[0].GetComponent<Drivetrain>());

        SetupRecording();

        // StartRace is the step that enables the player's CarController, so the car takes no input
        // until it runs.
        this.Invoke(StartRace, 4f);
        ui.PlayCountdown();

        LoadingOverlay.FadeOut();

        AnalyticsManager.EnteredGame();

        loadScreen.SetActive(false);
    }

    void SetupRecording()
    {
        // Recorder.Awake leaves the component disabled by default, so sampling begins only through
        // StartRecording.
        rec = cars[0].gameObject.AddComponent<Recorder>();
        if (Global.startRecordingOnLoad) rec.StartRecording();

        // Opponent replays are indexed by car index minus one; with a single car the array is
        // empty.
        recPlayers = new RecordingPlayer[cars.Length - 1];
        for (int i = 1; i < cars.Length; i++)
        {
            recPlayers[i - 1] = cars[i].gameObject.GetOrAddComponent<RecordingPlayer>();
            recPlayers[i - 1].PlayFromBuiltin();
        }
    }

    void LoadRace(RaceData raceData)
    {
        if (track)
            Destroy(track.gameObject);

        // Training takes priority over direction: with trainingRaces 2 and reversed true, the
        // tutorial prefab is spawned.
        track = CreationHelper.SpawnLocal<TrackController>(
            PlayerData.trainingRaces > 0 ? tutorialPrefab : (raceData.trackInfo.reversed ? reverseTrackPrefab : normalTrackPrefab),
            null);

        track.Init(this, raceData.trackInfo.lapOverride);

        LoadCars(raceData.carInfos);
    }

    void LoadCars(CarInfo[] carInfos)
    {
        // A training race without a connected device spawns only the player's car.
        bool tutorialOneCar = !Device.IsConnected() && PlayerData.trainingRaces > 0;

        cars = new Car[tutorialOneCar ? 1 : carInfos.Length];

        // Index 0 is spawned as the player, so carInfos must hold at least one entry.
        cars[0] = carResources.SpawnCar(0, carInfos[0], true);

        if (!tutorialOneCar)
        for (int i = 1; i < carInfos.Length; i++)
        {
            cars[i] = carResources.SpawnCar(i, carInfos[i], false);
        }
    }

    void StartRace()
    {
        cars[0].GetComponent<CarController>().enabled = true;

        timer.Run();
        ui.SetForRaceStarted();
    }

    #region Race End
    public void RaceFinished(int playerID)
    {
        ui.raceFinishedOverlay.SetFinished(racersFinishedNum, cars[playerID].playerName, playerID == 0,
            track.GetTotalTimeStringForPlayer(playerID),
            track.GetBestLapTimeStringForPlayer(playerID));

        racersFinishedNum++;

        // Only the first finisher decides win or loss, and training races report neither.
        if (racersFinishedNum == 1)
        {
            if(PlayerData.trainingRaces <= 0)
            {
                if(playerID == 0)
                {
                    SessionInfo.GameWon();
                }
                else
                {
                    SessionInfo.GameLost();
                }
            }
        }

        if (playerID == 0)
            PlayerFinishedRace();
        else
            recPlayers[playerID - 1].StopAfterDelay();

        // Two finishers, the player among them and this one an opponent, means the player finished
        // first; the track then judges whether the margin was narrow.
        if (racersFinishedNum == 2 && playerFinished && playerID != 0 && track.HasPlayerBarelyWon())
            GameServices.ReportAchiev(GameServices.AchievID.BarelyWon);
    }

    public void PlayerFinishedRace()
    {
        cars[0].GetComponent<CarController>().Toggle(false);
        ReportStats();
        ui.raceFinishedOverlay.Toggle(true);

        playerFinished = true;

        // Equal lap times earn the achievement only in races with more than one lap.
        if (track.HasPlayerDoneEqualLaps() && track.lapCount > 1)
            GameServices.ReportAchiev(GameServices.AchievID.EqualLaps);

        // Training races use up one training credit instead of reporting times.
        if (PlayerData.trainingRaces > 0)
        {
            PlayerData.trainingRaces--;
        }
        else
        {
            GameServices.ReportTimes(Global.raceData.trackInfo,
                track.GetBestLapTimeForPlayer(0), track.GetTotalTimeForPlayer(0),
                track.lapCount > 1);
        }

        // Persists the training counter, which Awake and LoadRace read on the next race.
        PlayerData.Save();
    }

    public void ReportStats()
    {
        CarInfo carInfo = Global.raceData.carInfos[0];
        PlayerStats.AddCarCompletion(carInfo.model, carInfo.skin);

        TrackInfo trackInfo = Global.raceData.trackInfo;
        PlayerStats.AddTrackCompletion(
            trackInfo.track, trackInfo.reversed, track.GetBestLapTimeForPlayer(0));

        PlayerStats.SetNewMaxSpeed(ui.speedDisplay.achievedMaxSpeed);

        PlayerStats.Save();
    }

    public void PlayerGoesWrongWay()
    {
        ui.wrongWayDisplay.Play();
    }
    #endregion

    #region Button Actions

    public void ToggleAuxCam()
    {
        auxCam.SetActive(!auxCam.activeSelf);
    }

    public void ToggleSettings()
    {
        settings.InitWithCar(cars[0].gameObject);
        settings.ToggleAction();
    }

    public void ResetPlayerCar()
    {
        Transform buoy = track.GetNearestBuoy(cars[0].transform.position);
        cars[0].GetComponent<CarDynamics>().ResetCarPosition(buoy.position, buoy.eulerAngles);
    }

    public void StopRecording()
    {
        rec.StopRecording();
        rec.SaveSnapshotsToFile();
    }

    /// <summary>
    /// Overwrites the lap override to -1; the reloaded scene's Awake sets it back to 1 while
    /// training races remain.
    /// </summary>
    public void RestartGame()
    {
        Global.raceData.RandomizeOpponents();
        Global.raceData.trackInfo.lapOverride = -1;

        // The scene reloads only after the fade-in finishes and calls ShowAdOrContinue.
        LoadingOverlay.FadeIn(ShowAdOrContinue);
    }

    public void ShowAdOrContinue()
    {
        TBE.MoPubLib.AdManagerBase<TBE.MoPub.Implementation.AdManager200>.IncrementGameCounter();
        ReloadLevel();
    }

    public void ReloadLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void QuitToMain()
    {
        // Restores normal time from the 1.3 scale set in Awake before leaving the race.
        Time.timeScale = 1;
        AdController.TryShow();
    }
    #endregion
}
