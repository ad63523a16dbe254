using UnityEngine;

public class GunCS : MonoBehaviour
{
	// Slots 0 to 5, each weapon with the ParticleSystem of its fire.
	public GameObject[] weapons;
	int selected;

	public void SelectWeapon(int slot)
	{
		selected = slot;
		for (int i = 0; i < weapons.Length; i++)
		{
			weapons[i].SetActive(i == slot);
		}
	}

	public void shoot(bool fire)
	{
		ParticleSystem shot = weapons[selected].GetComponent<ParticleSystem>();
		if (fire)
			shot.Play();
		else
			shot.Stop();
	}
}
