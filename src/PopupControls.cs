/*
 * Popup for choosing steering mode: each choice saves the mode in Options and hands off to
 * MenuController.ControlsChosen. Cancel or the escape button reports back through
 * ControlsCancelled.
 */
using UnityEngine;

public class PopupControls : MonoBehaviour, IEscapeBackable {
	public void Toggle(bool enable){
		gameObject.SetActive(enable);
	}
	
	public bool IsActive(){
		return gameObject.activeSelf;
	}
	
	// right/left
	private void SwipeAction(){
		Options.SteeringWithGyro = false;
		Continue();
	}
	
	private void TiltAction(){
		Options.SteeringWithGyro = true;
		Continue();
	}
	
	private void Continue() {
		MenuController.instance.ControlsChosen();
	}
	
	/// <summary>
	/// Registered only while enabled, so the escape button reaches this popup only while it is
	/// shown.
	/// </summary>
	void OnEnable() {
		EscapeButtonHandler.Register(this);
	}
	
	void OnDisable() {
		EscapeButtonHandler.Deregister(this);
	}
	
	private void CancelAction() {
		MenuController.instance.ControlsCancelled();
	}
	
	public void EscapeButtonAction() {
		CancelAction();
	}
}
