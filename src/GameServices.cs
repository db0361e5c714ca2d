/*
 * Puts Play Game Services sign-in, leaderboards and achievements behind one static API. Init must
 * run first: it subscribes to the auth events, starts sign-in, shows the sign-in popup only on the
 * first launch (remembered in PlayerPrefs), and hooks the sign-in callback that fills PlayerData
 * and hides the popup. ReportTimes turns a TrackInfo into a leaderboard suffix and a lap-time
 * threshold for an achievement. Scores and achievements are submitted only while the player is
 * signed in.
 */
using UnityEngine;
using System.Collections.Generic;

using Prime31;

public static class GameServices {
	/// <summary>
	/// A stored value of 1 under this PlayerPrefs key means the sign-in popup has already been
	/// shown once.
	/// </summary>
	private const string prefsKey = "GameServicesAsked";
	
	public enum AchievID {
		AllTracks,
		AllColors,
		AllCarsAllColors,
		AllCars,
		MaxSpeed1,
		MaxSpeed2,
		BarelyWon,
		EqualLaps,
		Track1Lap,
		Track2Lap,
		Track3Lap,
		Track4Lap
	}
	
	/// <summary>
	/// Makes Init do its work once, so event handlers are not subscribed twice.
	/// </summary>
	private static bool initialized = false;
	
	/// <summary>
	/// ReportAchiev reads this map with the indexer, so each AchievID member it receives needs an
	/// entry here.
	/// </summary>
	static readonly Dictionary<AchievID, string> androidAchievIDMap = new Dictionary<AchievID, string>() {
		{ AchievID.AllTracks, "ACHIEVEMENT_ID_ALL_TRACKS" },
		{ AchievID.AllColors, "ACHIEVEMENT_ID_ALL_COLORS" },
		{ AchievID.AllCarsAllColors, "ACHIEVEMENT_ID_ALL_CARS_ALL_COLORS" },
		{ AchievID.AllCars, "ACHIEVEMENT_ID_ALL_CARS" },
		{ AchievID.MaxSpeed1, "ACHIEVEMENT_ID_MAX_SPEED_1" },
		{ AchievID.MaxSpeed2, "ACHIEVEMENT_ID_MAX_SPEED_2" },
		{ AchievID.BarelyWon, "ACHIEVEMENT_ID_BARELY_WON" },
		{ AchievID.EqualLaps, "ACHIEVEMENT_ID_EQUAL_LAPS" },
	
		{ AchievID.Track1Lap, "ACHIEVEMENT_ID_TRACK_1_LAP" },
		{ AchievID.Track2Lap, "ACHIEVEMENT_ID_TRACK_2_LAP" },
		{ AchievID.Track3Lap, "ACHIEVEMENT_ID_TRACK_3_LAP" },
		{ AchievID.Track4Lap, "ACHIEVEMENT_ID_TRACK_4_LAP" }
	};
	
	public static void Init(){
		if(!initialized){
			// listen for early warning
			GPGManager.authenticationSucceededEvent += AuthenticationSucceededEvent;
			GPGManager.authenticationFailedEvent += AuthenticationFailedEvent;
		
			// login
			AuthenticatePlayer();
			
			// show login screen if we haven't done so yet
			if(PlayerPrefs.GetInt(prefsKey, 0) == 0){
				PopupGPS.Show();
				PlayerPrefs.SetInt(prefsKey, 1);
			}
		
			ListenForEvents();
			initialized = true;
		}
	}
	
	private static void AuthenticationSucceededEvent(string succeed){
	}
	
	private static void AuthenticationFailedEvent(string error){
	}
	
	public static void AuthenticatePlayer(){
		PlayGameServices.authenticate();
	}
	
	public static bool IsPlayerAuthenticated(){
		return PlayGameServices.isSignedIn();
	}
	
	public static void LogOut() {
		PlayGameServices.signOut();
	}
	
