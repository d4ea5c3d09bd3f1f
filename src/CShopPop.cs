/*
 * Shop popup. Every 0.1 s it refreshes the six store prices from CCommon.iapInfoPrice, the current
 * gold and gems, and the color of the 30-gem gold price. It opens by tweening its background
 * forward; closing tweens it back and deactivates the object 0.2 s later. CCommon.isActiveShopPop
 * is kept in step so the map's Escape handling knows the popup is open. The gold purchase changes
 * CCommon directly, and the six IAP buttons go through CIAPManager.Purchase.
 */
using UnityEngine;

public class CShopPop : MonoBehaviour {
    public UILabel priceTxt;
    int price;
    public GameObject popBg;
    public UILabel goldTxt;
    public UILabel gemTxt;

    public UILabel[] iapPrice = new UILabel[6];

    // Use this for initialization
    void Start() {
        SetPrice(30);
        InvokeRepeating("UpdateBuyGold", 0f, 0.1f);
    }

    // Update is called once per frame
    void Update() {

    }

    void UpdateBuyGold()
    {
        for(int i=0; i < 6; i++)
        {
            iapPrice[i].text = CCommon.iapInfoPrice[i];
        }

        goldTxt.text = CCommon.curGold.ToString("#,##0");
        gemTxt.text = CCommon.curGem.ToString();
        // Reapplying the stored price keeps its color in step with gem changes made elsewhere,
        // such as purchase grants.
        SetPrice(price);
    }

    public void SetPrice(int _price)
    {
        price = _price;
        priceTxt.text = "X" + _price;

        // Red when the gems are short of the price, as OnBuyGold checks.
        if (CCommon.curGem < _price)
        {
            priceTxt.color = new Color(0.8f, 0f, 0f);
        }
        else
        {
            priceTxt.color = new Color(1f, 1f, 1f);
        }
    }

    public void SetActivePop()
    {
        TweenPosition obj = popBg.GetComponent<TweenPosition>();
        obj.enabled = true;
        obj.PlayForward();
    }

    void SetInActivePop()
    {
        gameObject.SetActive(false);
    }

    public void OnCloseBtn()
    {
        TweenPosition obj = popBg.GetComponent<TweenPosition>();
        obj.enabled = true;
        obj.PlayReverse();

        Invoke("SetInActivePop", 0.2f);

        CCommon.isActiveShopPop = false;
    }

    public void OnBuyGold()
    {
        Debug.Log("On Gold Bless Btn");

        // Nothing is spent when gems are short. The gold label catches up on the next 0.1 s
        // refresh.
        if (CCommon.curGem < price) return;

        CCommon.curGem -= price;

        // Same formula as the map's gold button: 10,000,000 plus one step of 10,000,000 per full
        // 10 starred entries. For example, 0 to 9 entries give 10,000,000.
        int temp = 0;
        for (int i = 0; i < 200; i++)
        {
            if (CCommon.starCollect[0, i] > 0) temp++;
            if (CCommon.starCollect[1, i] > 0) temp++;
            if (CCommon.starCollect[2, i] > 0) temp++;
        }
        decimal gold = 10000000 + ((temp / 10) * 10000000);

        CCommon.curGold += gold;

        CCommon.Save();
    }

    public void OnIap_1_btn()
    {
        Debug.Log("OnIap_1_btn");

        CIAPManager.Purchase(enumIAP.gem30);

        // In the Windows editor this button also adds 1000 gems directly, on top of the purchase
        // request.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            CCommon.curGem += 1000;
        }
    }

    public void OnIap_2_btn()
    {
        Debug.Log("OnIap_2_btn");

        CIAPManager.Purchase(enumIAP.gem60);
    }

    public void OnIap_3_btn()
    {
        Debug.Log("OnIap_3_btn");

        CIAPManager.Purchase(enumIAP.gem140);
    }

    public void OnIap_4_btn()
    {
        Debug.Log("OnIap_4_btn");

        CIAPManager.Purchase(enumIAP.gem480);
    }

    public void OnIap_5_btn()
    {
        Debug.Log("OnIap_5_btn");

        CIAPManager.Purchase(enumIAP.gem900);
    }

    public void OnIap_6_btn()
    {
        Debug.Log("OnIap_6_btn");

        CIAPManager.Purchase(enumIAP.gem2000);
    }
}
