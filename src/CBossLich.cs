/*
 * Boss that drifts left and runs three separate countdowns in Update_Custom. A summon timer spawns
 * 4 to 9 minions. A curse timer, every 5 to 7 seconds, sends Curse to five random enemyTag
 * objects. A skill timer, every 40 to 60 seconds, drops a meteor effect and damages every
 * Player-tagged object except gem stones. It halves incoming bullet and effect damage and curse
 * duration, and refreshes its gauge on every hit.
 */
using UnityEngine;
using System.Collections.Generic; 

public class CBossLich : CMonster 
{

	float summonTime;
	float curseTime;
	float skillTime;
	protected CGaugeBase gauge;
	
	List<Object> res = new List<Object>();

    protected override void Start()
    {
        base.Start();

		// 보스
		
		speed = 0.2f;
		pushFactor = 0.25f;
		
		summonTime = Random.Range(13f, 17f);		
		curseTime = Random.Range(5f, 7f);
		skillTime = Random.Range(40f, 60f);
		
		gauge = transform.GetChild(0).gameObject.GetComponent<CGaugeBase>();
        
        res.Add(Resources.Load("Prefabs/EnemyGroup/6/B_lich"));
		res.Add(Resources.Load("Prefabs/EnemyGroup/6/D_golem_rock"));
		res.Add(Resources.Load("Prefabs/EnemyGroup/6/E_godofdeath"));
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

			int cnt = Random.Range(4, 10);
			for(int i=0; i<cnt; i++)
			{
				float z = Random.Range(0.8f, 1.2f);
				Vector3 pos = new Vector3(transform.position.x + Random.Range(0f, 1f), z, z-3);
				Instantiate(res[Random.Range(0,res.Count)], pos, Quaternion.identity);
			}
		}

		curseTime -= Time.smoothDeltaTime;
		if(curseTime <= 0f)
		{
			curseTime = Random.Range(5f, 7f);

            GameObject[] targets = CContainerUtil.FindGameObjectsWithTag(enemyTag);
            // With no targets, no curse is cast. Picks are independent, so one target can be
            // cursed more than once per cast.
            if (targets.Length > 0)
            {
                for (int i = 0; i < 5; i++)
                {
                    targets[Random.Range(0, targets.Length)].SendMessage("Curse", 6);

                    Vector3 pos = transform.position;
                    pos.y = pos.y + 1.2f;
                    CEffectManager.instance.CreateEffect(enumEffect.curse, pos, Vector3.one, 0.7f, null);
                }
			}
		}

		skillTime -= Time.smoothDeltaTime;
		if(skillTime <= 0f)
		{
			skillTime = Random.Range(40f, 60f);
			
			GameObject effect = null;
            GameObject[] targets = CContainerUtil.FindGameObjectsWithTag("Player");

            // The meteor is centred on the camera, placed at z -9 and removed after 2 seconds.
            Vector3 pos = Camera.main.transform.position;
            pos.z = -9;
            effect = (GameObject)Instantiate(Resources.Load("effect/eftPrefab_meteor_lich"), pos, Quaternion.identity);
            Destroy(effect, 2f);

            // The meteor deals one fifth of the boss's damage to each target hit; for example, 50
            // becomes 10.
            damageData.damage = damage / 5;
            damageData.level = level;
            for (int i = 0; i < targets.Length; i++)
                {
                // Objects whose names start with GemStone carry the Player tag but are skipped.
                if (targets[i].name.StartsWith("GemStone"))
                    continue;
				
				targets[i].SendMessage("SetDamage", damageData);
			}	
		}
    }

    protected override void SetDamageByBullet(CDamageData damageData)
    {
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
		_time /= 2f;
		base.Curse(_time);
	}

}
