/*
 * Holds the on-screen driving controls; with gyro steering enabled, Start moves the handbrake
 * button to the tilt-mode spot's local position.
 */
using UnityEngine;

public class MobileControllerButtons : MonoBehaviour 
{

    public static MobileControllerButtons instance;
    void Awake()
    {
        instance = this;
    }

	public BoolButton throttleButton, brakeButton, handbrakeButton, gearUpButton, gearDownButton;
    public SteeringSlider steeringSlider;

    public Transform tiltHandbrakeSpot;
    void Start()
    {
        if (Options.SteeringWithGyro)
            handbrakeButton.transform.localPosition = tiltHandbrakeSpot.localPosition;
    }
}
