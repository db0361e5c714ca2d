/*
 * Caches this object's camera at Awake for the static Get method.
 */
using UnityEngine;

public class MainCam : MonoBehaviour 
{
    private static Camera cam;

    void Awake()
    {
        cam = camera;
    }

    public static Camera Get()
    {
        return cam;
    }
}
