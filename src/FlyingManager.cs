using UnityEngine;

/// <summary>
/// The flight along a rope: while Flying it moves its object toward PlayerCtrl.targetPosition, which
/// RopeRay sets; on arrival the rope ends and the controls show again.
/// </summary>
public class FlyingManager : MonoBehaviour
{
	public State state = State.Idle;
	public float speed = 10f;
	public RopeRay ropeRay;

	public void SetState(State newState)
	{
		state = newState;
	}

	void Update()
	{
		if (state != State.Flying)
			return;
		transform.position = Vector3.MoveTowards(transform.position, PlayerCtrl.targetPosition, speed * Time.deltaTime);
		if (Vector3.Distance(transform.position, PlayerCtrl.targetPosition) < 0.01f)
		{
			state = State.Idle;
			ropeRay.EndFlying();
			RopeController.isRopeCreated = false;
			PlayerInputCtrl.isRope = false;
			FindObjectOfType<PlayerInputCtrl>().playerUIController.SetActive(true);
		}
	}
}
