/*
 * Button that trades a fixed 30 gems for gold. Every half second it checks whether the player can
 * afford it, turning the price red and disabling the button when not. It also refreshes the shown
 * gold amount, which grows with the number of starred stage-difficulty entries.
 */
using UnityEngine;

public class CGoldDropBtn : MonoBehaviour {

    public UILabel priceTxt;
    int price;
    public UILabel goldTxt;
    decimal gold = 10000000;

    void Start()
    {
        price = 30;

        SetPrice(price);
        InvokeRepeating("UpdateUI", 0f, 0.5f);
    }

    void Update()
    {
    }
    
    void UpdateUI()
    {
        SetPrice(price);
        SetGoldValue();
        goldTxt.text = gold.ToString("#,##0");
    }

    public void SetGoldValue()
    {
        int temp = 0;
        for (int i = 0; i < 200; i++)
        {
            if (CCommon.starCollect[0, i] > 0) temp++;
            if (CCommon.starCollect[1, i] > 0) temp++;
            if (CCommon.starCollect[2, i] > 0) temp++;
        }
        // Counts entries with at least one star across three rows of 200 slots. Integer division
        // adds a step per full 10, e.g. 25 entries give 10,000,000 + 2 × 10,000,000 = 30,000,000.
        gold = 10000000 + ((temp / 10)*10000000);
    }

    public void SetPrice(int _price)
    {
        priceTxt.text = "X" + _price;

        if (CCommon.curGem < _price)
        {
            priceTxt.color = new Color(0.8f, 0f, 0f);
            gameObject.GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            gameObject.GetComponent<UIButton>().isEnabled = true;
            priceTxt.color = new Color(1f, 1f, 1f);
        }
    }

    public void OnBtnMe()
    {
        Debug.Log("On Gold Bless Btn");

        // Checked again because the button's enabled state is only refreshed every half second.
        if (CCommon.curGem < price) return;

        CCommon.curGem -= price;
        CItemManager.instance.BuyGold();

        CCommon.Save();

        SetPrice(price);
    }
}
