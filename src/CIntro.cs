/*
 * Plays a timed intro scene. Start localizes the narration and four dialogue lines, then schedules
 * every later step with Invoke and InvokeRepeating rather than Update. The schedule shows dialogue
 * in speech bubbles, walks a servant off and the hero group in, and fades the screen to black. It
 * ends by calling OnSkipBtn, which marks the first run as done and switches to the title UI.
 * sayCnt is the cursor shared by IncreaseSayCnt and SetSay and picks both the bubble layout and
 * the line.
 */
using UnityEngine;

public class CIntro : MonoBehaviour {
    CUiManager uiManager;
    public UILabel introText_1;
    public UILabel introText_2;

    int sayCnt;
    public GameObject sayBg;
    public UILabel sayTxt;

    public GameObject servant;
    public GameObject heroGroup;

    public UISprite fadeSpr;

    string[] text = new string[4];

    void Start() {

        //sound setting
        if (PlayerPrefs.GetInt("sound", 1) == 1)
            CCommon.volume = 1;
        else
            CCommon.volume = 0;

        // A stored "sound" value of 1, also the default when the key is missing, gives full
        // volume; any other value mutes the listener.
        AudioListener.volume = (float)CCommon.volume;

        uiManager = GameObject.Find("UI Root").GetComponent<CUiManager>();

        fadeSpr.color = new Color(0f, 0f, 0f, 0f);

        SetText();
        
        sayCnt = 0;
        sayTxt.text = string.Empty;
        sayTxt.gameObject.SetActive(false);
        sayBg.SetActive(false);

        //set process
        Invoke("IncreaseSayCnt", 9.5f);
        // Dialogue appears at 9.5, 14.5, 17.5 and 22 seconds and is cleared at 13.5, 16.5 and
        // 19.5. The fourth line stays up until the scene hands off at 29.
        Invoke("ClearSay", 13.5f);
        Invoke("IncreaseSayCnt", 14.5f);
        Invoke("ClearSay", 16.5f);
        Invoke("IncreaseSayCnt", 17.5f);
        Invoke("ClearSay", 19.5f);

        // A 0.01666 s repeat is about one tick per frame at 60 fps. The servant starts moving at
        // 19.5 s and the heroes at 21 s, each 20 units per tick.
        InvokeRepeating("UpdateOutServant", 19.5f, 0.01666f);
        InvokeRepeating("UpdateAppearHero", 21f, 0.01666f);
        Invoke("IncreaseSayCnt", 22f);
        // Each tick adds 0.02 alpha, so from 0 the fade reaches full black after 50 ticks, about
        // 0.83 s.
        InvokeRepeating("Fadeout", 26f, 0.01666f);

        Invoke("OnSkipBtn", 29f);
    }

    void Update() {

    }

    void SetSay()
    {
        sayTxt.gameObject.SetActive(true);
        // sayCnt is incremented before SetSay runs, so it is 1 to 4 here. Index sayCnt-1 maps that
        // to text[0] through text[3].
        sayTxt.text = text[sayCnt-1];
        Debug.Log(sayTxt);
        // Restarting the typewriter makes each new line type out from its first character.
        sayTxt.gameObject.GetComponent<TypewriterEffect>().ResetToBeginning();
    }

