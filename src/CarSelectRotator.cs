/*
 * Sways its object about the local y axis and keeps the x and z angles read in Awake.
 */
using UnityEngine;

public class CarSelectRotator : MonoBehaviour {
  Transform tf;
  float currentAngle;
  Vector3 currentRotation;

	void Awake () {
  tf = transform;
  currentRotation = tf.localEulerAngles;
	}
	
	void Update () {
    // The sine of time/2 swings between -10 and 10 degrees, with one full cycle every 4π, about
    // 12.6, seconds.
    currentRotation.y = Mathf.Sin(Time.time / 2) * 10;
    tf.localEulerAngles = currentRotation;
	}
}
