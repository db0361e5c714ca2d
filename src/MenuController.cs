using UnityEngine;
using Prime31;

/// <summary>
/// Singleton menu root; the static instance is what popups and panes call back into.
/// </summary>
public class MenuController : MonoBehaviour, IEscapeBackable {
	public static MenuController instance;

	// references to the pages
	public GameObject optionsPage;
	public GameObject creditsPage;
	public GameObject storePage;
	
	// unlock button object, which we hide once payment is made
	public GameObject unlockButton;
	
	public GameObject exitOverlay;
	
	// reference to our three primary panes
	public Pane mainPane;
	public CarSelectPane carSelectPane;
	public TrackSelectPane trackSelectPane;
	
	// currently active pane
	private Pane currentPane;
	
	// gamecenter popups
	public GameObject gcDeniedPopup;
	public GameObject noNetPopup;
	
	// controls select
	public PopupControls controlsPopup;

	/// <summary>
	/// Global.Init runs before carSelectPane.Init and before any pane is toggled, so pane setup can
	/// rely on global state.
	/// </summary>
	void Awake(){
		instance = this;
		
		// ensure the global manager inits
		// all instance-specific stuff should be baked into class inits, which run when Awake is called for each
		Global.Init();
		
		carSelectPane.Init();
		gcDeniedPopup.GetComponent<PopupGPS>().Init();
		
		Application.targetFrameRate = 60;
		
		// sets initial pane
		currentPane = mainPane;

		EscapeButtonHandler.Register(this);
		ListenForEvents();
		
		// Only the main pane is switched on here; other panes keep whatever active state the scene
		// gave them.
		if(!currentPane.IsActive()) mainPane.Toggle(true);
	}
	
	void Start() {
		// these should all only need to happen once
		Global.LateInit();
		AnalyticsManager.EnteredMenu();
		
		// here and nowhere else should we start music
		AudioControl.instance.StartMusic();
	}
	
	void OnDestroy(){
		EscapeButtonHandler.Deregister(this);
		
		UnlistenFromEvents();
	}
	
	/// <summary>
	/// Assumes currentPane is never null; Awake sets it to mainPane before any switch can happen.
	/// </summary>
	void SwitchToPane(Pane nextPane){
		currentPane.Toggle(false);
		nextPane.Toggle(true);
		currentPane = nextPane;
	}
	
	public void ControlsChosen() {
		// While training races remain, car and track selection are skipped and a fixed car and
		// track are used.
		if(PlayerData.trainingRaces > 0){
			// always starts with tutorial race for new players
			Global.raceData = new RaceData(
				new CarInfo(CarModel.Tsunami, 1),
				0
			);
			
			// the main menu can only get to here for training races
			Global.raceData.trackInfo = new TrackInfo(TrackInfo.Track.Monza, false, true);			
			
			StartLoadingGame();
		}else {
			SwitchToCarSelect();
		}
	}
	
	public void ControlsCancelled() {
		controlsPopup.Toggle(false);
		AnalyticsManager.ReportEvent("Main");
	}
	
	public void SwitchToCarSelect() {
		// make sure the popup's closed in case we got here via it
		if(controlsPopup.IsActive())
			controlsPopup.Toggle(false);
		
		SwitchToPane(carSelectPane);
		AnalyticsManager.ReportEvent("Car Select");
	}
	
	public void BackFromCarSelect() {
		SwitchToPane(mainPane);
		AnalyticsManager.ReportEvent("Main");
	}
	
	public void ContinueFromCarSelect() {
		SwitchToPane(trackSelectPane);
		AnalyticsManager.ReportEvent("Track Select");
	}
	
	public void BackFromTrackSelect() {
		SwitchToPane(carSelectPane);
		AnalyticsManager.ReportEvent("Car Select");
	}
	
	/// <summary>
	/// With no connection, the no-net popup is shown once; after the player ignores it, loading
	/// goes ahead without asking again.
	/// </summary>
	public void ContinueFromTrackSelect() {
		// check for a network connection before doing anything crazy
		if(!Device.IsConnected()){
			if(PopupNoNet.hasBeenIgnored) {
				StartLoadingGame();
			}else{
				noNetPopup.SetActive(true);
			}
		} else {
			StartLoadingGame();
		}
	}

