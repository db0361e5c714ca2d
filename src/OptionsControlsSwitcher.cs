/*
 * Marks the chosen steering mode by giving the tilt and swipe buttons active or inactive
 * materials. Each button writes Options.SteeringWithGyro and then repaints.
 */
using UnityEngine;

public class OptionsControlsSwitcher : MonoBehaviour {
	
	public Material activeTilt;
	public Material inactiveTilt;
	public Material activeSwipe;
	public Material inactiveSwipe;
	
	public Renderer tiltRenderer;
	public Renderer swipeRenderer;
	
	/// <summary>
	/// Repainting on enable picks up a mode that was changed elsewhere while this page was hidden.
	/// </summary>
	void OnEnable(){
		// refresh whenever we get switched back to
		Refresh();
	}
	
	void Refresh(){
		if(!Options.SteeringWithGyro){
			tiltRenderer.material = inactiveTilt;
			swipeRenderer.material = activeSwipe;
		} else {
			tiltRenderer.material = activeTilt;
			swipeRenderer.material = inactiveSwipe;
		}
	}
	
	// buttons //
	private void SwipeChosenAction(){
		Options.SteeringWithGyro = false;
		Refresh();
	}
	
	private void TiltChosenAction(){
		Options.SteeringWithGyro = true;
		Refresh();
	}
}
