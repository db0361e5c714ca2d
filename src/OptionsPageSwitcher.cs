/*
 * Switches between the sound and controls options pages: it shows one page and gives its underlay
 * the active material while the other page gets the inactive one.
 */
using UnityEngine;

public class OptionsPageSwitcher : MonoBehaviour {
	
	public GameObject soundPage;
	public GameObject controlsPage;
	
	public Material buttonActiveMat;
	public Material buttonInactiveMat;
	
	public Renderer soundUnderlay;
	public Renderer controlsUnderlay;
	
	/// <summary>
	/// The sound page is the default whenever this object wakes.
	/// </summary>
	void Awake() {
		SwitchToSoundPage();
	}
	
	private void SwitchToSoundPage(){
		soundUnderlay.material = buttonActiveMat;
		soundPage.SetActive(true);
		
		controlsUnderlay.material = buttonInactiveMat;
		controlsPage.SetActive(false);
	}
	
	private void SwitchToControlsPage(){
		soundUnderlay.material = buttonInactiveMat;
		controlsPage.SetActive(true);
		
		controlsUnderlay.material = buttonActiveMat;
		soundPage.SetActive(false);
	}
}
