using UnityEngine;

public class StoreUnlocker : Touchable {
	
	private Transform tf;
	public Camera mainCam;
	public float startX;
	public float endX;
	private float length;
	private bool unlockTriggered = false;
	
	public StorePage control;
	
	void Awake(){
		tf = transform;
		// Assumes endX is not equal to startX; otherwise progress divides by zero.
		length = endX - startX;
		
		// don't mind it running
		enabled = false;
	}
	
	/// <summary>
	/// Runs only when enabled; each frame it pulls the handle back by 10% of its current progress
	/// until it is within 1% of the start.
	/// </summary>
	void Update() {
		float progress = (tf.localPosition.x - startX) / length;
		if(progress <= 0.01f) {
			enabled = false;
			tf.SetLocalPositionX(startX);
		} else {
			// For example, progress 0.5 moves the handle to 45% of the length.
			tf.SetLocalPositionX(startX + length * progress * 0.9f);
		}
	}
	
	/// <summary>
	/// Stops the slide-back while the player is holding the handle.
	/// </summary>
	public override void OnTouchDown() {
		enabled = false;
	}
	
	public override void OnTouchDrag() {
		Vector3 pos = mainCam.ScreenToWorldPoint(Input.mousePosition);
		
		float newX = Mathf.Clamp(pos.x, startX, endX);
		tf.SetLocalPositionX(newX);
		
		float progress = (newX - startX) / length;
		// The unlock fires once the handle passes 90% of the track.
		if(progress > 0.9f && !unlockTriggered){
			TriggerUnlock();
		}
	}
	
	public override void OnTouchUp() {
		// reset this thing to slide backwards
		if(!unlockTriggered) enabled = true;
	}
	
	private void TriggerUnlock(){
		// prevent double unlock attempts
		unlockTriggered = true;
		
		// failsafe. if the unlock gets cancelled and we don't know about it, reset after 3 secs so it can be tried again
		this.Reinvoke(ResetUnlock, 3f);
		
		control.UnlockAction();
	}
	
	private void ResetUnlock() {
		unlockTriggered = false;
		enabled = true;
	}
}