	private void StartLoadingGame(){
		AnalyticsManager.WillEnterGame();
		AudioControl.instance.StopMusic();
		// The level loads only after the loading overlay has faded in, so the switch happens
		// behind a full overlay.
		LoadingOverlay.FadeIn(LoadGame);
	}
	
	private void LoadGame(){
		// Low background priority spreads the async load over frames so the overlay keeps
		// animating.
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		Application.LoadLevelAsync(Global.raceData.trackInfo.GetTrackLevelName());
	}
	
	public void ShowStore(){
		storePage.SetActive(true);
		AnalyticsManager.ReportEvent("Store");
	}
	
	/// <summary>
	/// Reports whichever pane is still active under the store; nothing is reported if none is
	/// active.
	/// </summary>
	public void StoreHidden() {
		if(mainPane.IsActive()) AnalyticsManager.ReportEvent("Main");
		else if(carSelectPane.IsActive()) AnalyticsManager.ReportEvent("Car Select");
		else if(trackSelectPane.IsActive()) AnalyticsManager.ReportEvent("Track Select");
	}
	
	private void RefreshLockButton(){
		unlockButton.SetActive(!PlayerData.premiumVersion);
	}
	
	// button callbacks //
	private void PlayAction(){
		// The controls popup is offered in the macOS editor or when the device has tilt sensors;
		// otherwise swipe is the only choice, so it goes straight to car select.
		if (Application.platform == RuntimePlatform.OSXEditor || SystemInfo.supportsGyroscope || SystemInfo.supportsAccelerometer)
		{
			controlsPopup.Toggle(true);
			AnalyticsManager.ReportEvent("Controls Select");
		} else
		{
			SwitchToCarSelect();
		}
	}
	
	/// <summary>
	/// Options are saved only when the page closes, not on each change.
	/// </summary>
	private void OptionsAction(){
		optionsPage.SetActive(!optionsPage.activeSelf);
		if(!optionsPage.activeSelf){
			Options.Save();
			AnalyticsManager.ReportEvent("Main");
		}else AnalyticsManager.ReportEvent("Options");
	}
	
	private void CreditsAction(){
		creditsPage.SetActive(!creditsPage.activeSelf);
		if(creditsPage.activeSelf) AnalyticsManager.ReportEvent("Credits");
		else AnalyticsManager.ReportEvent("Main");
	}
	
	private void RankingAction(){
		if(GameServices.IsPlayerAuthenticated()){
			GameServices.ShowLeaderboards();
		}else{
			GameServicesNotAuthd();
		}
	}
	
	private void AchievsAction(){
		if(GameServices.IsPlayerAuthenticated()){
			GameServices.ShowAchievements();
		}else{
			GameServicesNotAuthd();
		}
	}
	
	private void GameServicesNotAuthd(){
		GameServices.AuthenticatePlayer();
	}
	
	private void UnlockAction(){
		ShowStore();
	}
	
	// others //
	private void ListenForEvents(){
		PlayerData.PremiumUnlockedEvent += RefreshLockButton;
	}
	
	private void UnlistenFromEvents(){
		PlayerData.PremiumUnlockedEvent -= RefreshLockButton;
	}
	
	// exit overlay stuff //
	private void ConfirmExitAction(){
		Application.Quit();
	}
	
	private void CancelExitAction(){
		exitOverlay.SetActive(false);
	}
	
	/// <summary>
	/// Credits are checked before options, and the exit overlay toggles only when neither page is
	/// open.
	/// </summary>
	public void EscapeButtonAction(){
		// need to handle popups seperately here
		// so use their gameObject.activeSelf state
		if(creditsPage.activeSelf) CreditsAction();
		else if(optionsPage.activeSelf) OptionsAction();
		else exitOverlay.SetActive(!exitOverlay.activeSelf);
	}
}
