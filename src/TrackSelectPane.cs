/*
 * Picker for four track indices: 0 and 1 are forward tracks, 2 and 3 their reversed versions.
 * Every selection goes through SelectTrack, which highlights the button, updates the name and
 * overview image, and shows either the race button or the unlock button based on
 * PlayerData.IsTrackUnlocked. RaceAction turns the index into a TrackInfo on Global.raceData and
 * hands control to MenuController.
 */
using UnityEngine;

public class TrackSelectPane : Pane, IEscapeBackable {
	private string [] trackNames = new string[] {"MONZA", "CANYON", "AZNOM", "RAVINE"};
	
	public TextMesh trackNameDisplay;
	
	public Renderer[] buttonRenderers;
	public Renderer currentButtonRenderer;
	public Material buttonSelectedMat;
	public Material buttonUnselectedMat;
	
	private int selectedTrackNum;
	private bool isReverse;
	
	// there should be a track info for each track
	// track order: [track][isReverse]
	public Renderer trackOverview;
	public Material [] trackOverviewMats;
	
	// race button
	public GameObject raceButton;
	// unlock button
	public GameObject unlockButton;
	
	private bool isLoading = false;
	
	void Awake(){
		// Selecting track 0 on wake sets the highlight, the index and the race and unlock buttons
		// to a consistent state before any input.
		SelectTrack(0);
		
		PlayerData.PremiumUnlockedEvent += RefreshLockStatus;
	}
	
	void OnDestroy(){
		PlayerData.PremiumUnlockedEvent -= RefreshLockStatus;
	}
	
	void OnEnable() {
		EscapeButtonHandler.Register(this);
	}
	
	void OnDisable() {
		EscapeButtonHandler.Deregister(this);
	}
	
	private void SelectTrack(int trackNum){
		// The null check covers the first call, when no button is highlighted yet.
		if(currentButtonRenderer != null) currentButtonRenderer.material = buttonUnselectedMat;
		
		currentButtonRenderer = buttonRenderers[trackNum];
		currentButtonRenderer.material = buttonSelectedMat;
		
		// The index order must match trackNames, buttonRenderers and trackOverviewMats.
		isReverse = trackNum >= 2;
		selectedTrackNum = trackNum;
		trackNameDisplay.text = trackNames[selectedTrackNum];
		trackOverview.material = trackOverviewMats[trackNum];

		RefreshLockStatus();
	}
	
	public void TrackSelectAction(int trackNum){
		SelectTrack(trackNum);
	}
	
	private void RaceAction(){
		// The base track comes from index % 2 and direction from isReverse; e.g. index 3 gives
		// (Track)1 with isReverse true.
		Global.raceData.trackInfo = new TrackInfo((TrackInfo.Track)(selectedTrackNum % 2), isReverse, true);
		
		// While training races remain, the race is forced to one lap and the opponents are evened
		// out.
		if(PlayerData.trainingRaces > 0) {
			Global.raceData.trackInfo.lapOverride = 1;
			Global.raceData.EqualizeOpponents();
		}
		
		// Once a race has been requested, escape no longer navigates back.
		isLoading = true;
		MenuController.instance.ContinueFromTrackSelect();
	}
	
	private void BackAction(){
		MenuController.instance.BackFromTrackSelect();
	}
	
	private void RefreshLockStatus(){
		if(PlayerData.IsTrackUnlocked(selectedTrackNum)){
			raceButton.SetActive(true);
			unlockButton.SetActive(false);
		}else{
			unlockButton.SetActive(true);
			raceButton.SetActive(false);
		}		
	}
	
	private void TrackLeftAction(){
		// The index wraps around 0..3.
		int trackNum = selectedTrackNum - 1;
		// Wraps around, e.g. stepping left from 0 goes to 3.
		if(trackNum < 0) trackNum = 3;
		SelectTrack(trackNum);
	}
	
	private void TrackRightAction(){
		int trackNum = selectedTrackNum + 1;
		if(trackNum > 3) trackNum = 0;
		SelectTrack(trackNum);
	}

	public void EscapeButtonAction() {
		if(!isLoading) BackAction();
	}
}
