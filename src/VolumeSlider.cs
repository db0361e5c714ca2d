/*
 * Drag slider for music or sound volume, chosen by isMusic. A drag maps the touch's world x
 * between startX and endX to a volume from 0 to 1 and stores it in Options. The indicator then
 * moves to match, and the bar shrinks in scale and texture tiling.
 */
using UnityEngine;

public class VolumeSlider : Touchable {
	public bool isMusic;
	public float startX, endX;
	
	private float length;
	private float currentVolume;
	
	private Transform indicator;
	public Camera mainCam;
	
	private Material barMat;
	public Transform bar;
	
	private Vector3 initialBarScale;
	private Vector3 currentBarScale;
	
	void Awake(){
		indicator = transform;
		barMat = bar.renderer.material;
		
		// The original scale is kept so the bar width is always full width times volume, not a
		// product of earlier changes.
		currentBarScale = initialBarScale = bar.localScale;
		
		length = endX - startX;
	}
	
	void Start(){
		// update indicator orientation to match our initial volume
		currentVolume = isMusic ? Options.MusicVolume : Options.SoundVolume;
		SetIndicatorForCurrentVolume();
	}
	
	private void SetIndicatorForCurrentVolume(){
		// The reverse of the drag mapping: volume 0 puts the indicator at startX and volume 1 at
		// endX.
		indicator.SetLocalPositionX(currentVolume * length + startX);
		
		// must assign whole vector back, or change is not committed
		currentBarScale.x = initialBarScale.x * currentVolume;
		bar.localScale = currentBarScale;
		barMat.mainTextureScale = new Vector2(currentVolume, 1);
	}
	
	// tie to audio control
	private void ChangeVolume(float vol){
		currentVolume = vol;
		if(isMusic){
			Options.MusicVolume = currentVolume;
		}else{
			Options.SoundVolume = currentVolume;
		}
	}
	
	public override void OnTouchDrag() {
		Vector3 pos = mainCam.ScreenToWorldPoint(Input.mousePosition);
		// Example: startX -1, endX 1 and a touch at x = 0 give (0 + 1) / 2 = 0.5. Touches past
		// either end clamp to 0 or 1.
		ChangeVolume(Mathf.Clamp01((pos.x - startX) / length));
		SetIndicatorForCurrentVolume();
	}
	
	public override void OnTouchUp() {
	}
}
