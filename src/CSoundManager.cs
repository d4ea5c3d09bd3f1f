/*
 * Plays short sound effects by instantiating prefabs loaded in Start and destroying each after the
 * given time. Each of the five slots, indexed by the enumSound value, has a cooldown that Update
 * reduces every frame. Create spawns only when that slot's cooldown has run out, then resets it to
 * 0.1 seconds, so rapid calls for one sound yield at most one instance per 0.1 s.
 */
using UnityEngine;

class CSoundObject
{
	public	Object res;
	public	float	delayTime;
}

public class CSoundManager : MonoBehaviour {

	CSoundObject[]	soundObj = new CSoundObject[5];
	float coinDropSndTime = 0;

	static CSoundManager _instance = null;
	public	static	CSoundManager	instance	{
		get
		{
			if(_instance == null)
			{
				GameObject go = GameObject.Find("Managers");
				if(!go)
					return null;
				
				_instance = go.GetComponent<CSoundManager>();
			}
			return _instance;
		}		
		
		set { }
	}

	// Update is called once per frame
	void Update () 
	{
		for(int i = 0; i < soundObj.Length; i++)
		{
			soundObj[i].delayTime -= Time.smoothDeltaTime;
		}
	}

	// Use this for initialization
	void Start () 
	{
		for(int i = 0; i < soundObj.Length; i++)
		{
			soundObj[i] = new CSoundObject();
		}
		
		soundObj[0].res = Resources.Load("Sound/sfxPrefab_dropTicket");
		soundObj[2].res = Resources.Load("Sound/sfxPrefab_DieMonster");
		soundObj[3].res = Resources.Load("Sound/sfxPrefab_DieUnit");
		soundObj[1].res = Resources.Load("Sound/sfxPrefab_getGold");
		soundObj[4].res = Resources.Load("Sound/sfxPrefab_getTicket");
	}

	public void Create(enumSound eft, Vector3 pos, float time = 1.0f)
	{
		if(soundObj[(int)eft].delayTime <= 0)
		{
			soundObj[(int)eft].delayTime = 0.1f;
			GameObject go = GameObject.Instantiate(soundObj[(int)eft].res, pos, Quaternion.identity) as GameObject;
			GameObject.Destroy(go, time);		
		}
	}

}
