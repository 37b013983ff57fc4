/*
 * Shows one reward icon with its count, then after a delay closes itself and, for gold rewards,
 * plays a gold fly effect. Init fills the text and sprite from the first reward entry, and it has
 * to run before the delayed DoReward fires, because DoReward reads the stored parameters. OnEnable
 * shows a flow ad and schedules DoReward. DoReward closes the UI through GameCtrl and fires the
 * close callback. Only after that does it start the fly effect, whose completion fires the fly
 * callback.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ReceiveCompleteUIOldOld : MonoBehaviour
{
    private Action onCloseComplete;
    private Action onFlyRewardComplete;

    public Image rewardImage;
    public Text rewardNumText;
    public Sprite diamondS;
    public Sprite goldS;
    public Sprite payTicketS;
    private UIParams _uIParams;

    public enum RewardMode
    {
        Diamond,
        Gold,
        PaySign
    }

    void Start()
    {
        Debug.Log("----------------------localPosition " + rewardImage.transform.localPosition);
    }

    private void DoReward()
    {
        // CloseUI runs first, so onCloseComplete always fires before the gold animation starts and
        // before onFlyRewardComplete.
        CloseUI();
        if (HasReward(Constant.RewardKey.Gold))
        {
            // goldRate is passed through to the effect unchanged, and it defaults to 1 when the
            // caller does not set it.
            EffectsManager.GetInstance().FlyGoldAndPoolGold(rewardImage.gameObject, _uIParams.goldRate, () =>
            {
                onFlyRewardComplete?.Invoke();
            });
        }
    }

   
    /// <summary>
    /// Walks the whole list without stopping early, and returns false for an empty list.
    /// </summary>
    private bool HasReward(Constant.RewardKey rewardKey)
    {
        bool has = false;
        _uIParams.rewards.ForEach((item) =>
        {
            if (item.rewardName == rewardKey)
            {
                has = true;
            }
        });
        return has;
    }

    public void Init(UIParams uiP, Action _onCloseComplete, Action _onFlyRewardComplete = null)
    {
        _uIParams = uiP;
        onCloseComplete = _onCloseComplete;
        onFlyRewardComplete = _onFlyRewardComplete;

        Constant.RewardKey rewardName = GetRewardName(_uIParams.rewards);
        // The key comes from the first entry, so Find matches at least that entry. With duplicate
        // keys, the first match supplies the count.
        int rewardNum = _uIParams.rewards.Find((s) => { return s.rewardName == rewardName; }).rewardNum;

        rewardNumText.text = "x " + rewardNum;

        InitRewardImage(rewardName);
    }

    /// <summary>
    /// A key not handled by the switch keeps whatever sprite was already set, and SetNativeSize
    /// still resizes the image to that sprite.
    /// </summary>
    private void InitRewardImage(Constant.RewardKey rewardName)
    {
        switch (rewardName)
        {
            case Constant.RewardKey.Diamond:
                rewardImage.sprite = diamondS;
                break;
            case Constant.RewardKey.Gold:
                rewardImage.sprite = goldS;
                break;
            case Constant.RewardKey.PaySign:
                rewardImage.sprite = payTicketS;
                break;
            default:
                break;
        }

        rewardImage.SetNativeSize();
    }

    /// <summary>
    /// Only the first entry decides what is displayed. An empty list makes the indexer throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    private Constant.RewardKey GetRewardName(List<UIParams.RewardItem> rewards)
    {
        return rewards[0].rewardName;
    }

    void OnEnable()
    {
        NativeUtils.ShowFlowAd("");
        // The call is by method name with a 1.5 second delay, so renaming DoReward silently stops
        // the reward flow.
        Invoke("DoReward", 1.5f);
    }

    void OnDisable()
    {
        NativeUtils.HideFlowAd("");
    }

    private void CloseUI()
    {
        GameCtrl.GetInstance().CloseReceiveCompleteUI();
        onCloseComplete?.Invoke();
    }


    public class UIParams
    {
        /// <summary>
        /// Fraction of the gold handed to the fly effect. It defaults to 1.
        /// </summary>
        public float goldRate = 1f;
        public List<RewardItem> rewards = new List<RewardItem>();
        public class RewardItem
        {
            public Constant.RewardKey rewardName;
            public int rewardNum;
            public RewardItem(Constant.RewardKey rewardName, int rewardNum)
            {
                this.rewardName = rewardName;
                this.rewardNum = rewardNum;
            }
        }
    }


}
