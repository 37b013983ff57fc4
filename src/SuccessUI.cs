/*
 * A level-win panel that offers three choices: a free claim, a rewarded-ad claim, or close. Every
 * choice goes through Reward, which posts the stage reward request with the mode's integer value,
 * a timestamp and, for ads, the ad data. On success, a free or ad claim opens the receive-complete
 * UI, or shows a daily-cap toast when the gold is 0, while close completes directly. Completion
 * refreshes the game data, advances the level, checks for an interstitial ad and closes the panel.
 * Two counters kept in PlayerPrefs track consecutive free claims, and once the count reaches the
 * maximum, a free claim first requires a full video ad.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class SuccessUI : MonoBehaviour
{
    public enum RewardMode
    {
        free,
        rewardAD,
        close
    }

    /// <summary>
    /// With the default of 2, the first two consecutive free claims are granted directly, and every
    /// further consecutive one needs a full video ad first.
    /// </summary>
    public int CONTINUE_CLICK_FREE_BTN_NUM_MAX = 2;

    /// <summary>
    /// The getter re-reads PlayerPrefs on every access and uses the cached field only when the key
    /// is missing, so the count survives restarts.
    /// </summary>
    public int ContinueClickFreeBtnNum
    {
        get
        {
            continueClickFreeBtnNum = PlayerPrefs.GetInt("continueClickFreeBtnNum", continueClickFreeBtnNum);
            return continueClickFreeBtnNum;
        }
        set
        {
            PlayerPrefs.SetInt("continueClickFreeBtnNum", value);
            continueClickFreeBtnNum = value;
            Debug.Log("----------------------------------continueClickFreeBtnNum  " + continueClickFreeBtnNum);
        }
    }

    /// <summary>
    /// The value -1 matches no RewardMode, so the very first claim counts as a change of mode.
    /// </summary>
    private int lastClickBtnMode = -1;

    public int LastClickBtnMode
    {
        get
        {
            lastClickBtnMode = PlayerPrefs.GetInt("lastClickBtnMode", lastClickBtnMode);
            return lastClickBtnMode;
        }
        set
        {
            PlayerPrefs.SetInt("lastClickBtnMode", value);
            lastClickBtnMode = value;
        }
    }

    private Action _enableHandler;

    public Text goldNumText;

    public Text timeText;
    public GameObject timeInfo;

    public Button freeRewardBtn;

    public Button rewardADBtn;

    public Button closeBtn;

    private int continueClickFreeBtnNum = 0;

    private GameWinS2C _uiParams;

    public void Init(GameWinS2C m_uiParams)
    {
        _uiParams = m_uiParams;

        // In approve mode the label shows only the amount; otherwise it shows a longer label with
        // the amount coloured.
        if (GameMain.GetInstance().isApprove)
        {
            goldNumText.text = "x" + _uiParams.gold;
        }
        else
        {
            goldNumText.text = "普通领取 <color=#ffe571>" + _uiParams.gold + "</color> 金币";
        }

        StartRunTime();
    }

    public void StartRunTime()
    {

        this.freeRewardBtn.gameObject.SetActive(false);
        this.timeInfo.gameObject.SetActive(true);

        // Cancelling first means that calling Init again restarts the countdown instead of running
        // two countdowns at once.
        LeanTween.cancel(freeRewardBtn.gameObject);
        LeanTween.value(freeRewardBtn.gameObject, (float f) =>
        {
            // The value tweens from 4 down to 1 over 3 seconds, and the int cast truncates it. For
            // example, 1.5 seconds in the value is 2.5, so the text shows "2".
            this.timeText.text = "" + ((int)f);
        }, 4f, 1f, 3f).setOnComplete(() =>
        {
            // The free button appears only after the countdown ends, while the ad and close
            // buttons are usable the whole time.
            this.timeInfo.gameObject.SetActive(false);
            this.freeRewardBtn.gameObject.SetActive(true);
        });
    }

    void OnEnable()
    {
        _enableHandler?.Invoke();
        // Listeners are added on enable and removed on disable, so repeated opening of the panel
        // does not stack duplicate handlers.
        closeBtn.onClick.AddListener(OnClickCloseBtn);
        freeRewardBtn.onClick.AddListener(OnClickFreeRewardBtn);
        rewardADBtn.onClick.AddListener(OnClickRewardADBtn);

        EffectsManager.GetInstance().PlayBtnScaleAnima(rewardADBtn.gameObject);

        NativeUtils.ShowFlowAd("");
    }

    void OnDisable()
    {
        // CancelInvoke stops any pending Invoke calls on this component, and the stored parameters
        // are dropped until the next Init.
        CancelInvoke();
        _uiParams = null;
        _enableHandler = null;
        closeBtn.onClick.RemoveAllListeners();
        freeRewardBtn.onClick.RemoveAllListeners();
        rewardADBtn.onClick.RemoveAllListeners();

        EffectsManager.GetInstance().StopBtnScaleAnima(rewardADBtn.gameObject);

        NativeUtils.HideFlowAd("");
    }

    private void OnClickCloseBtn()
    {
        Reward(RewardMode.close);
    }

    private void RunNextLevel()
    {
        Debug.Log("------------------------------------RunNextLevel   ");
        GameMain.GetInstance().SuccessRewardCallback();
    }

    public void OnClickFreeRewardBtn()
    {
        Debug.Log("----------------OnClickRewardBtn");
        Debug.Log("----------------CONTINUE_CLICK_FREE_BTN_NUM_MAX   " + CONTINUE_CLICK_FREE_BTN_NUM_MAX);

        // Worked example with the default maximum: a stored count of 1 claims directly, while a
        // count of 2 shows a full video ad and claims only in its success callback.
        if (ContinueClickFreeBtnNum >= CONTINUE_CLICK_FREE_BTN_NUM_MAX)
        {
            Debug.Log("----------------------------------ContinueClickFreeBtnNum >= CONTINUE_CLICK_FREE_BTN_NUM_MAX ");
            RewardAdData param = new RewardAdData();
            param.pos = "continue normal reward";

            NativeUtils.ShowFullVideoAd(param, (JObject res) =>
            {
                Reward(RewardMode.free);
            }, (string error) =>
            {
                GameCtrl.GetInstance().OpenToastUI(error);
            });
        }
        else
        {
            Reward(RewardMode.free);
        }
    }

    private void OnClickRewardADBtn()
    {

        Debug.Log("----------------OnClickFullrewardADBtn");

        // A count of zero or less stops here with a toast, and no ad is shown.
        if (_uiParams.ad_count <= 0)
        {
            GameCtrl.GetInstance().OpenToastUI("观看视频次数已用完，请明日再试\n     （点击下方普通领取）");
            return;
        }


        RewardAdData param = new RewardAdData()
        {
            pos = "success reward",
            ui_type = "ad"
        };

        NativeUtils.ShowRewardAd(param, (RewardAdCbData racbData) =>
        {
             Reward(RewardMode.rewardAD, racbData);
        }, (string error) =>
        {
            GameCtrl.GetInstance().OpenToastUI(error);
        });
    }

    private void Reward(RewardMode mode, RewardAdCbData adData = null)
    {

        StageBaseRewardC2S c2sMessage = new StageBaseRewardC2S();

        if (adData != null)
        {
            // The ad data is merged in first, and mode and ts are set afterwards, so those two
            // fields always take the values set here.
            c2sMessage = SentManager.AddEcpmsData<StageBaseRewardC2S>(c2sMessage, adData);
        }

        c2sMessage.mode = mode.GetHashCode();
        c2sMessage.ts = Constant.GetTimeStampToLong(true);

        NetUtils.Instance.PostRequest<StageBaseRewardC2S, StageBaseRewardS2C>(Constant.STAGE_BASE_REWARD, c2sMessage, (NetMessageS2C<StageBaseRewardS2C> res) =>
        {

            switch (mode)
            {
                case RewardMode.free:
                case RewardMode.rewardAD:
                    RewardFreeAndADModeCallBack(res.data, mode);
                    break;
                case RewardMode.close:
                    RewardCloseModeCallBack(res.data);
                    break;

                default:
                    break;
            }

            // The counters change only after the server replies successfully. The trace works as
            // follows. A free claim after a free claim adds 1. A free claim after an ad, after a
            // close, or with no history (-1) sets the count to 1. An ad or close claim resets the
            // count to 0. So the sequence free, free gives 1 then 2, and the next free claim needs
            // a video.
            if (LastClickBtnMode == (int)mode && (int)mode == RewardMode.free.GetHashCode())
            {
                ContinueClickFreeBtnNum += 1;
            }
            else if (LastClickBtnMode != (int)mode && (int)mode == RewardMode.free.GetHashCode())
            {
                ContinueClickFreeBtnNum = 1;
            }
            else
            {
                ContinueClickFreeBtnNum = 0;
            }

            // The mode is saved last, so the comparisons above use the previous claim's mode.
            LastClickBtnMode = (int)mode;


        }, (string error) =>
        {
            GameCtrl.GetInstance().OpenToastUI(error);
        });
    }

    private void RewardFreeAndADModeCallBack(StageBaseRewardS2C res, RewardMode mode)
    {
        // Gold of zero means the daily limit was reached. The user gets a toast and the flow
        // finishes without the receive-complete UI.
        if (res.reward.gold == 0)
        {
            GameCtrl.GetInstance().OpenToastUI("今日领取金币已达上限");
            RewardComplete(res);

            return;
        }


        ReceiveCompleteUI.UIParams uip = new ReceiveCompleteUI.UIParams()
        {
            rewardType = ReceiveCompleteUI.RewardType.gold,
            rewardNum = res.reward.gold,
            upTaskS2C = res.reward,
            onCloseComplete = () =>
            {
                RewardComplete(res);
            },
            onFlyRewardComplete = () =>
            {
                // This runs after the fly animation. It shows the pool gold text and, for ad
                // claims, the native ecpm task popup.
                if (res.reward.pool_gold > 0)
                {
                    EffectsManager.GetInstance().ShowAddPoolGoldText(GameMain.GetInstance().poolGoldBtn.transform.position, res.reward.pool_gold, null);
                }

                if (mode == RewardMode.rewardAD)
                {
                    NativeUtils.ShowPopEcpmTask();
                }
            }
        };

        if (res.reward.pool_gold != 0)
        {
            // This is the share of the flying gold that is regular gold. For example, gold 30 and
            // pool 10 give 30/40 = 0.75. The float cast prevents integer division from truncating
            // the result to 0.
            uip.goldRate = (float)res.reward.gold / (res.reward.gold + res.reward.pool_gold);
        }


        GameCtrl.GetInstance().OpenReceiveCompleteUI(uip);

    }

    private void RewardCloseModeCallBack(StageBaseRewardS2C res)
    {
        RewardComplete(res);
    }

    private void RewardComplete(StageBaseRewardS2C res)
    {
        GameMain.GetInstance().RefreshGameData(res.user_info);
        RunNextLevel();

        // The interstitial ad check runs after the level advance, and its callback only logs.
        GameMain.GetInstance().CheckShowInsterAd(GameConfS2C.InsterAdPosType.success_RE_reward, (JObject cbADData) =>
        {
            Debug.Log("-----------------------Reward CheckShowInsterAd cbADData " + cbADData);
        });

        CloseUI();
    }

    private void CloseUI()
    {
        // In approve mode this panel closes through the simple success UI's close call instead of
        // its own.
        if (GameMain.GetInstance().isApprove)
        {
            GameCtrl.GetInstance().CloseSimpleSuccessUI();
        }
        else
        {
            GameCtrl.GetInstance().CloseSuccessUI();
        }

    }
}
