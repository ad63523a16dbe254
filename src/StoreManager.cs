/*
 * Keeps spin, cash and missile counts in PlayerPrefs; each add takes a signed amount, so
 * consumeSpin lowers TotalSpins by adding -1.
 */
using UnityEngine;

public class StoreManager : MonoBehaviour
{
	// DailySpinUIController seeds "TotalSpins" on the first run.
	public int GetTotalSpins()
	{
		return PlayerPrefs.GetInt("TotalSpins");
	}

	public void consumeSpin()
	{
		addSpins(-1);
	}

	public void addSpins(int spins)
	{
		PlayerPrefs.SetInt("TotalSpins", GetTotalSpins() + spins);
	}

	public void addCash(int cash)
	{
		Constants.SetTotalCash(cash);
	}

	public void addMissile(int missiles)
	{
		Constants.SetTotalMissile(missiles);
	}
}
