/*
 * Keeps a population of civilian cars around the player. Update spawns one car every
 * spawnCarsDelay seconds while fewer than carsMaxCount exist, and every clearCarsDelay seconds it
 * removes cars beyond removeCarsRadius or upside down. A spawn picks a random waypoint in the ring
 * between minSpawnRadius and removeCarsRadius, skipping recently used ones, and aims the car at
 * one of that waypoint's neighbours. civCars tracks the cars, and CivilianCar also trims it
 * through DestroyCar. The player is found by the Player tag when first needed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrafficManager : MonoBehaviour
{
	#region Singleton
	static TrafficManager instance;
	public static TrafficManager Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<TrafficManager>();

			return instance;
		}
	}
	#endregion

    // настройки
	[Header("Options")]
	[SerializeField]
	int carsMaxCount = 50;
	[SerializeField]
	float removeCarsRadius = 200;
    [Tooltip("Радиус в котором не буду спавниться новые машины")]
    [SerializeField]
	float minSpawnRadius = 50;

    [SerializeField]
	float clearCarsDelay = 3f;

    [SerializeField]
	float spawnCarsDelay = 0.2f;

    // иерархия
	[Header("Hierarchy")]
	[SerializeField]
	Transform carsParent;
	/// <summary>
	/// Base name of the parent object; the live car count is appended to it.
	/// </summary>
	string carsParentNameOriginal;

    [SerializeField]
	Transform waypointContainer;

    [SerializeField]
	GameObject[] civilianCarPrefabs;


    // текущие счетчики таймера
	float nextSpawn;
	float nextClear;

    /// <summary>
    /// Waypoints used by recent spawns. Every 10 seconds the older half is dropped, so spawn points
    /// come back into use gradually.
    /// </summary>
    float nextResetUsedWPs;
	List<Waypoint> usedWPs;

    // каждый вэйпоинт хранит информацию о своих соседях
    // для движения, генерации выбираю случайного и сразу простраиваю движения до следующего
	Waypoint[] waypoints;
	List<GameObject> civCars;

	Transform player;

	void Start()
	{
		// Falls back to an object named Civilian Cars and creates it when none exists.
		if (carsParent == null)
		{
			var go=GameObject.Find("Civilian Cars");
			if (go == null)
			{
				go = new GameObject("Civilian Cars");
			}
			carsParent=go.transform;
		}
		carsParentNameOriginal=carsParent.name;
		
        waypoints = new Waypoint[waypointContainer.childCount];
		for (int i = 0; i < waypointContainer.childCount; i++)
		{
            // Every child of the container is expected to hold a Waypoint.
            waypoints[i] = waypointContainer.GetChild(i).GetComponent<Waypoint>();
		}
		civCars = new List<GameObject>();
        usedWPs = new List<Waypoint>();

		nextClear = Time.time + clearCarsDelay;
		nextSpawn = Time.time + spawnCarsDelay;
        nextResetUsedWPs = Time.time + 10;
	}

    void Update()
    {
        if ((nextSpawn < Time.time) && (civCars.Count < carsMaxCount))
        {
            SpawnCar();
            nextSpawn = Time.time + spawnCarsDelay;
        }

        if (nextClear < Time.time)
        {
			ClearCars();
			nextClear = Time.time + clearCarsDelay;
		}
    }

	void ClearCars()
	{
		if (player == null)
		{
			player=GameObject.FindGameObjectWithTag("Player").transform;
		}

		// Squared distances avoid a square root per car; a radius of 200 compares against 40000.
		float radiusSqr = removeCarsRadius * removeCarsRadius;

		// Iterating backwards keeps the indices valid while RemoveAt shifts the list.
		for (int i = civCars.Count - 1; i >= 0; i--)
		{
			if ((civCars[i].transform.position - player.position).sqrMagnitude > radiusSqr)
			{
				Destroy(civCars[i]);
				civCars.RemoveAt(i);
            }
			else if (civCars[i].transform.up.y < 0) // если машина перевернута
			{
				// A flipped car leaves the list at once, but its object stays for 5 more seconds.
				Destroy(civCars[i], 5);
                civCars.RemoveAt(i);
            }
		}
	}

	void SpawnCar()
	{
		if (player == null)
		{
			player=GameObject.FindGameObjectWithTag("Player").transform;
		}

		// очистка
		if (nextResetUsedWPs < Time.time)
		{
			// Removes the oldest entries from the front, rounding up: 5 entries lose 3, 1 entry
			// loses 1, and an empty list loses nothing.
			usedWPs.RemoveRange(0, Mathf.CeilToInt(usedWPs.Count / 2f));
			nextResetUsedWPs = Time.time + 10;
        }

		float minrad = minSpawnRadius * minSpawnRadius;
		float maxrad = removeCarsRadius * removeCarsRadius;
		// выбираем случайный вейпоинт близко от игрока
		float d = 0;
        List<Waypoint> candidates = new List<Waypoint>();
		foreach (var wp in waypoints)
		{
			d = (wp.transform.position - player.position).sqrMagnitude;
            // A waypoint qualifies only strictly inside the ring. With the defaults of 50 and 200,
            // that is 2500 < d < 40000 in squared units.
            if (d < maxrad && d > minrad && !usedWPs.Contains(wp))
			{
				candidates.Add(wp);
			}
		}

		// With no candidate, no car spawns on this tick, and Update still waits a full spawn delay
		// before it tries again.
		if (candidates.Count < 1)
		{
			Debug.Log("Странно, но в указанном радиусе нет вэйпоинтов");
			return;
		}


        Waypoint currentWaypoint = candidates[Random.Range(0, candidates.Count)];

		usedWPs.Add(currentWaypoint);

		var car = Instantiate<GameObject>(civilianCarPrefabs[Random.Range(0,civilianCarPrefabs.Length)]);
		
		// добавляем в список машин
		civCars.Add(car);

		var logic = car.GetComponent<CivilianCar>();

		// The car faces a random neighbour of the chosen waypoint and sits 20 percent along that
		// edge, then drives to that neighbour. With the neighbour 30 units away, the car starts 6
		// units out.
		logic.currentWaypoint=currentWaypoint;

        // ставим на вейпоинт (начало)
        // нужно сместить вейпоинт на расстояние большее чем его граница триггера ( Collider)
		currentWaypoint=logic.currentWaypoint.GetRandomNeigbour();


		// поворачиваем по направлению на соседа
		car.transform.rotation = Quaternion.LookRotation(currentWaypoint.transform.position - logic.currentWaypoint.transform.position);
		// сдвигаем немного в его сторону от текущего вейпоинта
		car.transform.position =
            logic.currentWaypoint.transform.position
            + car.transform.forward
            * Vector3.Distance(logic.currentWaypoint.transform.position, currentWaypoint.transform.position) * 0.2f;
        // назначаем что нужно ехать к вэйпоинту
        logic.currentWaypoint = currentWaypoint;


        car.transform.SetParent(carsParent);

		// For example, with the base name Civilian Cars and 12 cars, the parent reads Civilian
		// Cars (12).
		carsParent.name=carsParentNameOriginal+" ("+civCars.Count.ToString()+")";
    }

	public void DestroyCar(GameObject go)
	{
		// Removing the car from the list frees a slot for a new spawn at the next check.
		civCars.Remove(go);
		Destroy(go);
	}
}
