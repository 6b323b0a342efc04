using UnityEngine;

//The GotHit receiver on an enemy: MeleeHandler sends GotHit with its damage, and at 0 health the enemy goes.
public class EnemyHealth : MonoBehaviour {

public float health = 100;

void GotHit(float damage) {
	health -= damage;
	if(health <= 0) Destroy(gameObject);
}

}
