/*
 * A touch plays the button sound and selects this button's trackNum on the pane.
 */
using UnityEngine;

public class TrackSelectButton : Touchable {
	public TrackSelectPane control;
	public int trackNum;
	
	public override void OnTouchDown() {
		AudioControl.instance.Play(SoundType.Button);
		control.TrackSelectAction(trackNum);
	}
}
