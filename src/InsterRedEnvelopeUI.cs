/*
 * Claim dialog for the timed red packet. The reward button posts a receive request. A successful
 * reply with gold closes the dialog and opens the reward screen, whose close callback checks the
 * interstitial ad for this position and refreshes game data. A nonzero code, zero gold or a
 * network error shows a toast instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InsterRedEnvelopeUI : MonoBehaviour
{
    public Button closeBtn;
    public Button rewardBtn;
    InsterREBtn oBtn;
    public void Init(InsterREBtn _oBtn)
    {
        oBtn = _oBtn;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Binds GameCtrl's close method from the instance present when Start runs.
        closeBtn.onClick.AddListener(GameCtrl.GetInstance().CloseInsterRedEnvelopeUI);
        rewardBtn.onClick.AddListener(OnClickRewardBtn);
    }
    void OnClickRewardBtn()
    {
        SendInsterREReward();
    }
    void SendInsterREReward()
    {
        var c2s = new OnlineRedPacketReceiveC2S();
        // The id comes from the first instl_red_packets entry in the current user game data, so
        // that list must be non-empty.
        c2s.id = GameMain.GetInstance().GetUserGameData().instl_red_packets[0].id;
        NetUtils.Instance.PostRequest<OnlineRedPacketReceiveC2S, InsterRedPacketReceiveS2C>(Constant.INSTER_RED_PACKET_RECEIVE, c2s, (NetMessageS2C<InsterRedPacketReceiveS2C> res) =>
        {
            if (res.code != 0)
            {
                GameCtrl.GetInstance().OpenToastUI(res.msg, "", 3f);
            }
            else
            {
                Debug.Log("---------------------------res " + res.ToString());
                if (res.data.reward.gold > 0)
                {
                    GameCtrl.GetInstance().CloseInsterRedEnvelopeUI();
                    var uiParams = new ReceiveCompleteUI.UIParams
                    {
                        rewardType = ReceiveCompleteUI.RewardType.gold,
                        rewardNum = res.data.reward.gold,
                        onCloseComplete = () =>
                        {
                            GameMain.GetInstance().CheckShowInsterAd(GameConfS2C.InsterAdPosType.inster_RE_reward);
                            GameMain.GetInstance().RefreshGameData(res.data.game);
                        }
                    };
                    GameCtrl.GetInstance().OpenReceiveCompleteUI(uiParams);
                }
                else
                {
                    GameCtrl.GetInstance().OpenToastUI(res.msg, "", 3f);
                }
            }

        }, (String error) =>
        {
            GameCtrl.GetInstance().OpenToastUI(error, "", 3f);
            // A network error also hides the timed red packet button held by GameMain.
            GameMain.GetInstance().insterREBtn.gameObject.SetActive(false);
        });
    }
}
