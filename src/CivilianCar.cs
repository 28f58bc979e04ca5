/*
 * Drives an AI traffic car through a graph of Waypoint triggers using four WheelColliders. Each
 * physics step it steers the front wheels toward currentWaypoint and picks a target speed from
 * brake zones and a forward raycast. It then applies torque or brake to the rear wheels and copies
 * the wheel poses onto the visible meshes. Entering its waypoint's trigger picks a random
 * neighbour, and a dead end hands the car to TrafficManager for destruction. currentWaypoint must
 * be set before the first FixedUpdate.
 */
using UnityEngine;

public class CivilianCar : MonoBehaviour
{
	[HideInInspector]
	public Waypoint currentWaypoint;

	[Header("Wheels")]
	[SerializeField]
	Transform FL_Wheel;
	[SerializeField]
	Transform FR_Wheel;
	[SerializeField]
	Transform RL_Wheel;
	[SerializeField]
	Transform RR_Wheel;

	[Header("Wheel Colliders")]
	[SerializeField]
	WheelCollider FL_WheelCollider;
	[SerializeField]
	WheelCollider FR_WheelCollider;
	[SerializeField]
	WheelCollider RL_WheelCollider;
	[SerializeField]
	WheelCollider RR_WheelCollider;

	[SerializeField]
	float maxSpeed=10;

	[SerializeField]
	float motor=500;
	[SerializeField]
	float brake=1000;
	[SerializeField]
	float maxSteering=40;

    [SerializeField]
    bool destroyOnStuck = true;

    [SerializeField]
    float destroyOnStuckTime = 15;

    [SerializeField]
    float dangerousZoneRange=10;
    [SerializeField]
    float stopRange=5;

	/// <summary>
	/// True while the car is inside a trigger tagged BrakeZone; it is cleared when the car leaves
	/// one.
	/// </summary>
	bool inBrakeZone;

    bool inDangerous;
	bool inStopRange;

    /// <summary>
    /// Each car gets its own random interval between 0.5 and 1.5 seconds, so the casts of different
    /// cars are spread out over time.
    /// </summary>
    float nextcastTime;
    float castDelay;

    Rigidbody rb;
	BoxCollider box;

	void Start()
	{
		rb=GetComponent<Rigidbody>();
		box = GetComponentInChildren<BoxCollider>();// если объединить все в один меш, то не будет работать

        castDelay = UnityEngine.Random.Range(0.5f, 1.5f);
        nextcastTime = Time.time + castDelay;
    }

	void FixedUpdate()
	{
        RayTrace();

        if(currentWaypoint==null)
		{
			Debug.LogError("ERROR", gameObject);
			Debug.Break();
			return;
		}

		var direction=currentWaypoint.transform.position-transform.position;
		// The angle to the waypoint is capped at maxSteering, and the dot product with
		// transform.right sets the sign, so a waypoint on the left gives a negative angle.
		float angle = Mathf.Min(Vector3.Angle(transform.forward, direction), maxSteering);
		if (Vector3.Dot(transform.right, direction) < 0) angle *= -1;

		Steer(angle);

        // Reductions stack: in a brake zone with an obstacle ahead, the default 10 becomes 10 x
        // 0.25 x 0.5 = 1.25. An obstacle in stop range forces 0 regardless.
        float targetSpeed = maxSpeed;
        // если в зоне блока - снижаем скорость
        if (inBrakeZone)
        {
            targetSpeed *= 0.25F;
        }

        // если впереди препятствие
        if (inDangerous)
        {
            targetSpeed *= 0.5f;
        }

        // если впереди препятствие в зоне стопа
        if (inStopRange)
        {
            targetSpeed = 0;
        }

        var speed = rb.velocity.magnitude;
        // Between the target and 20 percent above it, the car coasts with neither torque nor
        // brake. With target 10, it drives below 10 and brakes above 12.
        if (speed < targetSpeed)
        {
            Accelerate(motor);
            Brake(0);
        }
		else if(speed>targetSpeed*1.2f)
        {
            Accelerate(0);
            Brake(brake);
        }
		else
		{
            Accelerate(0);
            Brake(0);
        }

		ApplyVisual();
	}

	void Steer(float angle)
	{
		// Each physics step moves the steer angle a fraction of the remaining gap toward the
		// requested angle instead of jumping to it.
		FL_WheelCollider.steerAngle = Mathf.Lerp(FL_WheelCollider.steerAngle, angle, Time.fixedDeltaTime*5);
		FR_WheelCollider.steerAngle = Mathf.Lerp(FR_WheelCollider.steerAngle, angle, Time.fixedDeltaTime*5);
	}

	/// <summary>
	/// Torque and brake go only to the rear wheel colliders.
	/// </summary>
	void Accelerate(float motor)
	{
		RL_WheelCollider.motorTorque= motor;
		RR_WheelCollider.motorTorque= motor;
	}

	void Brake(float brake)
	{
        RL_WheelCollider.brakeTorque = brake;
        RR_WheelCollider.brakeTorque = brake;
    }

	void ApplyVisual()
	{
		Vector3 position;
		Quaternion rotation;
		FL_WheelCollider.GetWorldPose(out position, out rotation);
		FL_Wheel.position=position;
		FL_Wheel.rotation=rotation;

        FR_WheelCollider.GetWorldPose(out position, out rotation);
        FR_Wheel.position = position;
        FR_Wheel.rotation = rotation;

        RL_WheelCollider.GetWorldPose(out position, out rotation);
        RL_Wheel.position = position;
        RL_Wheel.rotation = rotation;

        RR_WheelCollider.GetWorldPose(out position, out rotation);
        RR_Wheel.position = position;
        RR_Wheel.rotation = rotation;
	}

    void RayTrace()
    {
        // применяем только по чуть-чуть
        if (nextcastTime >= Time.time)
        {
            return;
        }
        nextcastTime = Time.time + castDelay;

        // Both flags are cleared before each cast, so a clear road releases the car on the next
        // cast.
        inStopRange = false;
        inDangerous = false;

        RaycastHit hitDanger;
        if (Physics.Raycast(new Ray(box.transform.TransformPoint(box.center), transform.forward), out hitDanger, dangerousZoneRange))
        {
            // если слишком близко - останавливаемся
            if (hitDanger.distance < stopRange)
            {
                // With stopRange 5 and dangerousZoneRange 10, a hit at 3 stops the car and a hit
                // at 7 halves its target speed.
                inStopRange = true;
            }
            // если Raycast наткнулся на препятствие - снижаем скорость
            else if (hitDanger.distance < dangerousZoneRange)
            {
                inDangerous = true;
            }
        }
    }

    void OnTriggerEnter(Collider other)
	{
		var wp=other.GetComponent<Waypoint>();
		// Only the trigger of the waypoint being driven to counts; passing through any other
		// waypoint changes nothing.
		if (wp != null && wp == currentWaypoint)
		{
			currentWaypoint = currentWaypoint.GetRandomNeigbour();
            if (currentWaypoint == null)
            {
                // Returning here skips the brake zone check for a car that is being removed.
                TrafficManager.Instance.DestroyCar(gameObject);
                return;
            }
        }

		if (other.CompareTag("BrakeZone"))
		{
			inBrakeZone=true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("BrakeZone"))
		{
			inBrakeZone=false;
		}
	}
}
