/*
 * Boss slime that drifts left, summons slimes on a timer, and swallows one touching object at a
 * time. Swallowing strips the object's physics body, collider and player script, greys it, parents
 * it to the boss and schedules its destruction after digestTime. Update_Custom then stretches the
 * object until it is gone, while eatTime blocks another swallow for the same span. Incoming damage
 * and curse duration are halved.
 */
using UnityEngine;
using System.Collections.Generic; 

public class CBossGiantSlime : CMonster 
{

	float summonTime;
	float eatTime;
	GameObject eatObj;
	/// <summary>
	/// Serves as both the swallow cooldown and the lifetime of a swallowed object, in seconds.
	/// </summary>
	float digestTime = 15f;
	protected CGaugeBase gauge;
	
	List<Object> res = new List<Object>();

    protected override void Start()
    {
        base.Start();

		// 보스
		
		speed = 0.2f;
		pushFactor = 0.25f;
		
		summonTime = 15f;		
				
		gauge = transform.GetChild(0).gameObject.GetComponent<CGaugeBase>();
        
        res.Add(Resources.Load("Prefabs/EnemyGroup/1/N_slime_blue"));
        res.Add(Resources.Load("Prefabs/EnemyGroup/1/N_slime_red"));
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
		// Counts down the swallow cooldown; OnTriggerEnter2D swallows only once it reaches zero or
		// below.
		if(eatTime > 0f)
			eatTime -= Time.smoothDeltaTime;

		// After Destroy removes the swallowed object, Unity's null comparison turns false and the
		// stretching stops.
		if(eatObj != null)
		{
			Vector3 size = eatObj.transform.localScale;
			// Each frame, x grows and y shrinks by dt/15, so a scale of (1,1) reaches about (2,0)
			// over the 15-second digestion.
			size.x += Time.smoothDeltaTime/digestTime;
			size.y -= Time.smoothDeltaTime/digestTime;
			eatObj.transform.localScale = size;
		}
    }
    protected override void OnTriggerEnter2D(Collider2D coll)
    {
        base.OnTriggerEnter2D(coll);

        if (coll.gameObject.CompareTag("PlayerBullet"))
        {
            return;
        }

        // Player bullets, untagged objects and gem stones are never swallowed.
        if ( coll.gameObject.CompareTag("Untagged"))
        {
            return;
        }

        if(eatTime > 0f)
            return;

        if(coll.gameObject.name.Equals("GemStone(Clone)"))
        {
            return;
        }

		eatTime = digestTime;
		eatObj = coll.gameObject;

		Destroy(eatObj.GetComponent<Rigidbody2D>());
		Destroy(eatObj.GetComponent<BoxCollider2D>());
		Destroy(eatObj.GetComponent<CPlayer>());

		SpriteRenderer sprite = eatObj.GetComponent<SpriteRenderer>();
		sprite.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);

		Vector3 pos = transform.position;
		pos.z = pos.z - 0.1f;

		eatObj.transform.position = pos;
		// Parenting makes the swallowed object follow the boss as it moves.
		eatObj.transform.parent = transform;

		Destroy(eatObj, digestTime);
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
