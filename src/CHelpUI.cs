/*
 * Help popup: Escape or the close button clears CCommon.isActiveHelpPop and destroys the popup's
 * own GameObject.
 */
using UnityEngine;

public class CHelpUI : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (CCommon.isActiveHelpPop)
                OnCloseBtn();
        }
    }

    public void OnCloseBtn()
    {
        CCommon.isActiveHelpPop = false;
        GameObject.Destroy(gameObject);
    }
}
