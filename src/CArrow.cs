/*
 * Pooled arrow: Fire loads its hit data and aims it at 12 units per second; after two seconds
 * Update returns it to the pool.
 */
using UnityEngine;

public class CArrow : MonoBehaviour {
	public CDamageData damageData = new CDamageData();
	Vector3 velocity;
	float life;

	public void Fire(Vector3 target, decimal damage) {
		damageData.damage = damage;
		damageData.level = 1;
		damageData.direction = 1;
		velocity = (target - transform.position).normalized * 12f;
		life = 2f;
	}

	void Update() {
		transform.position += velocity * Time.deltaTime;
		if((life -= Time.deltaTime) <= 0) CObjectPool.instance.ReturnObject(gameObject);
	}
}
