/*
 * Runs the online red-envelope popup, which animates its claim button and shows a flow ad while
 * visible. A claim plays a rewarded ad, posts the envelope id with the ad data, refreshes the main
 * UI and hands the gold to ReceiveCompleteUI. Init must supply the OnlineREBtn first, because its
 * Id is both the ad position and the request id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OnlineRedEnvelopeUI : MonoBehaviour
{
    public Button closeBtn;
    public Button rewardBtn; //领取按钮

    private OnlineREBtn oBtn;

    /// <summary>
    /// Stores the button that opened this popup; its Id names the envelope, and it is hidden when
    /// the claim request fails.
    /// </summary>
    public void Init(OnlineREBtn _oBtn)
    {
        oBtn = _oBtn;
    }
    private void Start()
    {
        closeBtn.onClick.AddListener(GameCtrl.GetInstance().CloseOnlineRedEnvelopeUI);
        rewardBtn.onClick.AddListener(OnClickRewardBtn);
    }

    private void OnEnable()
    {
        EffectsManager.GetInstance().PlayBtnScaleAnima(rewardBtn.gameObject);   //领取按钮缩放动画
        NativeUtils.ShowFlowAd("");
    }

    private void OnDisable()
    {
        EffectsManager.GetInstance().StopBtnScaleAnima(rewardBtn.gameObject);   //停止领取按钮缩放动画
        NativeUtils.HideFlowAd("");
    }

    private void OnClickRewardBtn()
    {
        // Only the ad's success callback claims the reward; an ad error is ignored and the popup
        // stays open.
        NativeUtils.ShowRewardAd(new RewardAdData() { pos = oBtn.Id.ToString(), ui_type = "ad" }, (RewardAdCbData res) => { SendReward(res); }, (string error) => { });
    }

    private void SendReward(RewardAdCbData adData)
    {
        OnlineRedPacketReceiveC2S _postData = new OnlineRedPacketReceiveC2S();
        _postData.id = oBtn.Id;
        _postData = SentManager.AddEcpmsData(_postData, adData);

        NetUtils.Instance.PostRequest<OnlineRedPacketReceiveC2S, OnlineRedPacketReceiveS2C>(Constant.RED_PACKET_RECEIVE, _postData, (res) =>
        {
            if (res.code != 0)
            {
                GameCtrl.GetInstance().OpenToastUI(res.msg);
                return;
            }
            GameMain.GetInstance().RewardRedEnvelopeRefreshMainUI(res.data.user_info);
            GameCtrl.GetInstance().CloseOnlineRedEnvelopeUI();

            // The popup is already closed here; a zero gold reward ends with the server message as
            // a toast instead of the reward screen.
            if (res.data.reward.gold <= 0)
            {
                GameCtrl.GetInstance().OpenToastUI(res.msg);
                return;
            }
            ReceiveCompleteUI.UIParams uiParams = new ReceiveCompleteUI.UIParams()
            {
                rewardType = ReceiveCompleteUI.RewardType.gold,
                rewardNum = res.data.reward.gold,
                upTaskS2C = res.data.reward,
                onCloseComplete = () =>
                 {
                     GameMain.GetInstance().CheckShowInsterAd(GameConfS2C.InsterAdPosType.online_RE_reward);
                     GameMain.GetInstance().RefreshGameData(res.data.user_info);
                 },
                onFlyRewardComplete = () =>
                {
                    if (res.data.reward.pool_gold > 0)
                        EffectsManager.GetInstance().ShowAddPoolGoldText(GameMain.GetInstance().poolGoldBtn.transform.position, res.data.reward.pool_gold);
                    NativeUtils.ShowPopEcpmTask();
                }
            };

            // Share of the total that is plain gold, passed on to the fly animation: gold 300 and
            // pool_gold 100 give 300 / 400 = 0.75. The float cast stops integer division from
            // truncating this to 0.
            if (res.data.reward.pool_gold != 0)
            {
                uiParams.goldRate = (float)res.data.reward.gold / (res.data.reward.gold + res.data.reward.pool_gold);
            }
            GameCtrl.GetInstance().OpenReceiveCompleteUI(uiParams);
        }, (error) =>
        {
            GameCtrl.GetInstance().OpenToastUI(error);

            GameCtrl.GetInstance().CloseOnlineRedEnvelopeUI();
            oBtn.Hide();
        });
    }
}
