using UnityEngine;
using System.Collections;

/// <summary>
/// The spin wheel: eight slots of 45 degrees. ChoiceRandom picks a slot, turns the wheel to land on it,
/// then reports it to the spin screen.
/// </summary>
public class DailyBonusController : MonoBehaviour
{
	public DailySpinUIController uiController;
	public float spinTime = 4f;

	public void ChoiceRandom(bool freeSpin)
	{
		int choice = Random.Range(1, 9);
		StartCoroutine(Spin(choice, freeSpin));
	}

	IEnumerator Spin(int choice, bool freeSpin)
	{
		float angle = 360f * 5 + (choice - 1) * 45f;
		for (float t = 0; t < spinTime; t += Time.deltaTime)
		{
			// Eases out, so the wheel slows down before it stops.
			float k = 1 - (1 - t / spinTime) * (1 - t / spinTime);
			transform.rotation = Quaternion.Euler(0, 0, -angle * k);
			yield return null;
		}
		transform.rotation = Quaternion.Euler(0, 0, -angle);
		uiController.spinComplete(choice, freeSpin);
	}
}
