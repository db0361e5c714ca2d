/*
 * On start, places each listed button at an x position proportional to the screen aspect ratio:
 * left buttons at a negative offset, right buttons at a positive one.
 */
using UnityEngine;

public class ResizeMenu : MonoBehaviour {
	
	public GameObject [] leftButtonsList;
	
	public GameObject [] rightButtonsList;
	
	private float scalerFactor = 1.15f;
	
	void Start(){
		
		for(int i = 0; i < leftButtonsList.Length; i ++){
			Vector3 leftButtonPosition = leftButtonsList[i].transform.position;
			// Example: a 1920x1080 screen gives 1.778 × 1.15 ≈ 2.04, so left buttons go to x =
			// -2.04.
			leftButtonsList[i].transform.localPosition = new Vector3(
				(float)Screen.width / Screen.height * (-scalerFactor), leftButtonPosition.y, 0);
			
		}
		
		for(int i = 0; i < rightButtonsList.Length; i ++){
			Vector3 rightButtonPosition = rightButtonsList[i].transform.position;
			rightButtonsList[i].transform.localPosition = new Vector3(
				(float)Screen.width / Screen.height * scalerFactor, rightButtonPosition.y, 0);
		}
	}
}
