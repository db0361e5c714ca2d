/*
 * Offline warning shown before a race. Continuing, or pressing escape, sets a static flag that
 * lets MenuController.ContinueFromTrackSelect load the game without showing this popup again.
 */
using UnityEngine;

public class PopupNoNet : MonoBehaviour, IEscapeBackable {
	public static bool hasBeenIgnored = false;
	
	private void CancelAction(){
		gameObject.SetActive(false);
	}
	
	private void ContinueAction(){
		hasBeenIgnored = true;
		gameObject.SetActive(false);
		MenuController.instance.ContinueFromTrackSelect();
	}
	
	void OnEnable() {
		EscapeButtonHandler.Register(this);
	}
	
	void OnDisable() {
		EscapeButtonHandler.Deregister(this);
	}
	
	public void EscapeButtonAction() {
		ContinueAction();
	}
}
