using UnityEngine;

/// <summary>
/// Has no behaviour; the attached object gains nothing from it.
/// </summary>
public class Credits : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
