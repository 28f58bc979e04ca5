/*
 * Graph node with neighbour links; it returns a random neighbour, or null when it has none.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour
{
	public Waypoint[] neighbours;

	public Waypoint GetRandomNeigbour()
	{
		if (neighbours.Length > 0)
		{
			return neighbours[Random.Range(0, neighbours.Length)];
		}
		return null;
	}
}
