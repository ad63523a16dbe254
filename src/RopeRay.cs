/*
 * Casts a ray from this object's camera every frame against the "RopeArea" layer. When a rope has
 * been requested, none exists yet and the hit is tagged "Building", it anchors a rope there. It
 * then sends the player toward a point 1.5 below the hit and switches every FlyingManager to
 * Flying. While IsFly is set, the LineRenderer's start follows the player and its end stays at the
 * hit point until EndFlying hides it. The static RopeController.isRopeCreated flag blocks a second
 * rope until something clears it.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[RequireComponent(typeof(LineRenderer))]
[RequireComponent(typeof(Rigidbody))]
public class RopeRay : MonoBehaviour {
	public Material lineMat;
	public MotionBlur motionBlurEffect;
	public static bool IsRope = false;
	private Transform lineStartPoint;
	public bool IsFly = false;
	public LineRenderer line;

	[SerializeField] private GameObject hitPointObj = null;
	private int ropableMask = 0;
	private Vector3 targetPoint;
	private GameObject tempObject;

	void Start () {
		motionBlurEffect.enabled = false;
		// Clears the shared flag on start so a rope can be created in this scene.
		RopeController.isRopeCreated = false;
		ropableMask = LayerMask.GetMask ("RopeArea");
		line = GetComponent<LineRenderer>();
		line.enabled = false;
	}

	void OnEnable()
	{
	}

	void Update () {
		// Viewport (0.5, 0.7) is horizontally centred and 70% up the screen. The ray reaches 200
		// units.
		Ray ray = gameObject.GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5F, 0.7F, 0));
		RaycastHit hit;

		if (Physics.Raycast (ray, out hit, 200, ropableMask)) {
			// An "IgnoreRay" hit returns early, which also skips the line-follow update for that
			// frame.
			if(hit.transform.gameObject.tag ==  "IgnoreRay")
			{
				return;
			}

			if(PlayerInputCtrl.isRope && !RopeController.isRopeCreated && hit.collider.tag == "Building")
			{
				SetDestination(hit.point);
				SetLine(hit.point);
				// Together with the marker from SetDestination, two markers appear: one 1.5 below
				// the hit and this one exactly at it.
				GameObject ropeHitPoint = Instantiate(hitPointObj, hit.point, Quaternion.identity) as GameObject;
				ropeHitPoint.name = "Rope Hit Point";

				// targetPoint was filled by SetDestination just above, so the call order matters.
				PlayerCtrl.targetPosition = targetPoint;
				PlayerCtrl.targetTransform = hit.transform;
				GameObject playerF = GameObject.Find("Fighter Player");
				if(playerF)
				{
					lineStartPoint = playerF.transform;
					// The agent is turned off before StartFlying so it stops driving the player's
					// transform during flight.
					playerF.GetComponent<NavMeshAgent>().enabled = false;
					playerF.GetComponent<PlayerCtrl>().StartFlying();
				}
				else
				{
					Debug.Log("Player not founded.... at rope draw call...");
				}

				FindObjectOfType<PlayerInputCtrl>().playerUIController.SetActive(false);

				motionBlurEffect.enabled = true;
				motionBlurEffect.blurAmount = 0.6f;

				// Setting the flag makes later frames skip this branch, so one request anchors one
				// rope.
				RopeController.isRopeCreated = true;
				SetState();
			}
			else if (RopeController.isRopeCreated && hit.collider.tag == "Building") {
			}
		} 
		else 
		{
			// Aiming away from every rope area drops the request, so the player has to ask again
			// while aiming at one.
			PlayerInputCtrl.isRope = false;
		}

		if(IsFly)
		{
			Flying(lineStartPoint.position);
		}
	}

	System.Collections.IEnumerator SetRopeValue()
	{
		yield return new WaitForSeconds(0.5f);
		RopeController.isRopeCreated = true;
		SetState();
		StopCoroutine(SetRopeValue());
	}

	private void DrawLines(Vector3 sPosition, Vector3 ePosition, Color color, float duration = 0.05f)
	{
		GameObject myLine = new GameObject();
		myLine.transform.position = sPosition;
		myLine.AddComponent<LineRenderer>();
		LineRenderer lr = myLine.GetComponent<LineRenderer>();
		lr.material = lineMat;
		lr.SetWidth(0.05f, 0.05f);
		lr.SetPosition(0, sPosition);
		lr.SetPosition(1, ePosition);
		Destroy(myLine, duration);
	}

	private void SetLine(Vector3 endPos)
	{
		// Point 1 holds the anchor. Point 0 is rewritten every frame by Flying while IsFly is
		// true.
		IsFly = true;
		line.enabled = true;
		line.SetPosition(1, endPos);
	}
	private void Flying(Vector3 startPos)
	{
		line.SetPosition(0,startPos);
	}
	public void EndFlying()
	{
		IsFly = false;
		gameObject.GetComponent<LineRenderer>().enabled = false;
		if(line)
		{
			line.enabled = false;
		}
	}

	/// <summary>
	/// For a hit at (10, 20, 5) the target becomes (10, 18.5, 5), and a marker is spawned there.
	/// </summary>
	public void SetDestination(Vector3 destination)
	{
		targetPoint.x = destination.x;
		targetPoint.y = destination.y - 1.5f;
		targetPoint.z = destination.z;
		Instantiate (hitPointObj, targetPoint, Quaternion.identity);
	}

	private void SetState()
	{
		// Every FlyingManager found gets State.Flying. If none exist, only a log message is
		// written.
		FlyingManager[] flyingManagers = FindObjectsOfType<FlyingManager>();
		if(flyingManagers.Length > 0)
		{
			foreach (FlyingManager item in flyingManagers)
			{
				item.SetState(State.Flying);
			}
		}
		else
		{
			Debug.Log("Flying Manager Null reference");
		}
	}
}
