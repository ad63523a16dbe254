/*
 * An enemy's health: Damage lowers it and, at zero, destroys the enemy two seconds later; later
 * hits are ignored.
 */
using UnityEngine;

// An enemy, tagged Enemy.
public class Gangster : MonoBehaviour
{
	public int health = 100;

	public void Damage(int damage)
	{
		if (health <= 0)
			return;
		health -= damage;
		print(name + " health " + health);
		if (health <= 0)
		{
			print(name + " is dead");
			Destroy(gameObject, 2.0f);
		}
	}
}
