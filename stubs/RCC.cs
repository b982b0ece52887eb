// Stand-in for the Realistic Car Controller asset (outside car physics, not shipped here): the fields the scripts read and write, no vehicle physics.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public enum SteeringWheelRotateAround
    {
        XAxis,
        YAxis,
        ZAxis,
    }

    public float maxspeed = 220f;
    public float engineTorque = 2000f;
    public bool canControl = true;
    public SteeringWheelRotateAround steeringWheelRotateAround;

    // km/h from the car's Rigidbody.
    public float speed
    {
        get { return GetComponent<Rigidbody>().velocity.magnitude * 3.6f; }
    }
}

public class RCC_AICarController : MonoBehaviour
{
}

public class RCCCarCamera : MonoBehaviour
{
    public static RCCCarCamera instance;

    public float distance = 6f;
    public float height = 2f;
    public float heightOffset;

    void Awake()
    {
        instance = this;
    }
}

public class RCCCameraOrbit : MonoBehaviour
{
}
