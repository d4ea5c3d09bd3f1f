using UnityEngine;

// The base ("GemStone") with its bow tower.
public class CBase : MonoBehaviour {
	public decimal hp, maxHp, towerDamage;
	float shotTime = 1f;

	public void SetDamage(CDamageData dd) {
		hp -= dd.damage;
	}

	// The lich curses everything tagged Player; the base has nothing to stop.
	void Curse(float t) {
	}

	void Update() {
		if((shotTime -= Time.deltaTime) > 0) return;
		shotTime = 1f;
		GameObject t = CContainerUtil.FindNearest("Enemy", transform.position.x, 20f);
		if(t == null) return;
		GameObject arrow = CObjectPool.instance.GetObject(Resources.Load("Prefabs/Bullet/arrow"), transform.position + new Vector3(0, 0.5f, -1), Quaternion.identity);
		arrow.GetComponent<CArrow>().Fire(t.transform.position, towerDamage);
	}
}
