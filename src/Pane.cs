/*
 * Base class for menu panes; visibility is the GameObject's own active flag.
 */
using UnityEngine;

public class Pane : MonoBehaviour {

	public virtual void Toggle(bool enable){
		gameObject.SetActive(enable);
	}
	
	public virtual bool IsActive(){
		return gameObject.activeSelf;
	}
	
	public virtual void CancelButtonAction(){
	}
}
