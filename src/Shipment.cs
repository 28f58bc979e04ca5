using UnityEngine;
using Gamelogic.Extensions;

public class Shipment : MonoBehaviour {

	[SerializeField]
	float destroyDelay = 5;

	public GameObject ropes;

	public ParticleSystem particles;

	enum State : int
	{
		Wait = 0,
		Pick,
		InTaxi,
		Drop
	}

	StateMachine<State> state;
	float pickDropStartTime;

	Transform mount;

	float rotateMax = 360;
	float upSpeed = 1f;

	Transform destination;

    /// <summary>
    /// Callback that invoke when player picks up the shipment
    /// </summary>
    System.Action cbPickedUp;
	System.Action cbDelivered;

	/// <summary>
	/// Register a callback that invokes when player picks up the shipment
	/// </summary>
	public void RegisterPickedUpCallback(System.Action cb)
	{
		cbPickedUp += cb;
	}
	public void RegisterDeliveryCallback(System.Action cb)
	{
		cbDelivered += cb;
	}

	void Start()
	{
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
		ropes.SetActive(false);
		SetPhysics(true);
		if(destination!=null)
			transform.position = new Vector3(destination.position.x, destination.position.y + 5, destination.position.z);
	}

    void OnPickDropStart()
    {
		ropes.SetActive(false);
		SetPhysics(false);

		pickDropStartTime = Time.time;

		if(particles.isPlaying)
			particles.Stop();

		particles.Play();
    }

    void OnPickUpdate()
    {
		Move();

		// если долго тянется - просто вернется в такси
		if (pickDropStartTime + 1 < Time.time)
		{
			if (cbPickedUp != null) cbPickedUp();
			state.CurrentState = State.InTaxi;
		}
    }

    void OnDropUpdate()
    {
		Move();
        if (pickDropStartTime + 1 < Time.time)
		{
			if (cbDelivered != null) cbDelivered();
			state.CurrentState = State.Wait;
			Destroy(gameObject, destroyDelay);

			// уничтожение врага вместе с кейсом
			Destroy(GameObject.FindGameObjectWithTag("Enemy"), destroyDelay);
		}
    }

    void OnInTaxiStart()
    {
		ropes.SetActive(true);
		SetPhysics(false);
		transform.parent=mount;
		transform.localPosition=new Vector3(0,0,0.188f);
		transform.localRotation=Quaternion.Euler(90,0,0);
	}

    void OnInTaxiEnd()
    {
        transform.parent = null;
    }

	void Move()
	{
		transform.position+=Vector3.up*upSpeed*Time.deltaTime;
	}

	void SetPhysics(bool state)
	{
		foreach(Collider col in GetComponentsInChildren<Collider>())
		{
			col.enabled=state;
		}
		GetComponent<Rigidbody>().isKinematic= !state;
	}

	/// <summary>
    /// Send the shipment to the taxi
    /// </summary>
    public void Sit(Transform where)
    {
		mount=where;
		state.CurrentState = State.Pick;
    }

    /// <summary>
    /// When taxi in destination point, the shipment is unloaded at the destination.
    /// </summary>
    /// <param name="where">Exit point</param>
    public void MoveOut(Transform where)
    {
		destination=where;
		state.CurrentState = State.Drop;
    }

}