    void SetText()
    {
        // Typing speed is set per language as well: 20 characters per second for Korean, 24 for
        // Japanese and 35 otherwise.
        if(CCommon.language == enumLanguage.korean)
        {
            introText_1.text = "소환전쟁이 끝난지 50년...";
            introText_2.text = "전쟁은 끝났지만,\n주인을 잃어버린 몬스터들은\n국가 재건에 커다란 걸림돌이 된다.";

            text[0] = "아직도 곳곳에 소환문이 열려있고\n그 곳에서 몬스터들이 쏟아져 나와\n큰 문제가 되고 있다. ";
            text[1] = "이를 해결한 방법을 찾아라!";
            text[2] = "예. 알겠습니다.";
            text[3] = "저희들에게 맡겨 주십시오.";

            sayTxt.gameObject.GetComponent<TypewriterEffect>().charsPerSecond = 20;
        }
        else if(CCommon.language == enumLanguage.japanese)
        {
            introText_1.text = "召喚戦争が終わって５０年。。。";
            introText_2.text = "戦争は終わっても\n主人お失くしたモンスターたちは\n国家再建に大きな障害になってしまった。.";

            text[0] = "まだあちこちに開けたままのゲートがあり\nそこでモンスターが続々出てきて\n大きな問題を引き起こしているんだそだ。 ";
            text[1] = "速やかにそれを解決する方法を探せ！";
            text[2] = "はい。畏まりました。";
            text[3] = "私たちに任せてください。";

            sayTxt.gameObject.GetComponent<TypewriterEffect>().charsPerSecond = 24;
        }
        else
        {
            introText_1.text = "50 years after Summon War...";
            introText_2.text = "War is over,\nMonster without master is big problem to rebuild kingdom.";

            text[0] = "Summon gate is still open at everywhere.\nMonsters from summon gates is big problem.";
            text[1] = "Find a way to solve!";
            text[2] = "Yes, My lord.";
            text[3] = "Please leave it to us.";

            sayTxt.gameObject.GetComponent<TypewriterEffect>().charsPerSecond = 35;
        }
    }
    
    void IncreaseSayCnt()
    {
        sayCnt += 1;
        // sayCnt 1 and 2 use the king bubble at 1000 and then 700 wide. sayCnt 3 uses the servant
        // bubble, shifted right. sayCnt 4 uses the hero bubble back at the left.
        if(sayCnt == 1)
        {
            sayBg.GetComponent<UISprite>().spriteName = "kingSay";
            sayBg.GetComponent<UISprite>().width = 1000;
            sayBg.transform.localPosition = new Vector2(-464f, 15f);
            sayTxt.gameObject.transform.localPosition = new Vector2(-414f, 190f);
        }
        if (sayCnt == 2)
        {
            sayBg.GetComponent<UISprite>().spriteName = "kingSay";
            sayBg.GetComponent<UISprite>().width = 700;
            sayBg.transform.localPosition = new Vector2(-464f, 15f);
            sayTxt.gameObject.transform.localPosition = new Vector2(-414f, 190f);
        }
        if (sayCnt == 3)
        {
            sayBg.GetComponent<UISprite>().spriteName = "servantSay";
            sayBg.GetComponent<UISprite>().width = 600;
            sayBg.transform.localPosition = new Vector2(-140f, 15f);
            sayTxt.gameObject.transform.localPosition = new Vector2(-90f, 190f);
        }
        if (sayCnt == 4)
        {
            sayBg.GetComponent<UISprite>().spriteName = "heroSay";
            sayBg.GetComponent<UISprite>().width = 600;
            sayBg.transform.localPosition = new Vector2(-464f, 15f);
            sayTxt.gameObject.transform.localPosition = new Vector2(-414f, 190f);
        }
        sayBg.SetActive(true);
        SetSay();
    }

    void ClearSay()
    {
        sayBg.SetActive(false);
        sayTxt.text = string.Empty;
        sayTxt.gameObject.SetActive(false);
    }

    void UpdateOutServant()
    {
        // The negative x scale mirrors the servant horizontally.
        servant.transform.localScale = new Vector3(-1f, 1f, 1f);
        Vector3 temp = servant.transform.localPosition;
        // Clamp example: x 990 becomes 1010 after one tick, then 1000 on the next, and stays
        // there.
        if (temp.x < 1000f)
            temp.x += 20f;
        else
            temp.x = 1000f;
        servant.transform.localPosition = temp;
    }

    void UpdateAppearHero()
    {
        Vector3 temp = heroGroup.transform.localPosition;
        if (temp.x > 0f)
            temp.x -= 20f;
        else
            temp.x = 0f;
        heroGroup.transform.localPosition = temp;
    }

    void Fadeout()
    {
        Color tempColor = fadeSpr.color;
        tempColor.a += 0.02f;
        fadeSpr.color = tempColor;
    }

    public void OnSkipBtn()
    {
        CCommon.isFirstRun = false;
        uiManager.SetUI(UiMode.UM_TITLE);
        CADManager.instance.Show();
    }
}
