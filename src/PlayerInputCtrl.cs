using UnityEngine;

public class PlayerInputCtrl : MonoBehaviour
{
	// PlayerCtrl sets isFly; SwitchCamera and the camera read it.
	public static bool isFly;
	// The rope request: the rope button sets it, RopeRay reads and clears it.
	public static bool isRope;

	// The on-screen controls, hidden while on a rope.
	public GameObject playerUIController;
	// The button of each weapon, by its index (0 bat, 2 gun).
	public GameObject[] weaponButtons;

	public void RopeBtnPressed()
	{
		isRope = true;
	}

	// A picked-up weapon becomes available: its button shows.
	public void GetWeapon(int weapon)
	{
		weaponButtons[weapon].SetActive(true);
	}
}
