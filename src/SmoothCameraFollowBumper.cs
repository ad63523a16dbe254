using UnityEngine;
using System.Linq;
using System.Collections;

/// <summary>
/// Camera that follows and rotates around the target (with bumper)
/// Usage - attach to main camera, specify target transform.
/// </summary>

public class SmoothCameraFollowBumper : MonoBehaviour {
	public Transform target;
	[SerializeField] Vector3 targetLookAtOffset;
	[SerializeField] Vector3 bumperRayOffset;
	[SerializeField] float distance = 3f;
	[SerializeField] float height = 1f;
	[SerializeField] float damping = 5f;
	[SerializeField] bool smoothRotation = true;
	[SerializeField] float rotationDamping = 10f;
	[SerializeField] float bumperDistanceCheck = 2.5f;	// length of ray from target to position camera
	[SerializeField] float bumperCameraHeight = 1f;		// adjust camera height while bumping

	void Awake()
    {
	}

	void OnEnable()
	{
		StartCoroutine (CameraSetup ());
	}

	/// <summary>
	/// Once a target exists, waits half a second and then snaps the camera onto the CameraLookAt
	/// object's position.
	/// </summary>
	IEnumerator CameraSetup(){
		while(GameObject.FindGameObjectWithTag("CameraLookAt") == null){
			yield return null;
		}
		while(target == null){
			target = GameObject.FindGameObjectWithTag("CameraLookAt").transform;
		}
		yield return new WaitForSeconds (.5f);
		transform.position = GameObject.FindGameObjectWithTag ("CameraLookAt").transform.position;
	}

	void OnDisable()
	{
		// Clearing the target makes the next OnEnable search for it again.
		target = null;
	}

	void FixedUpdate()
	{   
		// CameraSetup may still be waiting for the target.
		if (target == null)
			return;

		// calculate the current & target rotations
		Vector3 wantedPosition = target.TransformPoint(0, height, -distance);
		RaycastHit hitinfo;
		Vector3 backward = target.TransformDirection (-1 * Vector3.forward);
		// The ray is cast backwards from the target's offset point. Any hit other than the target
		// within bumperDistanceCheck pulls the camera to the hit point.
		if ( Physics.Raycast (target.TransformPoint (bumperRayOffset), backward , out hitinfo, bumperDistanceCheck) && hitinfo.transform != target) 
		{
            print("Is Fly : " + PlayerInputCtrl.isFly);
            // While flying, the rest of the step is skipped, so the camera neither moves nor
            // turns.
            if (PlayerInputCtrl.isFly)
            {                return;
            }
			wantedPosition.x = hitinfo.point.x;
			wantedPosition.z = hitinfo.point.z;             
			// Inside FixedUpdate, deltaTime is the fixed step. At 0.02 s and damping 5 the factor
			// is 0.1, so the height stays close to the hit point plus bumperCameraHeight.
			wantedPosition.y = Mathf.Lerp(hitinfo.point.y + bumperCameraHeight, wantedPosition.y, Time.deltaTime * damping);	// adjust height of the camera to account for rigidbody moves.. ground to start jump, air to land
		}

		// move towards the wanted position
		transform.position = Vector3.Lerp (transform.position, wantedPosition, Time.deltaTime * damping);

		// Look at target
		Vector3 lookPosition = target.TransformPoint(targetLookAtOffset);
        if (smoothRotation)
		{	
			// Uses target.up as the up vector, so the camera rolls with the target.
			Quaternion rotation = Quaternion.LookRotation (lookPosition - transform.position, target.up);			
			transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * rotationDamping);
        }
		else
			transform.rotation = Quaternion.LookRotation (lookPosition - transform.position, target.up);
	}
}
