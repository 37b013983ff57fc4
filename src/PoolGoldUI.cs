/*
 * Shows the savings pool popup: the stored amount against its cap, and one button whose look and
 * action follow the server state. LoadUIData or RefreshUI passes a PoolGoldInfoS2C to Init, which
 * stores it in uiParams, picks a UIMode and redraws the button, title and amount. Pressing the
 * button reads uiParams.free_collection again. When it is set, the pool is claimed directly;
 * otherwise a rewarded ad plays and the server is asked to raise the cap. Each successful response
 * is fed back through RefreshUI, so the stored state follows the server.
 */
using UnityEngine;
using UnityEngine.UI;


public class PoolGoldUI : MonoBehaviour
{
    public Text poolGoldText;
    public Text btnInfoText;
    public Button closeBtn;
    public Button rewardBtn;
    public Image btnBgImage;
    public Image btnADImage;
    public Image poolGoldTitleImage;
    public Sprite rewardBtnS;
    public Sprite addLimitBtnS;
    public Sprite maxLimitBtnS;
    public Sprite todayPoolGoldTitleS;
    public Sprite yesterdayPoolGoldTitleS;

    /// <summary>
    /// Last server state drawn; OnClickRewardBtn and SendAddLimit read it, so Init must have run
    /// before the button is pressed.
    /// </summary>
    private PoolGoldInfoS2C uiParams;

    public enum UIMode
    {
        reward,
        addLimit,
        maxLimit
    }
    /// <summary>
    /// Set by Init from uiParams and returned to the caller.
    /// </summary>
    private UIMode UI_MODE = UIMode.addLimit;

