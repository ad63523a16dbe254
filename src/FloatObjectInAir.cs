/*
 * Bobs the object up and down on a sine wave around a stored base point, unless a downward ray
 * hits a "Floor" collider less than 5 units away. OnEnable sets the base 0.5 below the current
 * position, and SetOffSetPos moves it to the current position.
 */
using UnityEngine;
using System;

public class FloatObjectInAir : MonoBehaviour {
	RaycastHit hitInfo;
	[Range(0f, 25f)]
	public float degreesPerSecond = 15f;
	[Range(0f, 5f)]
	public float amplitude = 0.5f;
	[Range(0f, 5f)]
	public float frequency = 1f;

	Vector3 posOffset = new Vector3 ();
	Vector3 tempPos = new Vector3 ();
	// Use this for initialization
	void Start () {

	}
	void OnEnable(){
		posOffset = new Vector3 (transform.position.x, (transform.position.y-0.5f), transform.position.z);
	}
	void Update()
	{
		if (Physics.Raycast (transform.position, -transform.up, out hitInfo, 100)) {


			if (hitInfo.collider.tag == "Floor" && Vector3.Distance (hitInfo.collider.transform.position, transform.position) < 5) {
				return;
			} else {
				tempPos = posOffset;
				// With frequency 1 the sine repeats every 2 seconds, and amplitude 0.5 moves y
				// between base-0.5 and base+0.5.
				tempPos.y += Mathf.Sin (Time.fixedTime * Mathf.PI * frequency) * amplitude;

				transform.position = tempPos;
			}

		}
	}

	public void SetOffSetPos(){
		posOffset = transform.position;
		Debug.Log ("Set Offset Pos...");
	}


}
