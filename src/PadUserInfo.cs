/*
 * Shows the player's account panel: avatar, nickname, gold, money, how much gold equals one unit
 * of money, and a login button when not logged in. On enable it rebuilds the view from the
 * NativeUtils login state and subscribes to the event bus updates. On disable it removes the same
 * handlers and the button listener, so each enable adds exactly one set. Event payloads arrive as
 * object and are cast per event. SetUserInfo serves both the enable path and the info-update
 * event, and it loads the avatar asynchronously by URL.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PadUserInfo : MonoBehaviour
{
    public Text textLoginTitle;
    public Text textUserName;
    public Text textGold;
    public Text textMoney;
    public Text textMoneyDesc;
    public Image imgAvatar;
    public Button btnLoginWx;
    public GameObject objGoldInfo;
    public Sprite spDefaultAvatar;

    private void OnEnable()
    {
        ResetUserInfo();
        EventBus.GetInstance().AddListener(EventDef.UPDATE_USER_WX_INFO, OnUpdateUserWxInfo);
        EventBus.GetInstance().AddListener(EventDef.UPDATE_USER_GOLD, OnUpdateGold);
        EventBus.GetInstance().AddListener(EventDef.UPDATE_USER_MONEY, OnUpdateMoney);
        EventBus.GetInstance().AddListener(EventDef.UPDATE_MONEY_EXCHANGE_RATE, OnUpdateMoneyExchangeRate);
        EventBus.GetInstance().AddListener(EventDef.WX_LOGIN_SUCCESS, OnLoginSuccess);
        EventBus.GetInstance().AddListener(EventDef.WX_LOGIN_FAIL, OnLoginFail);
        // Closes the withdraw screen first, then opens the loading UI under that screen's
        // transform.
        btnLoginWx.onClick.AddListener(() =>
        {
            Debug.Log("OnClickedLoginWX");
            GameCtrl.GetInstance().CloseWithdrawUI();
            GameCtrl.GetInstance().OpenWXLoadingUI(GameCtrl.GetInstance().withdrawUI.transform);
        });
    }

    private void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_USER_WX_INFO, OnUpdateUserWxInfo);
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_USER_GOLD, OnUpdateGold);
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_USER_MONEY, OnUpdateMoney);
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_MONEY_EXCHANGE_RATE, OnUpdateMoneyExchangeRate);
        EventBus.GetInstance().RemoveListener(EventDef.WX_LOGIN_SUCCESS, OnLoginSuccess);
        EventBus.GetInstance().RemoveListener(EventDef.WX_LOGIN_FAIL, OnLoginFail);
        btnLoginWx.onClick.RemoveAllListeners();
    }
    private void OnUpdateUserWxInfo(object param)
    {
        JObject jo = (JObject)param;
        this.SetUserInfo(jo);
    }

    private void OnUpdateMoney(object param)
    {
        // This is a direct unbox, so the payload must be a boxed float, unlike the gold handlers,
        // which convert any numeric type.
        float money = (float)param;
        string moneyStr = Constant.ToFixedFloor(money, 2);
        textMoney.text = moneyStr + "元";
    }

    private void OnUpdateGold(object param)
    {
        int gold = System.Convert.ToInt32(param);
        textGold.text = gold + "金币";
        // Forces the layout to update now, so the ContentSizeFitter sizes the gold row to the new
        // text width in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(objGoldInfo.GetComponent<RectTransform>());
        objGoldInfo.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
    }

    private void OnUpdateMoneyExchangeRate(object param)
    {
        int gold = System.Convert.ToInt32(param);
        textMoneyDesc.text = gold + "金币=1元";
    }

    private void OnLoginSuccess(object param)
    {
        // Re-reads the login state, which swaps the login button for the nickname and avatar.
        this.ResetUserInfo();
    }

    private void OnLoginFail(object param)
    {
        GameCtrl.GetInstance().OpenToastUI("登录失败", "", 3f);
    }

    private void ResetUserInfo()
    {
        if (NativeUtils.IsLogin())
        {
            JObject jo = NativeUtils.GetUserInfo();
            this.SetUserInfo(jo);
            btnLoginWx.gameObject.SetActive(false);
            textLoginTitle.gameObject.SetActive(false);
            textUserName.gameObject.SetActive(true);
        }
        else
        {
            btnLoginWx.gameObject.SetActive(true);
            textLoginTitle.gameObject.SetActive(true);
            textUserName.gameObject.SetActive(false);
            imgAvatar.sprite = spDefaultAvatar;
        }
    }

    private void SetUserInfo(JObject jo)
    {
        if (jo == null)
        {
            return;
        }

        // A missing or empty nickname leaves the previous text in place.
        if (jo["nickname"] != null && jo["nickname"].ToString() != "")
        {
            this.textUserName.text = jo["nickname"].ToString();
        }
        if (jo["avatar"] != null && jo["avatar"].ToString() != "")
        {
            SentManager.GetInstance().LoadImageByURL(jo["avatar"].ToString(), (s) =>
            {
                // The image can arrive after this component's Image is destroyed, hence the null
                // check; a null sprite keeps the current one.
                if(s != null && this.imgAvatar != null)
                {
                    this.imgAvatar.sprite = s;
                }                
            });
        }
        else
        {
            // With no avatar URL it falls back to the default sprite rather than keeping the old
            // image.
            this.imgAvatar.sprite = this.spDefaultAvatar;
        }
    }
}