    private void Start()
    {
        closeBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().ClosePoolGoldUI();
        });
        rewardBtn.onClick.AddListener(() =>
        {
            OnClickRewardBtn();
        });
    }

    public void OnClickRewardBtn()
    {
        Debug.Log("---------------------OnClickRewardBtn  ");
        if (uiParams.free_collection) //领取
        {
            SendReward();
        }
        else
        {
            SendAddLimit();//增加配额
        }
    }

    private void SendReward()
    {
        // The claim request carries no parameters; the response holds the claimed gold and the new
        // pool state.
        NetUtils.Instance.PostRequest<NetMessageC2S, PoolGoldReceiveS2C>(Constant.POOLGOLD_RECEIVE, new NetMessageC2S(), (res) =>
        {
            if (res.code != 0)
            {
                GameCtrl.GetInstance().OpenToastUI(res.msg);
                return;
            }
            GameMain.GetInstance().HidePoolGoldBtnRedDot();
            GameCtrl.GetInstance().ClosePoolGoldUI();
            // RefreshUI still runs after ClosePoolGoldUI, so the stored state and widgets match
            // the claimed pool.
            GameMain.GetInstance().GoldNum = res.data.pool_gold_info.total_gold;
            RefreshUI(res.data.pool_gold_info);
            ReceiveCompleteUI.UIParams receiveParams = new ReceiveCompleteUI.UIParams()
            {
                rewardType = ReceiveCompleteUI.RewardType.gold,
                rewardNum = res.data.gold,
            };
            GameCtrl.GetInstance().OpenReceiveCompleteUI(receiveParams);
        }, (string msg) =>
        {
            GameCtrl.GetInstance().OpenToastUI(msg);
        });
    }

    private void SendAddLimit()
    {
        // The cap request is sent only from the ad success callback; an ad error does nothing.
        NativeUtils.ShowRewardAd(new RewardAdData(), (RewardAdCbData adData) =>
        {
            PoolGoldAddLimitC2S _postData = new PoolGoldAddLimitC2S();
            _postData = SentManager.AddEcpmsData(_postData, adData);
            NetUtils.Instance.PostRequest<PoolGoldAddLimitC2S, PoolGoldAddLimitS2C>(Constant.POOLGOLD_ADDLIMIT, _postData, (res) =>
            {
                if (res.code != 0)
                {
                    GameCtrl.GetInstance().OpenToastUI(res.msg);
                    return;
                }
                GameMain.GetInstance().HidePoolGoldBtnRedDot();
                // The gain is the new cap minus the old one still held in uiParams, e.g. 800 - 500
                // shows +300, so this must run before RefreshUI replaces uiParams.
                GameCtrl.GetInstance().OpenToastUI("存钱容量+" + (res.data.pool_gold_max - uiParams.pool_gold_max), "恭喜获得");



                GameMain.GetInstance().DayMaxPoolGold = res.data.pool_gold_max;
                GameMain.GetInstance().TodayPoolGold = res.data.pool_gold;
                // A JSON round trip turns the add-limit data into a PoolGoldInfoS2C by copying
                // fields with matching names; fields it lacks keep their default values.
                RefreshUI(JsonUtility.FromJson<PoolGoldInfoS2C>(JsonUtility.ToJson(res.data)));
            }, (string msg) =>
            {
                GameCtrl.GetInstance().OpenToastUI(msg);
            });

        }, (string error) =>
        {
        });
    }

    public UIMode RefreshUI(PoolGoldInfoS2C poolGoldInfoS2C)
    {
        return Init(poolGoldInfoS2C);
    }

    /// <summary>
    /// Mode rule: free_collection gives reward; otherwise any remaining scale_count gives addLimit
    /// and none gives maxLimit. With free_collection false and scale_count 2 the mode is addLimit;
    /// with 0 it is maxLimit.
    /// </summary>
    public UIMode Init(PoolGoldInfoS2C res)
    {
        uiParams = res;
        if (uiParams.free_collection)
        {
            UI_MODE = UIMode.reward;
        }
        else
        {
            if (uiParams.scale_count > 0)
            {
                UI_MODE = UIMode.addLimit;
            }
            else
            {
                UI_MODE = UIMode.maxLimit;
            }
        }

        switch (UI_MODE)
        {
            case UIMode.reward:
                InitRewardUI();
                break;
            case UIMode.addLimit:
                InitAddLimitUI();
                break;
            case UIMode.maxLimit:
                InitMaxLimitUI();
                break;
        }

        return UI_MODE;
    }

    public void LoadUIData(System.Action<PoolGoldInfoS2C> onComplete = null)
    {
        NetUtils.Instance.PostRequest<NetMessageC2S, PoolGoldInfoS2C>(Constant.POOLGOLD_INFO, new NetMessageC2S(), (res) =>
        {
            // A non-zero code shows a toast and skips both Init and onComplete; a failed request
            // opens the error screen instead.
            if (res.code != 0)
            {
                GameCtrl.GetInstance().OpenToastUI(res.msg);
                return;
            }
            Init(res.data);

            if (onComplete != null)
                onComplete(res.data);

        }, (string msg) =>
        {
            GameCtrl.GetInstance().OpenErrorUI();
        });
    }

    private void InitRewardUI()
    {
        rewardBtn.interactable = true;
        btnADImage.gameObject.SetActive(false);
        btnBgImage.sprite = rewardBtnS;
        btnBgImage.SetNativeSize();

        btnInfoText.gameObject.SetActive(true);
        btnInfoText.text = "无需观看广告";

        // Only the claim mode uses the yesterday title; the other two modes show today's.
        poolGoldTitleImage.sprite = yesterdayPoolGoldTitleS;
        poolGoldTitleImage.SetNativeSize();
        poolGoldText.text = uiParams.pool_gold + "/" + uiParams.pool_gold_max;
    }

    private void InitAddLimitUI()
    {
        rewardBtn.interactable = true;
        btnADImage.gameObject.SetActive(true);
        btnBgImage.sprite = addLimitBtnS;
        btnBgImage.SetNativeSize();

        btnInfoText.gameObject.SetActive(true);
        btnInfoText.text = "今日剩余次数：" + uiParams.scale_count;

        poolGoldTitleImage.sprite = todayPoolGoldTitleS;
        poolGoldTitleImage.SetNativeSize();
        poolGoldText.text = uiParams.pool_gold + "/" + uiParams.pool_gold_max;
    }

    private void InitMaxLimitUI()
    {
        // With no raises left the button is disabled and the red dot cleared, since pressing it
        // has no action in this mode.
        rewardBtn.interactable = false;
        btnADImage.gameObject.SetActive(false);
        btnBgImage.sprite = maxLimitBtnS;
        btnBgImage.SetNativeSize();

        btnInfoText.gameObject.SetActive(false);

        poolGoldTitleImage.sprite = todayPoolGoldTitleS;
        poolGoldTitleImage.SetNativeSize();
        poolGoldText.text = uiParams.pool_gold + "/" + uiParams.pool_gold_max + "";
        GameMain.GetInstance().HidePoolGoldBtnRedDot();
    }
}
