/*
 * Damages colliders that stay in the trigger by sending Damage upward.
 */
using UnityEngine;

public class SimpleFire : MonoBehaviour {
	float lastDamageTime;
	[SerializeField] int damage = 10;
	[SerializeField] float damageDelay = 1.0f;
	
	void OnTriggerStay(Collider other) {
		DoDamage(other);
	}
	
	
	void  DoDamage ( Collider other  ){
		// One timer serves all colliders: a hit at 2.0 with a delay of 1 blocks every hit until
		// after 3.0.
		if (Time.time > (lastDamageTime + damageDelay)) {
			other.SendMessageUpwards("Damage", damage);
			lastDamageTime = Time.time;
		}
	}
}
