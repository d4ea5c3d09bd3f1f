/*
 * Downloads notice images in the background. GetNotice fetches a space-separated list of image
 * URLs for the current platform, then starts one GetNoticeImage coroutine per URL; each adds its
 * texture to the shared texList on success. loadingProcess starts at 1, is set to the URL count,
 * and drops by one per finished download, so zero means all downloads have ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CNoticeManager : MonoBehaviour
{
	public	static	int loadingProcess = 1;
	
	// Use this for initialization
	void Start ()
	{
		loadingProcess = 1;
		
		StartCoroutine("GetNotice");
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public	static List<Texture2D> texList = new List<Texture2D>();
	
	IEnumerator GetNotice()
	{
		string	url = "http://notice.example/notice/getmonster_android.html";
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			url = "http://notice.example/notice/getmonster_ios.html";
			
		WWW getUrl = new WWW(url);
		yield return getUrl;
		
		if(!string.IsNullOrEmpty(getUrl.error))
			yield break;
		
		string[] texUrl = getUrl.text.Split(' ');
		
		loadingProcess = texUrl.Length;
		
		Debug.Log("loadingProcess " + loadingProcess);
		
		for(int i = 0; i < texUrl.Length; i++)
		{
			StartCoroutine("GetNoticeImage", texUrl[i]);
		}
	}

	IEnumerator GetNoticeImage(string url)
	{		
		WWW getUrl = new WWW(url);
		yield return getUrl;		

		if(string.IsNullOrEmpty(getUrl.error))
			texList.Add(getUrl.texture);
		
		loadingProcess--;
		
		Debug.Log("GetNoticeImage " + loadingProcess + " : " + getUrl.texture.width);
	}
}
