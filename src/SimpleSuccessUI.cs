/*
 * A simple level-win panel. Init shows the gold amount and stores a handler that fires whenever
 * the panel is disabled. The button posts a free-mode stage reward request. On success the panel
 * closes itself. If gold was awarded, it opens the receive-complete UI and defers the game-data
 * refresh and the level advance until that UI closes; otherwise it does both at once. Errors are
 * shown as a toast.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SimpleSuccessUI : MonoBehaviour
{
    public Text numBtnText;

    public Button rewardBtn;

    private Action _disableHandler;

    /// <summary>
    /// If onComplete is null, disabling the panel fires nothing.
    /// </summary>
    public void Init(GameWinS2C m_uiParams, Action onComplete = null)
    {
        this._disableHandler = onComplete;
        this.numBtnText.text = "领取" + m_uiParams.gold + "金币";
    }

    void Start()
    {
        rewardBtn.onClick.AddListener(OnClickRewardBtn);
    }

    void OnDisable()
    {
        _disableHandler?.Invoke();
    }

    public void OnClickRewardBtn()
    {
        Reward();
    }

    private void Reward()
    {
        StageBaseRewardC2S c2sMessage = new StageBaseRewardC2S()
        {
            mode = SuccessUI.RewardMode.free.GetHashCode(),
            ts = Constant.GetTimeStampToLong(true)
        };

        NetUtils.Instance.PostRequest<StageBaseRewardC2S, StageBaseRewardS2C>(Constant.STAGE_BASE_REWARD, c2sMessage, (NetMessageS2C<StageBaseRewardS2C> res) =>
        {
            GameCtrl.GetInstance().CloseSimpleSuccessUI();

            // A gold reward of zero or less skips the receive-complete UI entirely.
            if (res.data.reward.gold <= 0)
            {
                RewardComplete(res.data.user_info);
            }
            else
            {
                ReceiveCompleteUI.UIParams uip = new ReceiveCompleteUI.UIParams()
                {
                    rewardType = ReceiveCompleteUI.RewardType.gold,
                    rewardNum = res.data.reward.gold,
                    onCloseComplete = () =>
                    {
                        // The captured user_info is applied only after the receive-complete UI
                        // closes, so the level advance waits for that UI.
                        RewardComplete(res.data.user_info);
                    }
                };

                GameCtrl.GetInstance().OpenReceiveCompleteUI(uip);
            }


        }, (string error) =>
        {
            GameCtrl.GetInstance().OpenToastUI(error);
        });

    }

    private void RunNextLevel()
    {
        GameMain.GetInstance().SuccessRewardCallback();
        GameCtrl.GetInstance().CloseSimpleSuccessUI();
    }

    /// <summary>
    /// The game data is refreshed before the level advance, so the next level starts with the
    /// server's user info.
    /// </summary>
    private void RewardComplete(GameInfoS2C user_info)
    {
        GameMain.GetInstance().RefreshGameData(user_info);
        RunNextLevel();
    }
}