	public static void ShowLeaderboards(){
		PlayGameServices.showLeaderboards();
	}
	
	
	public static void ShowAchievements(){
		PlayGameServices.showAchievements();
	}
	
	
	/// <summary>
	/// Forward Monza and forward Canyon get indices 0 and 1; their reversed versions get 2 and 3.
	/// bestLap is an achievement threshold in seconds. For example, a reversed Canyon lap of 70.5 s
	/// gives "ravine", and because 70.5 &lt;= 71 it reports Track4Lap. For any other track the name
	/// stays empty and the index stays -1.
	/// </summary>
	public static void ReportTimes(TrackInfo trackInfo, float lapTime, float totalTime, bool reportTotalTime = true) {
		string trackName = string.Empty;
		float bestLap = 0;
		int trackNum = -1;
		
		if(trackInfo.track == TrackInfo.Track.Monza){
			if(trackInfo.reversed) {
				trackName = "aznom";
				bestLap = 127;
				trackNum = 2;
			}else {
				trackName = "monza";
				bestLap = 124;
				trackNum = 0;
			}
		}else if(trackInfo.track == TrackInfo.Track.Canyon){
			if(trackInfo.reversed) {
				trackName = "ravine";
				bestLap = 71;
				trackNum = 3;
			}else {
				trackName = "canyon";
				bestLap = 70;
				trackNum = 1;
			}
		}
		
		// report lap achievement
		if(lapTime <= bestLap) {
			ReportLapAchiev(trackNum);
		}
		
		// The leaderboard key becomes "bestlap_" plus the track name, e.g. "bestlap_monza".
		ReportLapTime(trackName, lapTime);
		
		// report total time only when asked to
		if(reportTotalTime) {
			ReportTotalTime(trackName, totalTime);
		}
	}
	
	public static void ReportLapTime(string trackLeaderboardName, float time) {
		ReportTime("bestlap_" + trackLeaderboardName, time);
	}
	
	public static void ReportTotalTime(string trackLeaderboardName, float time) {
		ReportTime("totaltime_" + trackLeaderboardName, time);
	}
	
	// time is in secs
	// score to be submitted is in milisecs
	private static void ReportTime(string leaderboardID, float time){
		// Converts seconds to milliseconds; the int cast truncates, e.g. 71.2345 s gives 71234.
		long scoreVal = (int)(time * 1000);

		// If the player is not signed in, the time is dropped and not kept for later.
		if(IsPlayerAuthenticated()) ReportScore(leaderboardID, scoreVal);
	}
	
	
	public static void ReportAchiev(AchievID achievID){
		if(IsPlayerAuthenticated()){
			// Both calls use the platform ID string mapped from the enum.
			PlayGameServices.revealAchievement(androidAchievIDMap[achievID]);
			PlayGameServices.unlockAchievement(androidAchievIDMap[achievID], true);
		}
	}
	
	public static void ReportLapAchiev(int trackIndex){
		// Uses the same index scheme as ReportTimes. Any other value, including -1, reports
		// nothing.
		switch(trackIndex){
			case 0:
				ReportAchiev(AchievID.Track1Lap);
				break;
			case 1:
				ReportAchiev(AchievID.Track2Lap);
				break;
			case 2:
				ReportAchiev(AchievID.Track3Lap);
				break;
			case 3:
				ReportAchiev(AchievID.Track4Lap);
				break;
		}
	}
	
	private static void ScoreReported(string message) {
	}

	private static void ScoreReportFailed (string reason) {
	}

	private static void AchievReported(string message) {
	}

	private static void AchievReportFailed (string reason) {
	}
	
	/// <summary>
	/// Runs on GPSCallback.SignedInEvent: stores the signed-in player's name in PlayerData and
	/// closes the sign-in popup if one is registered.
	/// </summary>
	private static void PlayerAuthenticated() {
		PlayerData.name = PlayerName();
		PlayerData.LoggedWithGameService();
		PopupGPS.Hide();
	}
	
	private static void PlayerAuthFailed(string reason) {
	}
		
	private static string PlayerName() {
		return PlayGameServices.getLocalPlayerInfo().name;
	}
	
	// leaderboard stuff //
	private static void ReportScore(string id, long val){
		// Only the four "bestlap_" keys have a leaderboard ID. Any other key leaves this empty,
		// and nothing is submitted.
		string androidLeaderboardID = string.Empty;
		
		switch(id){
			case "bestlap_monza":
				androidLeaderboardID = "LEADERBOARD_ID_BESTLAP_MONZA";
				break;
			
			case "bestlap_canyon":
				androidLeaderboardID = "LEADERBOARD_ID_BESTLAP_CANYON";
				break;
			
			case "bestlap_aznom":
				androidLeaderboardID = "LEADERBOARD_ID_BESTLAP_AZNOM";
				break;
			
			case "bestlap_ravine":
				androidLeaderboardID = "LEADERBOARD_ID_BESTLAP_RAVINE";
				break;
		}
			
		if(androidLeaderboardID != string.Empty) PlayGameServices.submitScore(androidLeaderboardID, val, string.Empty);
	}
	
	
	// event handlers //
	private static void ListenForEvents(){
		GPSCallback.SignedInEvent += PlayerAuthenticated;
		GPSCallback.SignInErrorEvent += PlayerAuthFailed;
	}
	
	private static void UnlistenFromEvents(){
	}
}
