/*
 * Hides itself on start when the store says restoring is not possible.
 */
using UnityEngine;

public class RestoreButton : ButtonWithSound {
	
	void Start(){
		if(!StoreManager.CanRestore())
			gameObject.SetActive(false);
	}
}
