/*
 * Base monster behaviour that subclasses can override. Start scales the prefab stats, and Update
 * runs the timers and calls Update_Custom, which walks left or attacks the nearest target carrying
 * enemyTag. Hits, skills and unit effects arrive by SendMessage name (SetDamage, Frozen, Slow,
 * Tornado, Curse). The position field is the working position and is copied to the transform each
 * frame, so knockback edits it rather than the transform.
 */
using UnityEngine;

public class CMonster : MonoBehaviour {
	public decimal hp, maxHp = 50, damage = 5;
	public int level;
	public float speed = 0.8f, pushFactor = 1f, range = 0.8f, attackTime = 1f;
	public bool isBoss;
	public Vector3 position;
	public float direction = -1;
	public string enemyTag = "Player";
	public CDamageData damageData = new CDamageData();

	float attackWait, frozenTime, slowTime, curseTime, normalSpeed;

	// Prefab stats grow with the stage and the difficulty (not in the dungeon).
	protected virtual void Start() {
		// Example: stage 11 on hard gives (1 + 1.5) × (1 + 2) = 7.5, so a 50 hp prefab starts with
		// 375.
		decimal k = (1 + 0.15m * (CCommon.curStage - 1)) * (1 + (CCommon.isDungeonMode ? 0 : (int)CCommon.difficulty));
		maxHp *= k;
		damage *= k;
		hp = maxHp;
		level = CCommon.curStage;
		position = transform.position;
	}

	void Update() {
		float dt = Time.smoothDeltaTime;
		curseTime -= dt;
		if(slowTime > 0 && (slowTime -= dt) <= 0) speed = normalSpeed;
		if(frozenTime > 0) frozenTime -= dt;
		else Update_Custom();
		// Nothing walks past the base (bosses never stop by themselves).
		if(position.x < -6.4f) position.x = -6.4f;
		transform.position = position;
	}

	protected virtual void Update_Custom() {
		GameObject t = CContainerUtil.FindNearest(enemyTag, position.x, range);
		if(t == null) {
			position.x -= speed * Time.smoothDeltaTime;
			return;
		}
		if((attackWait -= Time.smoothDeltaTime) > 0 || curseTime > 0) return;
		attackWait = attackTime;
		damageData.damage = damage;
		damageData.level = level;
		damageData.direction = direction;
		t.SendMessage("SetDamage", damageData);
	}

	public virtual void SetDamage(CDamageData dd) {
		// Ignores hits after death so that the reward code below runs once.
		if(hp <= 0) return;
		hp -= dd.damage;
		position.x += dd.direction * pushFactor * 0.2f;
		if(hp > 0) return;
		Destroy(gameObject);
		CItemManager.instance.CreateGold(position, CCommon.goldDrop);
		CSoundManager.instance.Create(enumSound.dieMonster, position);
		CCommon.IncDailyQuest(1);
		if(CCommon.isDungeonMode) CCommon.dungeonScore += level;
		CGameCenter.IncreaseAchievement(enumAchievement.KillMonster10000, 1);
		CGameCenter.IncreaseAchievement(enumAchievement.KillMonster10000, 0.01f);
		if(isBoss) {
			CGameCenter.IncreaseAchievement(enumAchievement.KillBoss2000, 1);
			CGameCenter.IncreaseAchievement(enumAchievement.KillBoss2000, 0.05f);
		}
	}

	protected virtual void SetDamageByBullet(CDamageData dd) {
		SetDamage(dd);
	}

	protected virtual void Frozen(CDamageData dd) {
		SetDamage(dd);
		frozenTime = 3f;
	}

	protected virtual void Slow(CDamageData dd) {
		SetDamage(dd);
		// Speed is saved and halved only when not already slowed, so repeated slows refresh the
		// timer without stacking.
		if(slowTime <= 0) {
			normalSpeed = speed;
			speed /= 2;
		}
		slowTime = 3f;
	}

	protected virtual void Tornado(CDamageData dd) {
		SetDamage(dd);
		position.x += 2f;
	}

	protected virtual void Curse(float _time = 6) {
		curseTime = _time;
	}

	protected virtual void OnTriggerEnter2D(Collider2D coll) {
		// Inactive arrows are skipped, so an arrow already returned to the pool does no damage.
		if(!coll.CompareTag("PlayerBullet") || !coll.gameObject.activeSelf) return;
		SetDamageByBullet(coll.GetComponent<CArrow>().damageData);
		CObjectPool.instance.ReturnObject(coll.gameObject);
	}
}
