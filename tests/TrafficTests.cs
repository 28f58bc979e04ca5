/*
 * Xunit tests for civilian traffic: waypoints go under one parent, Program's Traffic helper spawns
 * cars on them, and the tests check spawn spots, steering, driving, braking and when cars are
 * destroyed.
 */
using UnityEngine;
using Xunit;
using static Program;

public class TrafficTests : SceneTest
{
	[Fact]
	public void CarsSpawnOnFreeWaypointsInsideTheRingTowardANeighbour()
	{
		PlayerCar();
		Transform points = new GameObject("Waypoints").transform;
		Waypoint(points, new Vector3(0, 0, 10));
		Waypoint ring = Waypoint(points, new Vector3(0, 0, 100));
		Waypoint(points, new Vector3(0, 0, 300));
		ring.neighbours = new[] { Waypoint(points, new Vector3(100, 0, 300)) };
		Traffic(points, 5);
		// Only the z 100 waypoint is expected to get a car, headed to its neighbour: after 15
		// frames it stands at (20, 0, 140), a fifth of the way along (100, 0, 200), and faces that
		// vector's unit direction (0.45, 0, 0.89).
		Host.Frame(15);
		var car = Object.FindObjectOfType<CivilianCar>();
		Assert.Same(ring.neighbours[0], car.currentWaypoint);
		Near(new Vector3(20, 0, 140), car.transform.position);
		Near(new Vector3(0.45f, 0, 0.89f), car.transform.forward);
		Assert.Equal("Civilian Cars (1)", car.transform.parent.name);
		// A child count still at 1 after 25 more frames means no second car appears.
		Host.Frame(25);
		Assert.Equal(1, car.transform.parent.childCount);
	}

	[Fact]
	public void FarAndOverturnedCarsAreCleared()
	{
		PlayerCar();
		Transform points = new GameObject("Waypoints").transform;
		Waypoint a = Waypoint(points, new Vector3(0, 0, 100)), b = Waypoint(points, new Vector3(100, 0, 100));
		a.neighbours = new[] { b };
		b.neighbours = new[] { a };
		Traffic(points, 2);
		Host.Frame(30);
		Transform cars = GameObject.Find("Civilian Cars (2)").transform;
		GameObject overturned = cars.GetChild(0).gameObject, far = cars.GetChild(1).gameObject;
		overturned.transform.rotation = Quaternion.Euler(0, 0, 180);
		far.transform.position = new Vector3(0, 0, 500);
		// The car moved to z 500 is gone within 130 frames, while the overturned one lasts into
		// the next 250.
		Host.Frame(130);
		Assert.True(far == null && overturned != null);
		Host.Frame(250);
		Assert.True(overturned == null);
	}

	/// <summary>
	/// Moves the player car to z -100, calls Traffic with 0 and instantiates one civilian car
	/// moving at 6 units per second toward a single waypoint.
	/// </summary>
	static CivilianCar Driving(Vector3 waypoint)
	{
		PlayerCar().transform.position = new Vector3(0, 0, -100);
		Transform points = new GameObject("Waypoints").transform;
		Traffic(points, 0);
		var car = Object.Instantiate(CivilianCarPrefab()).GetComponent<CivilianCar>();
		car.currentWaypoint = Waypoint(points, waypoint);
		car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 6);
		return car;
	}

	[Fact]
	public void ACivilianCarSteersDrivesAndTakesTheNextWaypoint()
	{
		CivilianCar car = Driving(new Vector3(50, 0, 50));
		WheelCollider[] wheels = car.GetComponentsInChildren<WheelCollider>();
		wheels[0].transform.localPosition = new Vector3(-1, 0, 1.5f);
		// Wheel 0, moved to the front left, must steer 20 to 40 toward (50, 0, 50); wheel 2 must
		// drive with 500 and no brake; child 1 must follow wheel 0's position.
		Host.Frame(10);
		Assert.InRange(wheels[0].steerAngle, 20, 40);
		Assert.Equal((500f, 0f), (wheels[2].motorTorque, wheels[2].brakeTorque));
		Near(wheels[0].transform.position, car.transform.GetChild(1).position);
		Waypoint next = Waypoint(car.currentWaypoint.transform.parent, new Vector3(0, 0, 90));
		car.currentWaypoint.neighbours = new[] { next };
		// Touching the current waypoint switches the car to its neighbour.
		Host.Trigger(car.gameObject, car.currentWaypoint.GetComponent<Collider>());
		Assert.Same(next, car.currentWaypoint);
	}

	[Fact]
	public void SteeringTurnsLeftAtMostMaxSteering()
	{
		CivilianCar car = Driving(new Vector3(-50, 0, -50));
		// A target behind and to the left clamps the steering to -40.
		Host.Frame(100);
		Assert.Equal(-40, car.GetComponentInChildren<WheelCollider>().steerAngle, 1);
	}

	[Fact]
	public void ABoxAheadSlowsOrStopsTheCarAndABrakeZoneSlowsIt()
	{
		CivilianCar car = Driving(new Vector3(0, 0, 100));
		WheelCollider rear = car.GetComponentsInChildren<WheelCollider>()[2];
		var box = new GameObject("Obstacle", typeof(BoxCollider));
		// A box 8 ahead cuts torque, one 4 ahead also brakes with 1000, and removing it restores
		// 500; a BrakeZone trigger brakes until the car leaves it.
		box.transform.position = new Vector3(0, 0, 8);
		Host.Frame(80);
		Assert.Equal((0f, 0f), (rear.motorTorque, rear.brakeTorque));
		box.transform.position = new Vector3(0, 0, 4);
		Host.Frame(80);
		Assert.Equal((0f, 1000f), (rear.motorTorque, rear.brakeTorque));
		Object.Destroy(box);
		Host.Frame(80);
		Assert.Equal((500f, 0f), (rear.motorTorque, rear.brakeTorque));
		var zone = new GameObject("Zone", typeof(Collider));
		zone.tag = "BrakeZone";
		Host.Trigger(car.gameObject, zone.GetComponent<Collider>());
		Host.Frame();
		Assert.Equal((0f, 1000f), (rear.motorTorque, rear.brakeTorque));
		Host.Trigger(car.gameObject, zone.GetComponent<Collider>(), false);
		Host.Frame();
		Assert.Equal((500f, 0f), (rear.motorTorque, rear.brakeTorque));
	}

	[Fact]
	public void ADeadEndWaypointDestroysTheCar()
	{
		CivilianCar car = Driving(new Vector3(0, 0, 100));
		Waypoint waypoint = car.currentWaypoint;
		// One frame runs with no waypoint set; then reaching a waypoint with no neighbours
		// assigned destroys the car.
		car.currentWaypoint = null;
		Host.Frame();
		car.currentWaypoint = waypoint;
		Host.Trigger(car.gameObject, car.currentWaypoint.GetComponent<Collider>());
		Host.Frame();
		Assert.True(car == null);
	}
}
