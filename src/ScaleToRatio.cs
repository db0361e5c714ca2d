using UnityEngine;

public class ScaleToRatio : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Scales relative to 16:9; a 4:3 screen (1.333) scales by 0.75.
		transform.localScale *= Device.ScreenAspectRaw / 1.7777778f;
	}
}
