using UnityEngine;

/// <summary>
/// A shared hide handler for simple popups that need nothing beyond a cancel button.
/// </summary>
public class Popup : MonoBehaviour {
	
	private void Hide(){
		gameObject.SetActive(false);
	}
	
	// cancel is common for many popups
	private void CancelAction(){
		Hide();
	}
}
