/*
 * Store screen. Start sets up in-app purchases and closes the page once premium is unlocked. Back
 * or escape hides it and calls MenuController.StoreHidden, which re-reports the current pane to
 * analytics. Unlock buys item 0 when online and otherwise asks for Play Game Services sign-in.
 */
using UnityEngine;

public class StorePage : MonoBehaviour, IEscapeBackable {
	
	void Start() {
		StoreManager.InitIAP();
		PlayerData.PremiumUnlockedEvent += UnlockPurchased;
	}
	
	void OnDestroy() {
		PlayerData.PremiumUnlockedEvent -= UnlockPurchased;
	}
	
	void OnEnable() {
		EscapeButtonHandler.Register(this);
	}
	
	void OnDisable() {
		EscapeButtonHandler.Deregister(this);
	}
	
	private void UnlockPurchased(){
		gameObject.SetActive(false);
	}
	
	// back button
	private void BackAction(){
		gameObject.SetActive(false);
		MenuController.instance.StoreHidden();
	}
	
	// unlock button
	public void UnlockAction(){
		if (!Device.IsConnected()){
			// prompt the player to log in to store
			Prime31.PlayGameServices.authenticate();
		} else {
			StoreManager.GetItem(0);
		}
	}
	
	// restore purchases button
	private void RestoreAction(){
		StoreManager.Restore();
	}
	
	public void EscapeButtonAction() {
		BackAction();
	}
}
