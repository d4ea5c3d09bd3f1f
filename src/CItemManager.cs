/*
 * Spawns pooled coin and gem pickups and sizes gold rewards. Start loads five prefabs into
 * goldObj: four coin tiers and a gem. The spawn methods pick a tier and a count from the amount,
 * take instances from CObjectPool, and split the value evenly across them with a SetGold message.
 */
using UnityEngine;

public class CItemManager : MonoBehaviour {
	Object[] goldObj = new Object[5];

	static CItemManager _instance = null;
	/// <summary>
	/// Finds the component on the object named Managers once and caches it. It returns null while
	/// that object is absent, and the setter ignores assignments.
	/// </summary>
	public	static	CItemManager	instance	{
		get
		{
			if(_instance == null)
			{
				GameObject go = GameObject.Find("Managers");
				if(!go)
					return null;
				
				_instance = go.GetComponent<CItemManager>();
			}
			return _instance;
		}		
		
		set { }
	}

	// Use this for initialization
	void Start () 
	{
		goldObj[0] = Resources.Load("Prefabs/Gold/coin_0");
		goldObj[1] = Resources.Load("Prefabs/Gold/coin_1");
		goldObj[2] = Resources.Load("Prefabs/Gold/coin_2");
		goldObj[3] = Resources.Load("Prefabs/Gold/coin_3");
		goldObj[4] = Resources.Load("Prefabs/Gold/gem");
	}
	
	decimal buyGoldData = 0;
	
	public void CalcBuyGoldData()
	{		
		int tmpValue = 0;
		for(int world = 0; world < 200; world++)
		{
			if(CCommon.starCollect[0,world] > 0)
				tmpValue += 1;

			if(CCommon.starCollect[1,world] > 0)
				tmpValue += 1;

			if(CCommon.starCollect[2,world] > 0)
				tmpValue += 1;
		}

		// Integer division counts whole groups of ten collected stars: 25 stars gives 2, so
		// 10,000,000 + 2 × 10,000,000 = 30,000,000.
		buyGoldData = 10000000 + ((tmpValue/10) * 10000000);
	}
	
	public void BuyGem(int cnt = 1)
	{
		Vector3 tmpPos = new Vector3(0, 2.5f, -5);

		for(int i = 0; i < cnt; i++)
			CreateGem(tmpPos);
	}
	
	public void BuyGold()
	{
		CalcBuyGoldData();
		Vector3 tmpPos = new Vector3(Camera.main.transform.position.x, 2.5f, -5);
		decimal gold = buyGoldData;

		int idx = 0;
		// Each loop pass moves to a larger coin tier and divides the count by 10, stopping at tier
		// 3. For example, 30,000,000 gold gives 300,001, then 30,000, then 3,000, then 300 at tier
		// 3; that is capped to 100 coins of 300,000 each.
		int coinCnt = (int)(gold / 100) + 1;
		while(coinCnt > 5)
		{
			idx++;
			coinCnt /= 10;
			
			if(idx == 3)break;
		}
		if(coinCnt == 0)
			coinCnt = 1;
		if(coinCnt > 100)
			coinCnt = 100;

		for(int i = 0; i < coinCnt; i++)
		{
			tmpPos.z = -5;
			
			GameObject go = CObjectPool.instance.GetObject(goldObj[idx], tmpPos, Quaternion.identity);
			go.SendMessage("SetGold", gold/(decimal)coinCnt);
		}
	}
	
	
	public void CreateGem(Vector3 pos)
	{		
		pos.z = -6;
		
		GameObject go = CObjectPool.instance.GetObject(goldObj[4], pos, Quaternion.identity);
		go.SendMessage("SetGold", 1M);
	}

	public void CreateGold(Vector3 pos, decimal value)
	{		
		value = value * (0.1M + (decimal)CRealTimeRank.rankingBonus);

		int idx = 0;
		int coinCnt = (int)(value / 300) + 1;
		while(coinCnt > 3)
		{
			idx++;
			coinCnt /= 20;

			if(idx == 3)break;
		}
		if(coinCnt == 0)
			coinCnt = 1;
		if(coinCnt > 3)
			coinCnt = 3;

		int i;
		for (i = 0; i < coinCnt; i++)
		{
			pos.z = -5;
		
			GameObject go = CObjectPool.instance.GetObject(goldObj[idx], pos, Quaternion.identity);
			go.SendMessage("SetGold", value/(decimal)coinCnt);
		}
	}	
	
	
}
