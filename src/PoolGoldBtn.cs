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
        SetPoolGoldText((int)o, GameMain.GetInstance().DayMaxPoolGold);
        LayoutRebuilder.ForceRebuildLayoutImmediate(poolGoldText.GetComponent<RectTransform>());
        poolGoldText.GetComponent<ContentSizeFitter>().SetLayoutVertical();
    }
    void SetPoolGoldMaxNum(object o)
    {
        SetPoolGoldText(GameMain.GetInstance().TodayPoolGold, (int)o);
        LayoutRebuilder.ForceRebuildLayoutImmediate(poolGoldText.GetComponent<RectTransform>());
        poolGoldText.GetComponent<ContentSizeFitter>().SetLayoutVertical();
    }
    void SetPoolGoldText(int gold,int maxGold)
    {
        poolGoldText.text = gold + "/" + maxGold;
        if (gold >= maxGold)
        {
            ShowRedDot();
        }
    }
    private void OnEnable()
    {
        EventBus.GetInstance().AddListener("evt.User.Data.update-pool-gold", SetPoolGoldNum);
        EventBus.GetInstance().AddListener("evt.User.Data.update-pool-gold-max", SetPoolGoldMaxNum);
        EventBus.GetInstance().AddListener("evt.GameMain.show-poolgold-btn-red-dot", ShowRedDot);
        EventBus.GetInstance().AddListener("evt.GameMain.hide-poolgold-btn-red-dot", HideRedDot);
        EventBus.GetInstance().AddListener("evt.GameMain.refresh-poolgold-btn-data", RefreshPoolGoldData);
        EventBus.GetInstance().Emit("evt.GameMain.refresh-poolgold-btn-data", null);

        transform.GetComponent<Button>().onClick.AddListener(OnClickBtn);
    }

    private void OnDisable()
    {
        EventBus.GetInstance()?.RemoveListener("evt.User.Data.update-pool-gold", SetPoolGoldNum);
        EventBus.GetInstance()?.RemoveListener("evt.User.Data.update-pool-gold-max", SetPoolGoldMaxNum);
        EventBus.GetInstance()?.RemoveListener("evt.GameMain.show-poolgold-btn-red-dot", ShowRedDot);
        EventBus.GetInstance()?.RemoveListener("evt.GameMain.hide-poolgold-btn-red-dot", HideRedDot);
        EventBus.GetInstance()?.RemoveListener("evt.GameMain.refresh-poolgold-btn-data", RefreshPoolGoldData);


        transform.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    void RefreshPoolGoldData(object o =null)
    {
        NetUtils.Instance.PostRequest<NetMessageC2S, PoolGoldInfoS2C>("game/poolgold/info", new NetMessageC2S(), (NetMessageS2C<PoolGoldInfoS2C> res) =>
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
