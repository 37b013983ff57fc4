/*
 * Pool gold button showing gold/max text and a red dot. While enabled it listens on EventBus for
 * gold and max updates, dot toggles and refresh requests. It then emits a refresh at once, which
 * fetches pool gold info from the server and feeds the reply to Init. Disabling removes these
 * listeners and the click listener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PoolGoldBtn : MonoBehaviour
{
    public Text poolGoldText;

    public Image redDot;

    public void Init(PoolGoldInfoS2C res)
    {
        SetPoolGoldText(res.pool_gold, res.pool_gold_max);
        // The dot is set from free_collection after the text, so a full pool with free_collection
        // false ends with the dot hidden.
        if (res.free_collection)
        {
            ShowRedDot();
        }
        else
        {
            HideRedDot();
        }
    }
    void SetPoolGoldNum(object o)
    {
        // The payload is the new gold amount cast to int, and the max comes from GameMain. Forcing
        // a layout rebuild resizes the label to the new text.
        SetPoolGoldText((int)o, GameMain.GetInstance().DayMaxPoolGold);
        LayoutRebuilder.ForceRebuildLayoutImmediate(poolGoldText.GetComponent<RectTransform>());
        poolGoldText.GetComponent<ContentSizeFitter>().SetLayoutVertical();
    }
    void SetPoolGoldMaxNum(object o)
    {
        // The payload is the new maximum, and today's gold comes from GameMain.
        SetPoolGoldText(GameMain.GetInstance().TodayPoolGold, (int)o);
        LayoutRebuilder.ForceRebuildLayoutImmediate(poolGoldText.GetComponent<RectTransform>());
        poolGoldText.GetComponent<ContentSizeFitter>().SetLayoutVertical();
    }
    void SetPoolGoldText(int gold,int maxGold)
    {
        poolGoldText.text = gold + "/" + maxGold;
        // This can only show the dot: 100/100 lights it, and a later 50/100 leaves it on until
        // Init or the hide event turns it off.
        if (gold >= maxGold)
        {
            ShowRedDot();
        }
    }
    private void OnEnable()
    {
        EventBus.GetInstance().AddListener(UserDataEvents.UPDATE_POOL_GOLD, SetPoolGoldNum);
        EventBus.GetInstance().AddListener(UserDataEvents.UPDATE_POOL_GOLD_MAX, SetPoolGoldMaxNum);
        EventBus.GetInstance().AddListener(GameMainEvents.SHOW_POOLGOLD_BTN_RED_DOT, ShowRedDot);
        EventBus.GetInstance().AddListener(GameMainEvents.HIDE_POOLGOLD_BTN_RED_DOT, HideRedDot);
        EventBus.GetInstance().AddListener(GameMainEvents.REFRESH_POOLGOLD_BTN_DATA, RefreshPoolGoldData);
        // Emitting after subscribing reaches this button's own refresh listener, so data loads
        // every time it becomes active.
        EventBus.GetInstance().Emit(GameMainEvents.REFRESH_POOLGOLD_BTN_DATA, null);

        transform.GetComponent<Button>().onClick.AddListener(OnClickBtn);
    }

    private void OnDisable()
    {
        // The null-conditional calls skip removal when GetInstance returns null.
        EventBus.GetInstance()?.RemoveListener(UserDataEvents.UPDATE_POOL_GOLD, SetPoolGoldNum);
        EventBus.GetInstance()?.RemoveListener(UserDataEvents.UPDATE_POOL_GOLD_MAX, SetPoolGoldMaxNum);
        EventBus.GetInstance()?.RemoveListener(GameMainEvents.SHOW_POOLGOLD_BTN_RED_DOT, ShowRedDot);
        EventBus.GetInstance()?.RemoveListener(GameMainEvents.HIDE_POOLGOLD_BTN_RED_DOT, HideRedDot);
        EventBus.GetInstance()?.RemoveListener(GameMainEvents.REFRESH_POOLGOLD_BTN_DATA, RefreshPoolGoldData);


        transform.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    void RefreshPoolGoldData(object o =null)
    {
        NetUtils.Instance.PostRequest<NetMessageC2S, PoolGoldInfoS2C>(Constant.POOLGOLD_INFO, new NetMessageC2S(), (NetMessageS2C<PoolGoldInfoS2C> res) =>
        {
            if (res.code != 0)
            {
                GameCtrl.GetInstance().OpenToastUI(res.msg, "", 3f);
            }
            else
            {
                Init(res.data);
            }
        }, (String msg) =>
        {
            GameCtrl.GetInstance().OpenToastUI(msg, "", 3f);
        });
    }
    void ShowRedDot(object o = null)
    {
        redDot.gameObject.SetActive(true);
    }
    void HideRedDot(object o = null)
    {
        redDot.gameObject.SetActive(false);
    }

    void OnClickBtn()
    {
        GameCtrl.GetInstance().OpenPoolGoldUI();
    }

}
