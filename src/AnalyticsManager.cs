/*
 * Sends menu and in-game screen views and UI events to the Google Analytics singleton. An event
 * logged with one name uses that name as its category, action and label, always with value 0.
 */
using UnityEngine;

using MiniJSON;

public static class AnalyticsManager {
	
	public static void EnteredMenu() {
		GoogleAnalyticsV4.getInstance().LogScreen("Menu");
		ReportEvent("Main");
    }
	
	public static void ReportEvent(string eventName) {
		GoogleAnalyticsV4.getInstance().LogEvent(eventName, eventName, eventName, 0);
	}
	
	public static void ReportEvent(string category, string action, string label) {
		GoogleAnalyticsV4.getInstance().LogEvent(category, action, label, 0);
	}
	
	public static void WillEnterGame (){
	}

	public static void EnteredGame() {
		// The screen name depends on the current steering option, e.g. "Game: Tilt" when gyro
		// steering is on.
		GoogleAnalyticsV4.getInstance().LogScreen("Game: " + (Options.SteeringWithGyro ? "Tilt" : "Swipe"));
	}
}
