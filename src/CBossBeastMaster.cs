/*
 * Drives a boss that creeps left, spawns a random batch of minions from a preloaded prefab list on
 * a timer, and may strike nearby enemies with a spear when something other than a player bullet
 * touches it. Start fills the prefab list and finds the health gauge, and every SetDamage call
 * refreshes that gauge. The status-effect overrides halve incoming damage, or the curse duration,
 * before handing off to the base monster.
 */
using UnityEngine;
using System.Collections.Generic; 

public class CBossBeastMaster : CMonster 
{

	float summonTime;
	float eatTime;
	protected CGaugeBase gauge;
	
	/// <summary>
	/// Prefab pool for summons. Three entries are listed three times each, so a uniform pick lands
	/// on the first entry one time in ten and on each repeated entry three times in ten.
	/// </summary>
	List<Object> res = new List<Object>();

    protected override void Start()
    {
        base.Start();

		// 보스
		
		speed = 0.2f;
		pushFactor = 0.25f;
		
		// The first summon comes after a fixed 15 seconds; later waits are random.
		summonTime = 15f;
		
		gauge = transform.GetChild(0).gameObject.GetComponent<CGaugeBase>();
                
		res.Add(Resources.Load("Prefabs/EnemyGroup/5/H_vet"));
		res.Add(Resources.Load("Prefabs/EnemyGroup/5/N_wolf_black"));
        res.Add(Resources.Load("Prefabs/EnemyGroup/5/N_wolf_black"));
        res.Add(Resources.Load("Prefabs/EnemyGroup/5/N_wolf_black"));
		res.Add(Resources.Load("Prefabs/EnemyGroup/5/N_wolf_brown"));
        res.Add(Resources.Load("Prefabs/EnemyGroup/5/N_wolf_brown"));
        res.Add(Resources.Load("Prefabs/EnemyGroup/5/N_wolf_brown"));
		res.Add(Resources.Load("Prefabs/EnemyGroup/5/N_wolf_gray"));
        res.Add(Resources.Load("Prefabs/EnemyGroup/5/N_wolf_gray"));
        res.Add(Resources.Load("Prefabs/EnemyGroup/5/N_wolf_gray"));
    }

	public override void SetDamage(CDamageData dd)
	{
		base.SetDamage(dd);

		gauge.UpdateGauge((float)(hp/maxHp));
	}

	protected override void Update_Custom () 
	{	
		// Moves left at speed units per second, which is 0.2 with the value set in Start.
		position.x -= 1.0f*speed*Time.smoothDeltaTime;

		summonTime -= Time.smoothDeltaTime;
		if(summonTime <= 0f)
		{
			summonTime = Random.Range(13f, 17f);

			// Integer Random.Range excludes its maximum, so each wave spawns 4 to 7 minions.
			int cnt = Random.Range(4, 8);
			for(int i=0; i<cnt; i++)
			{
				float z = Random.Range(0.8f, 1.2f);
				// Spawns within one unit ahead of the boss on x, with z tied to y: a minion placed
				// at height 1.0 sits at depth -2.0.
				Vector3 pos = new Vector3(transform.position.x + Random.Range(0f, 1f), z, z-3);
				Instantiate(res[Random.Range(0,res.Count)], pos, Quaternion.identity);
			}
		}

    }

    protected override void OnTriggerEnter2D(Collider2D coll)
    {
        base.OnTriggerEnter2D(coll);

        if (coll.gameObject.CompareTag("PlayerBullet"))
        {
            return;
        }

        if (Random.Range(0, 2) == 0)
        {
            SpearAttackBoss();
        }
    }

	private void SpearAttackBoss()
	{		
		Vector3 pos = transform.position;
		pos.x -= 0.8f;
		pos.y += 0.7f;

		CEffectManager.instance.CreateEffect(enumEffect.spear, pos, new Vector3(direction, 2f, 1f), 1.5f, null);

        GameObject[] enemys = CContainerUtil.FindGameObjectsWithTag(enemyTag);


        for (int i = 0; i < enemys.Length; i++)
		{
            // Hits every object carrying enemyTag whose x lies within 2.5 units of the boss,
            // whatever its y. The shared damageData field is refilled before each send.
            if (Mathf.Abs(enemys[i].transform.position.x - transform.position.x) < 2.5f)
            {
                damageData.damage = damage;
                damageData.level = level;
                damageData.direction = direction;

                enemys[i].SendMessage("SetDamage", damageData);
            }
        }
	}
	
	protected override void Tornado(CDamageData dd)
	{
        // Halves the damage carried by the effect, so the boss takes half as much from it.
        dd.damage = dd.damage / 2;

		base.Tornado(dd);
	}

    protected override void Frozen(CDamageData dd)
	{
        dd.damage = dd.damage / 2;

		base.Frozen(dd);
	}

	protected override void Slow(CDamageData dd)
	{
        dd.damage = dd.damage / 2;

		base.Slow(dd);
	}

	protected override void Curse(float _time = 6)
	{
		// Halves the curse duration, so the default 6 seconds becomes 3.
		_time /= 2f;
		base.Curse(_time);
	}

}
