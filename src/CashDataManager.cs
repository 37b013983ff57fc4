/*
 * A lazily created singleton that caches the pay info returned by the server. Its constructor
 * subscribes to the refresh event, so nothing listens for that event until GetInstance is first
 * called. On a refresh it posts a request, stores the reply and emits the load-success event with
 * it. On a failure it clears the cache and opens the error UI.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


public class CashDataManager
{

    private static CashDataManager _instance;

    private PayInfoS2C _cashData;

    private CashDataManager()
    {
        EventBus.GetInstance().AddListener(EventDef.REFRESH_CASH_DATA, OnRefreshCashData);
    }

    public static CashDataManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new CashDataManager();
        }

        return _instance;
    }

    public PayInfoS2C GetCashData()
    {
        return _cashData;
    }

    public void ClearData()
    {
        _cashData = null;
    }

    private void OnRefreshCashData(object param)
    {
        SendPayInfo();
    }

    private void SendPayInfo()
    {
        NetUtils.Instance.PostRequest<NetMessageC2S, PayInfoS2C>(Constant.PAY_INFO, new NetMessageC2S(), (NetMessageS2C<PayInfoS2C> res) =>
        {
            Debug.Log("--------------SendPayInfo  " + res.data);

            // The reply is stored before the emit, so listeners that call GetCashData during the
            // event already get the new data.
            _cashData = res.data;
            Debug.Log("--------------_cashData  " + _cashData);
            EventBus.GetInstance().Emit(EventDef.LOAD_CASH_DATA_SUCCESS, _cashData);
            
        }, (string err) =>
        {
            Debug.Log("加载提现数据失败：" + err);

            // After a failure, GetCashData returns null until a later refresh succeeds.
            _cashData = null;

            GameCtrl.GetInstance().OpenErrorUI();
            
        });
    }

}
