// Stand-in for the car controller asset (RCC): plain components with the fields the scripts use.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public float maxspeed;
	public float engineTorque;
	public float brake;
	public float highspeedsteerAngleAtspeed;
}

public class RCCCarCamera : MonoBehaviour
{
	public Transform playerCar;
}

public class RCCWheelCollider : MonoBehaviour { }
