/*
 * Sign-in prompt driven by the static Show and Hide; both do nothing until Init has stored the
 * instance. Cancel (and escape) signs out and closes the prompt; continue starts sign-in.
 */
using UnityEngine;

public class PopupGPS : MonoBehaviour, IEscapeBackable {
	private static PopupGPS instance;
	
	public void Init(){
		instance = this;
	}
	
	public static void Show(){
		if(instance){
			instance.gameObject.SetActive(true);
		}
	}
	
	public static void Hide(){
		if(instance){
			instance.gameObject.SetActive(false);
		}
	}
	
	// logout
	private void CancelAction(){
		GameServices.LogOut();
		gameObject.SetActive(false);
	}
	
	// log in
	private void ContinueAction(){
		GameServices.AuthenticatePlayer();
	}
	
	void OnEnable() {
		EscapeButtonHandler.Register(this);
	}
	
	void OnDisable() {
		EscapeButtonHandler.Deregister(this);
	}
	
	public void EscapeButtonAction() {
		CancelAction();
	}
}
