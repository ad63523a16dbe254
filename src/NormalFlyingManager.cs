/*
 * Tracks the player's normal-flight phase in currentNFS and reacts to state callbacks. Takeoff and
 * the first landing each spawn a two-second burst, and the wing effects turn on at takeoff and off
 * at landing. LateUpdate eases playerMesh toward the playerMeshTo[1] pose in every state except
 * FlyingForward. While flying forward, each OnFlyForwardState call steps the mesh toward
 * playerMeshTo[0].
 */
using UnityEngine;

public class NormalFlyingManager : MonoBehaviour {
	public enum NormalFlyState
	{
		Normal,
		StartFly,
		FlyingUp,
		FlyingForward,
		FlyIdle,
		FlyingBackward,
		Landing
	};
	public NormalFlyState currentNFS;
	public GameObject flyEffectL, flyEffectR, startFlyEffect;
	public ParticleSystem leftPS;
	public ParticleSystem rightPS;
	public FloatObjectInAir floatOIA;

	private Quaternion rotateTo;

	public Transform playerMesh;
	/// <summary>
	/// Index 0 is the forward-flight pose and index 1 the default pose, so at least two entries are
	/// required.
	/// </summary>
	public Transform[] playerMeshTo;
	private SmoothCameraFollowBumper playerCamera;
	public bool IsOffsetSet;
	public bool IsFirstLandHit = true;
	Vector3 tempPos;

	private Quaternion targetRotation;

	RaycastHit hitInfo;

	void Start () 
	{
		currentNFS = NormalFlyState.Normal;
		playerCamera = FindObjectOfType<SmoothCameraFollowBumper>();
	}

	void Update () 
	{
	}

	void LateUpdate()
	{
		// Using Time.deltaTime as the Slerp fraction eases the mesh in: at 60 fps each frame
		// covers about 1/60 of the remaining angle, so it approaches the pose without snapping.
		if(currentNFS != NormalFlyState.FlyingForward)
			playerMesh.rotation = Quaternion.Slerp(playerMesh.rotation, playerMeshTo[1].rotation, Time.deltaTime);
	}

	public void OnNormalFlyState()
	{
		floatOIA.enabled = false;
		IsOffsetSet = false;
		currentNFS = NormalFlyState.Normal;
	}

	public void OnStartFlyState()
	{
		// Takeoff only starts from Normal, so repeated calls mid-flight spawn no extra bursts.
		if(currentNFS != NormalFlyState.Normal)
			return;
		
		currentNFS = NormalFlyState.StartFly;
		GameObject fe = Instantiate(startFlyEffect, transform.position, Quaternion.Euler(-90f,0,0)) as GameObject;
		Destroy(fe, 2f);
		flyEffectL.SetActive(true);
		flyEffectR.SetActive(true);
		// Re-armed here so the next landing plays its effect once.
		IsFirstLandHit = true;
	}

	public void OnFlyUpState()
	{
		floatOIA.enabled = false;
		IsOffsetSet = false;
	}

	public void OnFlyForwardState()
	{
		floatOIA.enabled = false;
		IsOffsetSet = false;

		// Only one Slerp step happens per call, so the mesh turns only as often as this method is
		// called.
		playerMesh.rotation = Quaternion.Slerp(playerMesh.rotation, playerMeshTo[0].rotation, Time.deltaTime);
		currentNFS = NormalFlyState.FlyingForward;
	}

	public void OnFlyIdleState()
	{
		currentNFS = NormalFlyState.FlyIdle;
	}

	public void OnFlyBackwardState()
	{
		
	}

	public void OnFlyLandingState()
	{
		// Later landing calls skip the effect until OnStartFlyState re-arms the flag. The burst is
		// placed 0.5 below the player and turned to +90 on X, the opposite of the takeoff burst.
		if(IsFirstLandHit)
		{
			IsFirstLandHit = false;
			GameObject fe = Instantiate(startFlyEffect, new Vector3(transform.position.x, transform.position.y-0.5f, transform.position.z), Quaternion.Euler(90f,0,0)) as GameObject;
			Destroy(fe, 2f);
			flyEffectL.SetActive(false);
			flyEffectR.SetActive(false);
		}
		currentNFS = NormalFlyState.Landing;
	}

	/// <summary>
	/// Points the follow camera at another transform. It is private and has no caller here.
	/// </summary>
	void SetCamTarget(Transform target)
	{
		playerCamera.target = target;
	}

}
