using UnityEngine;

/// <summary>
/// The player's totals, kept in PlayerPrefs. The Set methods add a signed amount: rewards pass a
/// positive one and purchases the negative price.
/// </summary>
public static class Constants
{
	public static int GetTotalCash()
	{
		return PlayerPrefs.GetInt("TotalCash");
	}

	public static void SetTotalCash(int amount)
	{
		PlayerPrefs.SetInt("TotalCash", GetTotalCash() + amount);
	}

	public static void SetTotalMissile(int amount)
	{
		PlayerPrefs.SetInt("TotalMissile", PlayerPrefs.GetInt("TotalMissile") + amount);
	}

	// Music is on unless the player turned it off.
	public static bool isMusicOn()
	{
		return PlayerPrefs.GetInt("Music", 1) == 1;
	}
}
