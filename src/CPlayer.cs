/*
 * Player unit: Start copies its CUnit stats, Update walks right while no enemy is in range and x
 * is under 8, and the unit acts once per attackTime unless cursed.
 */
using UnityEngine;

public class CPlayer : MonoBehaviour {
	public int unitIndex;
	public decimal hp, maxHp;

	decimal damage;
	float speed, range, attackTime, attackWait, curseTime;
	CDamageData dd = new CDamageData();

	void Start() {
		CUnit u = CCommon.unitList[unitIndex];
		// CUnit.defense serves as the unit's hit points.
		hp = maxHp = u.defense;
		damage = u.damage;
		speed = u.speed;
		range = u.range;
		attackTime = u.attackTime;
		dd.level = u.level;
		dd.direction = 1;
	}

	void Update() {
		float dt = Time.deltaTime;
		attackWait -= dt;
		curseTime -= dt;
		GameObject e = CContainerUtil.FindNearest("Enemy", transform.position.x, range);
		if(e == null && transform.position.x < 8) transform.position += new Vector3(speed * dt, 0, 0);
		if(attackWait > 0 || curseTime > 0) return;

		// Index 4 heals, index 1 attacks with Slow, index 7 also curses its target for 3 seconds,
		// and the rest send plain SetDamage.
		if(unitIndex == 4) {
			// The priest heals the weakest unit in reach instead of attacking.
			CPlayer w = null;
			foreach(GameObject g in CContainerUtil.FindGameObjectsWithTag("Player")) {
				CPlayer p = g.GetComponent<CPlayer>();
				if(p != null && p.hp < p.maxHp && Mathf.Abs(g.transform.position.x - transform.position.x) <= range && (w == null || p.hp < w.hp))
					w = p;
			}
			if(w == null) return;
			w.hp += damage;
			if(w.hp > w.maxHp) w.hp = w.maxHp;
			CEffectManager.instance.CreateEffect(enumEffect.heal, w.transform.position, Vector3.one, 0.5f, null);
		} else {
			if(e == null) return;
			dd.damage = damage;
			if(unitIndex == 1) {
				e.SendMessage("Slow", dd);
			} else {
				e.SendMessage("SetDamage", dd);
				if(unitIndex == 7) e.SendMessage("Curse", 3f);
			}
		}
		// The wait resets only after an action, so a unit with no target tries again next frame.
		attackWait = attackTime;
	}

	public void SetDamage(CDamageData d) {
		if(hp <= 0) return;
		hp -= d.damage;
		if(hp > 0) return;
		Destroy(gameObject);
		CSoundManager.instance.Create(enumSound.dieUnit, transform.position);
	}

	public void Curse(float t) {
		curseTime = t;
	}
}
