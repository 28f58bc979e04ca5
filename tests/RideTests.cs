/*
 * Xunit tests of picking up and delivering: a passenger or cargo is set beside the player car,
 * Host.Frame moves time and Host.Trigger fires contacts, and the counters bumped by registered
 * callbacks are checked along with positions.
 */
using UnityEngine;
using Xunit;
using static Program;

public class RideTests : SceneTest
{
	/// <summary>
	/// Xunit makes a new instance for each test, so this count starts at zero.
	/// </summary>
	int picked;

	Civilian WaitingPassenger()
	{
		Civilian civilian = Passenger(new Vector3(6, 0, 0));
		civilian.RegisterPickedUpCallback(() => picked++);
		Host.Frame();
		return civilian;
	}

	[Fact]
	public void APassengerWalksToTheTaxiRidesHiddenAndGetsOutBesideIt()
	{
		Car car = PlayerCar();
		Civilian civilian = WaitingPassenger();
		civilian.Sit(car.transform.position);
		Host.Frame(50);
		// After 50 frames the passenger, who started at x 6, is expected to stand at x 3.
		Near(new Vector3(3, 0, 0), civilian.transform.position);
		Host.Trigger(civilian.gameObject, car.GetComponent<BoxCollider>());
		Assert.Equal((1, false), (picked, civilian.gameObject.activeSelf));
		civilian.transform.position = car.transform.position;
		civilian.MoveOut(new Vector3(6, 0, 0));
		Assert.True(civilian.gameObject.activeSelf);
		// MoveOut puts it 0.4 to 1 from the car; it then walks to x 6 and is destroyed within 260
		// more frames.
		Assert.InRange(civilian.transform.position.x, 0.4f, 1);
		Host.Frame(100);
		Assert.InRange(civilian.transform.position.x, 5.5f, 6);
		Host.Frame(260);
		Assert.True(civilian == null);
	}

	[Fact]
	public void AnotherCarsTouchLeavesThePassengerWhoBoardsAfterFiveSeconds()
	{
		PlayerCar();
		Civilian civilian = WaitingPassenger();
		civilian.Sit(Vector3.zero);
		Host.Trigger(civilian.gameObject, new GameObject("Civilian Car", typeof(BoxCollider)).GetComponent<BoxCollider>());
		Host.Frame(240);
		// After another car's touch, boarding is expected only between 240 and 260 frames later.
		Assert.Equal((0, true), (picked, civilian.gameObject.activeSelf));
		Host.Frame(20);
		Assert.Equal((1, false), (picked, civilian.gameObject.activeSelf));
	}

	[Fact]
	public void CargoRidesOnItsMountAndIsDeliveredWithTheEnemy()
	{
		Car car = PlayerCar();
		Shipment cargo = Cargo(new Vector3(5, 0, 0));
		var enemy = new GameObject("Enemy");
		enemy.tag = "Enemy";
		Transform drop = new GameObject("Drop").transform;
		drop.position = new Vector3(20, 0, 0);
		int delivered = 0;
		cargo.RegisterPickedUpCallback(() => picked++);
		cargo.RegisterDeliveryCallback(() => delivered++);
		Host.Frame();
		cargo.Sit(car.transform);
		Host.Frame(25);
		// Cargo first rises kinematic to y 0.5 with ropes hidden, then after 30 more frames rides
		// the car at local z 0.188; delivery drops it at (20, 5, 0), unparented and non-kinematic.
		Assert.Equal((0, false, true, true), (picked, cargo.ropes.activeSelf, cargo.particles.isPlaying, cargo.GetComponent<Rigidbody>().isKinematic));
		Near(new Vector3(5, 0.5f, 0), cargo.transform.position);
		Host.Frame(30);
		Assert.Equal((1, true), (picked, cargo.ropes.activeSelf));
		Assert.Same(car.transform, cargo.transform.parent);
		Near(new Vector3(0, 0, 0.188f), cargo.transform.localPosition);
		cargo.MoveOut(drop);
		Host.Frame(55);
		Assert.Equal((1, false, false), (delivered, cargo.ropes.activeSelf, cargo.GetComponent<Rigidbody>().isKinematic));
		Assert.Null(cargo.transform.parent);
		Near(new Vector3(20, 5, 0), cargo.transform.position);
		Host.Frame(255);
		Assert.True(cargo == null && enemy == null);
	}
}
