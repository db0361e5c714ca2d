/*
 * Shows the number of training races left, e.g. "2 training\nrace left!", or hides itself when
 * none are left; checked once on Awake.
 */
using UnityEngine;

public class TrainingRaceCountDisplay : MonoBehaviour {
	// Use this for initialization
	void Awake() {
		if(PlayerData.trainingRaces > 0){
			GetComponent<TextMesh>().text = PlayerData.trainingRaces + " training\nrace left!";
		} else {
			gameObject.SetActive(false);
		}
	}
}
