/*
 * Writes the stage banner, prefixing the number with a localized word. In English, SetText(12)
 * shows "STAGE 12".
 */
using UnityEngine;

public class CNewWaveEft : MonoBehaviour {

    public UILabel wave;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

    public void SetText(int _wave)
    {
        string txt = "STAGE ";

        if(CCommon.language == enumLanguage.korean)
        {
            txt = "스테이지 ";
        }
        else if(CCommon.language == enumLanguage.japanese)
        {
            txt = "ステージ ";
        }

        wave.trueTypeFont = CCommon.SetFont();
        wave.text = txt + _wave;
    }
}
