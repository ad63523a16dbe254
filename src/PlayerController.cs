using UnityEngine;

// The player's vehicle, tagged VehiclePlayer, on its root object.
public class PlayerController : MonoBehaviour
{
	public int health = 100;

	public void TakeDamage(int damage)
	{
		if (health <= 0)
			return;
		health -= damage;
		print(name + " health " + health);
		if (health <= 0)
			FindObjectOfType<UIManager>().GameOver();
	}
}
