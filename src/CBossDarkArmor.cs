/*
 * Boss that drifts left and, every 13 to 17 seconds, summons 7 to 11 minions picked uniformly from
 * eight preloaded prefabs. Damage from bullets and from tornado, frozen and slow effects is
 * halved, curse duration is halved, and each SetDamage refreshes the health gauge.
 */
using UnityEngine;
using System.Collections.Generic; 

public class CBossDarkArmor : CMonster 
{

	float summonTime;
	float arrowTime;
	float skillTime;
	protected CGaugeBase gauge;
	
	List<Object> res = new List<Object>();

    protected override void Start()
    {
        base.Start();

		// 보스
		
		speed = 0.2f;
		pushFactor = 0.25f;
		
		// The first summon is randomised the same way as later ones.
		summonTime = Random.Range(13f, 17f);		
		arrowTime = Random.Range(5f, 7f);
		skillTime = Random.Range(40f, 60f);
		
		gauge = transform.GetChild(0).gameObject.GetComponent<CGaugeBase>();
         
		res.Add(Resources.Load("Prefabs/EnemyGroup/8/B_darkmage"));
		res.Add(Resources.Load("Prefabs/EnemyGroup/8/D_armorknight_blue"));
		res.Add(Resources.Load("Prefabs/EnemyGroup/8/D_armorknight_red"));
		res.Add(Resources.Load("Prefabs/EnemyGroup/8/D_armorknight_yellow"));
		res.Add(Resources.Load("Prefabs/EnemyGroup/8/H_DarkHealer"));
		res.Add(Resources.Load("Prefabs/EnemyGroup/8/N_gargoyle"));
		res.Add(Resources.Load("Prefabs/EnemyGroup/8/N_gargoyle_chief"));
        res.Add(Resources.Load("Prefabs/EnemyGroup/8/N_gargoyle_red"));
    }

	public override void SetDamage(CDamageData dd)
	{
		base.SetDamage(dd);

		gauge.UpdateGauge((float)(hp/maxHp));
	}

	protected override void Update_Custom () 
	{	
		position.x -= 1.0f*speed*Time.smoothDeltaTime;

		summonTime -= Time.smoothDeltaTime;
		if(summonTime <= 0f)
		{
			summonTime = Random.Range(13f, 17f);

			// The integer range excludes 12, giving 7 to 11 spawns per wave.
			int cnt = Random.Range(7, 12);
			for(int i=0; i<cnt; i++)
			{
				float z = Random.Range(0.8f, 1.2f);
				Vector3 pos = new Vector3(transform.position.x + Random.Range(0f, 1f), z, z-3);
				Instantiate(res[Random.Range(0,res.Count)], pos, Quaternion.identity);
			}
		}



    }
    protected override void SetDamageByBullet(CDamageData damageData)
    {
        // Halves bullet damage before the normal damage path, which also updates the gauge; for
        // example, 10 becomes 5.
        damageData.damage = damageData.damage / 2.0m;
        SetDamage(damageData);
    }


    protected override void Tornado(CDamageData dd)
	{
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
		// The default 6-second curse lasts 3 seconds on this boss.
		_time /= 2f;
		base.Curse(_time);
	}
}
