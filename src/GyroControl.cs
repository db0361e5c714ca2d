/*
 * Turns device tilt into a steering value in currentInput from -1 to 1. The Instance getter
 * creates the component on first use, then calls Init, which detects the sensors, before
 * StartGyro, which reads those flags to choose a per-frame coroutine. Gravity from the gyroscope
 * is used when present; otherwise the accelerometer reading is blended with its previous value.
 * StopGyro ends the coroutine and switches the gyroscope off.
 */
using UnityEngine;
using System.Collections;

public class GyroControl : MonoBehaviour 
{

	private static GyroControl instance;
	
	public static GyroControl Instance
	{
		get
		{
			if (instance == null)
				Create ();
			
			return instance;
		}
	}
	
	static void Create()
	{
		instance = CreationHelper.SpawnScriptInstance<GyroControl>(null);
        instance.Init();
        instance.StartGyro();
	}

    Gyroscope gyro;

    bool deviceHasGyro;
    bool deviceHasAccel;

    readonly float accelerometerUpdateInterval = 1.0f / 60.0f;
    float lowPassKernelWidthInSeconds = 0.015f;
    float lowPassFilterFactor;

    Vector3 filteredAccelValue;

    bool logState = true;

	public void Init()
	{
        // The accelerometer flag is set only when there is no gyroscope, so at most one path is
        // active.
        if (deviceHasGyro = SystemInfo.supportsGyroscope)
        {
            gyro = Input.gyro;
            gyro.updateInterval = 0.033333333333f;
            // Kept off until GetGyroState turns it on.
            gyro.enabled = false;
        }
        else if (deviceHasAccel = SystemInfo.supportsAccelerometer)
        {
            lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        }
	}
	
	public void StartGyro()
	{
        if (deviceHasGyro)
        {
            this.RestartCoroutine(GetGyroState);
        }
        else if (deviceHasAccel)
        {
            this.RestartCoroutine(GetAccelState);
        }
	}

    public void StopGyro()
    {
        StopAllCoroutines();
        if (deviceHasGyro)
        {
            gyro.enabled = false;
        }
    }
	
	IEnumerator GetGyroState()
	{		
		gyro.enabled = true;
		while(true)
		{
            // Tilt is clamped to ±0.8 and scaled to ±1; for example, gravity.x of 0.4 gives 0.5
            // and 1.0 gives 1.
            currentInput = Mathf.Clamp(gyro.gravity.x, -0.8f, 0.8f) / 0.8f;
			yield return null;
		}
	}

    IEnumerator GetAccelState()
    {
        filteredAccelValue = Input.acceleration;
        yield return null;
        while (true)
        {
            filteredAccelValue = Vector3.Lerp(filteredAccelValue, Input.acceleration, lowPassFilterFactor);
            // Same scaling with a ±0.7 limit; 0.35 gives 0.5.
            currentInput = Mathf.Clamp(filteredAccelValue.x, -0.7f, 0.7f) / 0.7f;
            yield return null;
        }
    }
	
	public float currentInput;


}
