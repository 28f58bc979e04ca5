/*
 * Turns every serialized wheel collider component off or on together through two public methods.
 */
using UnityEngine;

public class WheelsDemon : MonoBehaviour
{
	[SerializeField]
	private RCCWheelCollider[] wheels;

	public void RemoveWheels()
	{
		foreach (RCCWheelCollider wheel in wheels)
		{
			wheel.enabled = false;
		}
	}

	public void ImproveWheels ()
	{
		foreach (RCCWheelCollider wheel in wheels)
		{
			wheel.enabled = true;
		}
	}
}
