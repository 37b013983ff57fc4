/*
 * Daily sign-in panel built from server data. Init fills the info text and gives each child
 * SignInItem its sign_list entry, and LoadUIData supplies that data either directly or by request.
 * The sign-in button plays a reward ad and then posts the sign-in. Each reply goes through
 * RewardComplete, which redraws the panel and refreshes game data. Button listeners follow the
 * panel's active state through OnEnable and OnDisable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailySignInUI : MonoBehaviour
{
    public Text infoText;
    public Button signInBtn;
    public Button closeBtn;
    public GameObject signInItemGroup;
    /// <summary>
    /// Last data given to Init; the ad callback reads it for the day and the ad count it sends.
    /// </summary>
    DailySigninInfoS2C _uiParams;
    public enum SIGN_STATUS
    {
        SignIn, //已签到
        NoSignIn//未签到
    }

    public void Init(DailySigninInfoS2C m_uiParams)
    {
        this._uiParams = m_uiParams;
        if (_uiParams.remainder_ad_count > 0)
        {
            infoText.text = "观看<color=#ffe571>" + _uiParams.remainder_ad_count + "</color>次广告即可完成今日签到";
        }
        else
        {
            infoText.text = "今日已签到";
        }

        var _date = GetDate(_uiParams);
        Debug.Log( "------------------------- GetDate " + _date);
        // Child i uses sign_list[i], so the list needs at least as many entries as the group has
        // children. An item counts as today only when its day matches GetDate and ads are still
        // owed, so nothing is highlighted once today is done.
        for(int _idx =0;_idx< signInItemGroup.transform.childCount;_idx++)
        {
            signInItemGroup.transform.GetChild(_idx).GetComponent<SignInItem>().Init(new SignInItem.UIParams { signItem = _uiParams.sign_list[_idx], isToday = _date == _uiParams.sign_list[_idx].day && m_uiParams.remainder_ad_count != 0  });
        }
    }
    /// <summary>
    /// Picks the day from the first entry whose status is false: that entry's day while ads are
    /// still owed, otherwise the entry before it, the day just completed. Example: statuses true,
    /// true, false give day 3 with 2 ads left and day 2 with 0 left. With every entry signed it
    /// returns 7.
    /// </summary>
    public static int GetDate(DailySigninInfoS2C uiP)
    {
        for (int _idx = 0; _idx< uiP.sign_list.Length;_idx++)
        {
            if(uiP.sign_list[_idx].status == false)
            {
                if(uiP.remainder_ad_count > 0 )
                {                  
                    return uiP.sign_list[_idx].day;
                }
                else
                {        
                    return uiP.sign_list[_idx - 1].day;
                }
            }
        }
        return 7;
    }
    void OnClickSignInBtn()
    {
        NativeUtils.ShowRewardAd(new RewardAdData { pos = "daily signin", ui_type = "ad" }, (RewardAdCbData adData) =>
        {
           var _day = GetDate(_uiParams);
            Debug.Log("--------------------------- GetDate  " + _day);
            var c2s = new DailySigninC2S();
            c2s.day = _day;
            // Sends the count as it stands after this ad, one less than the stored value.
            c2s.remainder_adCount = _uiParams.remainder_ad_count- 1;
            if (c2s != null)
            {
                c2s = SentManager.AddEcpmsData<DailySigninC2S>(c2s, adData);
            }
            NetUtils.Instance.PostRequest<DailySigninC2S, DailySigninS2C>(Constant.DAILY_SIGNIN, c2s, (NetMessageS2C<DailySigninS2C> res) =>
            {
                // Zero remaining means today's sign-in is complete. A reward list is built with a
                // gold entry and a coupon entry, each only when its amount is positive; when both
                // exist, RewardComplete runs from each entry's callback.
                if (res.data.remainder_ad_count == 0)
                {
                    var _rew = res.data.reward;
                    var t_list = new List<ReceiveCompleteUI.UIParams>();
                    if(_rew.gold>0)
                    {
                        t_list.Add(new ReceiveCompleteUI.UIParams
                        {
                            rewardType = ReceiveCompleteUI.RewardType.gold,
                            rewardNum = res.data.reward.gold,
                            goldRate = (float)res.data.reward.gold / (float)(res.data.reward.gold + res.data.reward.pool_gold),
                            upTaskS2C = res.data.reward,
                            onFlyRewardComplete = () =>
                            {
                                Debug.Log("-----------------------Add  gold complete ");
                                RewardComplete(res.data);
                            }
                        });
                    }
                    if (_rew.coupon > 0)
                    {
                        t_list.Add(new ReceiveCompleteUI.UIParams
                        {
                            rewardType = ReceiveCompleteUI.RewardType.pay_sign,
                            rewardNum = _rew.coupon,
                            onCloseComplete = () =>
                            {
                                RewardComplete(res.data);
                            }
                        });
                    }
                    GameCtrl.GetInstance().OpenReceiveCompleteUIList(t_list,()=>
                    {
                        NativeUtils.ShowPopEcpmTask();
                    });
                }
                else
                {
                    // Ads are still owed: a positive count gets a toast, and the panel is redrawn
                    // at once with no reward screen.
                    if (res.data.remainder_ad_count > 0)
                    {
                        GameCtrl.GetInstance().OpenToastUI("再观看" + res.data.remainder_ad_count + "个视频即可完成签到", "", 3f);
                    }
                    RewardComplete(res.data);
                }

            }, (String error) =>
            {
                GameCtrl.GetInstance().OpenToastUI(error, "", 3f);
            });
        }, (String error)=>
        {
        });

    }
    void RewardComplete(DailySigninS2C data)
    {
        Init(data.ToDailySigninInfoS2C());
        GameMain.GetInstance().RefreshGameData(data.user_info);
    }
    void OnClickCloseBtn()
    {
        GameCtrl.GetInstance().CloseDailySignInUI();
    }

    private void OnEnable()
    {
        signInBtn.onClick.AddListener(OnClickSignInBtn);
        closeBtn.onClick.AddListener(OnClickCloseBtn);
    }
    private void OnDisable()
    {
        signInBtn.onClick.RemoveAllListeners();
        closeBtn.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Uses the given data when present; otherwise requests sign-in info and initialises from the
    /// reply, and a failed request only raises a toast.
    /// </summary>
    public void LoadUIData(DailySigninInfoS2C uiData = null)
    {
        if (uiData != null)
        {
            Init(uiData);
        }
        else
        {
            NetUtils.Instance.PostRequest<DailySigninInfoC2S, DailySigninInfoS2C>(Constant.DAILY_SIGNIN_INFO, new DailySigninInfoC2S(), (NetMessageS2C<DailySigninInfoS2C> res) =>
            {
                Init(res.data);

            }, (String error) =>
            {
                GameCtrl.GetInstance().OpenToastUI(error, "", 3f);
            });
        }
    }


}
