/*
 * Shows the first floor(progress × count) bars and hides the rest.
 */
using UnityEngine;

public class StatBars : MonoBehaviour {
	
	public GameObject [] bars;
	
	private bool initialized = false;
	
	public void SetProgress(float progress){
		// Example: progress 0.55 with 5 bars gives floor(2.75) = 2 bars shown.
		int barsToShow = Mathf.FloorToInt(progress * bars.Length);
		
		for(int i = 0; i < barsToShow; ++i) {
			bars[i].SetActive(true);
		}
		
		for(int i = barsToShow; i < bars.Length; ++i) {
			bars[i].SetActive(false);
		}
	}
}
