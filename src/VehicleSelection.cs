using UnityEngine;

public class VehicleSelection : MonoBehaviour
{
	// The lock shown over vehicles 1 to 4.
	public GameObject[] locks;

	void Start()
	{
		VehicleUI();
	}

	/// <summary>
	/// PopUp writes "VehicleBuy_N" as 0 when vehicle N is bought; it stays locked while the key is missing.
	/// </summary>
	public void VehicleUI()
	{
		for (int i = 0; i < locks.Length; i++)
		{
			locks[i].SetActive(PlayerPrefs.GetInt("VehicleBuy_" + (i + 1), 1) != 0);
		}
	}
}
