/*
 * Shows the reward-received popup for a UIParams and then pays out: gold flies as an animation,
 * and any other reward type just closes the popup. Init chooses a plain layout, or a boosted one
 * when upTaskS2C has a positive pre_reward, which adds the old amount, the raise and a countdown.
 * DoReward is reached by timer or the OK button, and isFlyCoin lets the gold animation run at most
 * once per showing. OnDisable cancels pending timers and runs onCloseComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class ReceiveCompleteUI : MonoBehaviour
{
    public GameObject normalGroup;
    public GameObject upTaskGroup;

    public Image imgReceiveIcon;
    public Text textReceiveNum;

    public Text timeText;
    public Text rateText;
    public Text beforeNumText;

    public Button okBtn;

    public enum RewardType { gold, diamond, pay_sign }
    public Sprite[] imgReceiveIconSA;

    /// <summary>
    /// Filled by the caller; goldRate, the share of plain gold, defaults to 1 and is passed to the
    /// fly animation.
    /// </summary>
    public class UIParams
    {
        public RewardType rewardType;
        public int rewardNum;
        public UpTaskS2C upTaskS2C;
        public System.Action onCloseComplete = null;//关闭界面回调
        public System.Action onFlyRewardComplete = null;//飞行动画结束回调

        public float goldRate = 1;
    }

    private UIParams uIParams;


    public enum UIMode
    {
        normal,
        up_task,
    }
    private UIMode UI_MODE;

    private float flyAnimaTime = 1f;



    private bool isFlyCoin;

    public void Init(UIParams _uiParams)
    {
        uIParams = _uiParams;

        if (_uiParams.upTaskS2C != null && _uiParams.upTaskS2C.pre_reward > 0)
        {
            UI_MODE = UIMode.up_task;
        }
        else
        {
            UI_MODE = UIMode.normal;
        }

        switch (UI_MODE)
        {
            case UIMode.normal:
                InitNormalUI(uIParams);
                break;
            case UIMode.up_task:
                InitUpTaskUI(uIParams);
                break;
        };
    }

    private void InitNormalUI(UIParams _uiParams)
    {
        normalGroup.gameObject.SetActive(true);
        upTaskGroup.gameObject.SetActive(false);

        textReceiveNum.text = "x " + _uiParams.rewardNum;

        SetRewardIcon(_uiParams.rewardType);

        // DoReward is called by name after 1.5 s, so renaming it would stop this automatic payout.
        Invoke("DoReward", 1.5f);
    }

    private void InitUpTaskUI(UIParams _uiParams)
    {
        Debug.Log("-----------------------InitUpTaskUI " + _uiParams.upTaskS2C?.pre_reward);

        normalGroup.gameObject.SetActive(true);
        upTaskGroup.gameObject.SetActive(true);

        textReceiveNum.text = "x " + _uiParams.rewardNum;
        rateText.text = "提升" + _uiParams.upTaskS2C.incr_rate + "%";
        beforeNumText.text = "x" + _uiParams.upTaskS2C.pre_reward;

        SetRewardIcon(_uiParams.rewardType);

        float timer = 3;

        SetTimeText(timer);

        // Clears any countdown still pending from an earlier Init, so only one can fire DoReward.
        LeanTween.cancel(gameObject);

        // After 1 s the shown value runs from timer + 1 = 4 down to 0 over 3 s, and DoReward runs
        // at the end; truncation shows 2.6 as 2.
        LeanTween.delayedCall(gameObject, 1, () =>
        {
            LeanTween.value(gameObject, (float f) =>
           {
               SetTimeText(f);
           }, timer + 1, 0f, timer).setOnComplete(() =>
            {
                DoReward();
            });
        });
    }

    private void SetTimeText(float f)
    {
        timeText.text = ((int)f).ToString() + "秒后自动关闭";
    }


    private void OnClickOK()
    {
        if (isFlyCoin) return;
        DoReward();
    }

    private void DoReward()
    {
        switch (uIParams.rewardType)
        {

            case RewardType.gold:
                {
                    FlyCoin();
                }
                break;
            default:
                {
                    CloseUI();
                }
                break;
        };
    }

    private void FlyCoin()
    {
        // The flag is set before the UI closes, so the OK button and the timers cannot start a
        // second flight.
        if (isFlyCoin) return;

        isFlyCoin = true;

        CloseUI();

        //飞行动画
        AudioCtrl.GetInstance().PlayRewardAudio();

         // The flight starts from the reward icon and is given goldRate; onFlyRewardComplete runs
         // when it ends.
         EffectsManager.GetInstance().FlyGoldAndPoolGold(imgReceiveIcon.gameObject, uIParams.goldRate, () => {
            uIParams?.onFlyRewardComplete?.Invoke();
        });
    }

    private void SetRewardIcon(RewardType rType)
    {
        // The enum value is the index, so the sprite array must follow the order gold, diamond,
        // pay_sign.
        Sprite sp = imgReceiveIconSA[(int)rType];
        imgReceiveIcon.sprite = sp;
        imgReceiveIcon.SetNativeSize();
    }



    private void OnEnable()
    {
        isFlyCoin = false;
        // The listener is added on every enable and removed in OnDisable, which keeps one per
        // showing.
        okBtn.onClick.AddListener(OnClickOK);

        imgReceiveIcon.transform.localPosition = Vector3.zero;
        imgReceiveIcon.transform.localScale = Vector3.one;

        NativeUtils.ShowFlowAd("");
    }

    private void OnDisable()
    {
        okBtn.onClick.RemoveAllListeners();
        CancelInvoke();

        LeanTween.cancel(gameObject);
        // The close callback is cleared after one call so a later disable cannot run it again.
        if (uIParams?.onCloseComplete != null)
        {
            uIParams?.onCloseComplete.Invoke();
            uIParams.onCloseComplete = null;
        }

        NativeUtils.HideFlowAd("");
    }

    private void CloseUI()
    {
        GameCtrl.GetInstance().CloseReceiveCompleteUI();
    }
}
