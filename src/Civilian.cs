using UnityEngine;
using System;
using Gamelogic.Extensions;

public class Civilian : MonoBehaviour
{
    [SerializeField]
    float destroyDelay = 5;
	
	enum State : int
	{
		Wait=0,
		Pick,
		InTaxi,
		Drop
	}

	StateMachine<State> state;
	float pickDropStartTime;

	//	Куда ему двигаться, и дергать животными
	Vector3 destination;

	//	Поворачиваться будем на эту скорость
	const float rotationSpeed = 5;
	float moveSpeed = 3;

	Animator animator;

	/// <summary>
	/// Callback that invoke when player picks up the Civilian
	/// </summary>
	System.Action cbPickedUp;
	/// <summary>
	/// Register a callback that invokes when player picks up the Civilian 
	/// </summary>
	public void RegisterPickedUpCallback(System.Action cb)
	{
		cbPickedUp += cb;
	}

	void Start()
	{
		animator=GetComponent<Animator>();

		state = new StateMachine<State>();
		state.AddState(State.Wait, OnWaitStart);
		state.AddState(State.Pick, OnPickDropStart, OnPickUpdate);
		state.AddState(State.InTaxi, OnInTaxiStart, null, OnInTaxiEnd);
		state.AddState(State.Drop, OnPickDropStart, OnDropUpdate);
		state.CurrentState = State.Wait;
	}

	void Update()
	{
		state.Update();
	}

    void OnWaitStart()
    {
		animator.SetBool("Run",false);
    }

    void OnPickDropStart()
    {
		animator.SetBool("Run",true);

		pickDropStartTime = Time.time;
    }

    void OnPickUpdate()
    {
		Move();

        // если долго тянется - просто вернется в такси
		if (pickDropStartTime + 5 < Time.time)
		{
			if (cbPickedUp != null) cbPickedUp();
			state.CurrentState = State.InTaxi;
		}
    }

    void OnDropUpdate()
    {
		if ((destination - transform.position).sqrMagnitude < 0.25f || pickDropStartTime + 5 < Time.time)
		{
			state.CurrentState = State.Wait;
			Destroy(gameObject, destroyDelay);
		}
		else
			Move();
    }

    void OnInTaxiStart()
    {
        gameObject.SetActive(false);
    }

    void OnInTaxiEnd()
    {
        gameObject.SetActive(true);
    }

    void Move()
    {
        Vector3 direction = Vector3.ProjectOnPlane(destination - transform.position, Vector3.up);
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * rotationSpeed);
		float distance = Mathf.Min(direction.magnitude, Time.deltaTime * moveSpeed);
		transform.position += direction.normalized * distance;
    }

	void EnableCollider()
	{
		GetComponent<BoxCollider>().enabled=true;
		GetComponent<Rigidbody>().isKinematic=false;
	}

	void OnTriggerEnter(Collider other)
	{
		// если мы не едем и не отдаемся
		if (state.CurrentState != State.Pick) return;
		// если это не машина игрока - пропускаем
		if (!other.transform.root.CompareTag("Player")) return;

		if (cbPickedUp != null) cbPickedUp();
		state.CurrentState=State.InTaxi;
	}

    /// <summary>
    /// Send him to the taxi
    /// </summary>
    public void Sit(Vector3 position)
    {
        destination = position;
		state.CurrentState = State.Pick;
    }

    /// <summary>
    /// When taxi in destination point, he will move out from taxi and go to his destination.
    /// </summary>
    /// <param name="position">Exit point</param>
    public void MoveOut(Vector3 position)
    {
		Ray ray = new Ray(transform.position + Vector3.up * 0.5f, position - transform.position + Vector3.up * 0.5f);
		RaycastHit[] hits = Physics.RaycastAll(ray.origin + ray.direction * 10, transform.position - position, 10);
		foreach(RaycastHit hit in hits)
		{
			if (hit.transform.root.CompareTag("Player"))
			{
				transform.position = hit.point - ray.direction * 0.5f;
				transform.position = new Vector3(transform.position.x, position.y, transform.position.z);
				break;
			}
		}

        destination = position;
		// отключаем коллайдер, чтобы не сбить спавнер
		GetComponent<BoxCollider>().enabled=false;
		GetComponent<Rigidbody>().isKinematic=true;
		Invoke("EnableCollider", 1);
		state.CurrentState = State.Drop;
    }
}
