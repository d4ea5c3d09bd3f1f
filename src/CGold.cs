using UnityEngine;

// A coin or gem pickup; it is collected a second after it drops.
public class CGold : MonoBehaviour {
	public bool isGem;
	decimal value;

	public void SetGold(decimal v) {
		value = v;
		if(isGem) CSoundManager.instance.Create(enumSound.dropTicket, transform.position);
		Invoke("Collect", 1f);
	}

	void Collect() {
		if(isGem) {
			CCommon.curGem += 1;
			CSoundManager.instance.Create(enumSound.getTicket, transform.position);
		} else {
			CCommon.curGold += value;
			CSoundManager.instance.Create(enumSound.getGold, transform.position);
		}
		CObjectPool.instance.ReturnObject(gameObject);
	}
}
