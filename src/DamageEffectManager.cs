/*
 * Deals damage to whatever it collides with, based on that object's tag. Each hit that counts
 * calls the target's own damage method with a fixed amount: 100 for Enemy, 5 for FighterPlayer and
 * 1 for VehiclePlayer. It then spawns the Effect prefab at the first contact point, plays a random
 * clip from HitSounds and destroys the effect after two seconds.
 */
using UnityEngine;

public class DamageEffectManager : MonoBehaviour {

    public GameObject Effect;
    AudioSource aSource;
	public float damageValue = 25;
    void Start()
    {
        // Looks up the AudioSource on the hierarchy's root object; every hit branch below plays
        // its sound through it.
        if (transform.root.GetComponent<AudioSource>())
        {
            aSource = transform.root.GetComponent<AudioSource>();
        }
    }

	void Update () {
	
	}

    public AudioClip[] HitSounds;


    void OnCollisionEnter(Collision Other)
    {
        // Only the first contact point is used, as the spawn position for the hit effect.
        ContactPoint contact = Other.contacts[0];

        Debug.Log("Outer : Other Name : " + Other.gameObject.name + " Hit with : " + this.gameObject.name);
        if (Other.gameObject.tag == "Enemy")
        {
            Debug.Log("Other Name : " + Other.gameObject.name + " Hit with : " + this.gameObject.name);
            Other.gameObject.GetComponent<Gangster>().Damage(100);

            GameObject e = Instantiate(Effect, contact.point, Quaternion.identity) as GameObject;
            // Random.Range with int bounds excludes the upper bound, so with 3 clips the index is
            // 0, 1 or 2.
            aSource.PlayOneShot(HitSounds[Random.Range(0, HitSounds.Length)]);
            Destroy(e, 2f);
        }
        if (Other.gameObject.tag == "FighterPlayer")
        {
            // Colliders tagged Foot or RHand deal no damage to a FighterPlayer and spawn no effect
            // or sound.
            if (this.gameObject.tag == "Foot")
            {
                return;
            }
            if (this.gameObject.tag == "RHand")
            {
                return;
            }
            Other.gameObject.GetComponent<PlayerCtrl>().Damage(5);
            GameObject e = Instantiate(Effect, contact.point, Quaternion.identity) as GameObject;
            aSource.PlayOneShot(HitSounds[Random.Range(0, HitSounds.Length)]);
            Destroy(e, 2f);
        }
        if (Other.gameObject.tag == "VehiclePlayer")
        {
            // PlayerController is fetched from the root of the hit object, so a hit on any child
            // collider of the vehicle damages it.
            Other.gameObject.transform.root.gameObject.GetComponent<PlayerController>().TakeDamage(1);
            GameObject e = Instantiate(Effect, contact.point, Quaternion.identity) as GameObject;
            aSource.PlayOneShot(HitSounds[Random.Range(0, HitSounds.Length)]);
            Destroy(e, 2f);
        }
    }
}
