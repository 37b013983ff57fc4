/*
 * A lazily created singleton that caches record pages per tab in two lists indexed by RecordStatus
 * (0 withdraw, 1 gold). When the REFRESH_WITHDRAW_RECORD_DATA event arrives it fetches page 1. It
 * stores the reply only if it is non-empty and its tab is still the one shown, then emits the
 * load-success event with a copy, followed by the open-panel event. The UI appends later pages
 * through AddRecordData.
 */
using System.Collections.Generic;
using UnityEngine;

public class WithdrawalsRecordDataManager
{
    private static WithdrawalsRecordDataManager _instance;
    List<PayHistoryS2C>[] _dataA = new List<PayHistoryS2C>[2];

    /// <summary>
    /// The refresh handler is registered here, so refreshes are handled only after something has
    /// called GetInstance.
    /// </summary>
    private WithdrawalsRecordDataManager()
    {
        for(int i=0; i<_dataA.Length; ++i)
        {
            this._dataA[i] = new List<PayHistoryS2C>();
        }
        EventBus.GetInstance().AddListener(EventDef.REFRESH_WITHDRAW_RECORD_DATA, this.OnRefreshData);
    }
    public static WithdrawalsRecordDataManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new WithdrawalsRecordDataManager();
        }
        return _instance;
    }

    public void AddRecordData(int index, PayHistoryS2C[] records)
    {
        this._dataA[index].AddRange(records);
    }
    /// <summary>
    /// Returns a copy, so callers can't change the cache through it.
    /// </summary>
    public PayHistoryS2C[] GetData(int index)
    {
        return this._dataA[index].ToArray();
    }

    public void ClearAllRecordData()
    {
        for(int i=0; i<this._dataA.Length; ++i)
        {
            this._dataA[i].Clear();
        }
    }
    private void ClearRecordData(int index)
    {
        this._dataA[index].Clear();
    }
    private void SetRecordData(int index, PayHistoryS2C[] res)
    {
        this._dataA[index].Clear();
        this._dataA[index].AddRange(res);
        // Emits a copy of the replaced list, which WithdrawalsRecordUI.OnLoadDataSuccess draws
        // into the current tab's panel.
        EventBus.GetInstance().Emit(EventDef.LOAD_WITHDRAW_RECORD_DATA_SUCCESS, this._dataA[index].ToArray());
    }

    private string GetUrl(WithdrawalsRecordUI.RecordStatus rs)
    {
        if (rs == WithdrawalsRecordUI.RecordStatus.WITHDRAW)
        {
            return Constant.PAY_HISTORY;
        }
        else if (rs == WithdrawalsRecordUI.RecordStatus.GOLD)
        {
            return Constant.GOLD_HISTORY;
        }

        // Any status besides the two tabs yields an empty URL.
        return "";
    }
    private void OnRefreshData(object param)
    {
        // LoadRecordData emits a boxed int; unboxing it as this enum works because the enum's
        // underlying type is int.
        WithdrawalsRecordUI.RecordStatus status = (WithdrawalsRecordUI.RecordStatus)param;
        string url = GetUrl(status);
        PayHistoryC2S data = new PayHistoryC2S
        {
            page = 1
        };
        Debug.Log("---------------------OnRefreshData ");
        NetUtils.Instance.PostRequest<PayHistoryC2S, PayHistoryS2C[]>(url, data, (res) =>
        {
            // A server error code shows its message and leaves the cache unchanged.
            if (res.code != 0)
            {
                GameCtrl.GetInstance().OpenToastUI(res.msg, "", 3f);
                return;
            }
            Debug.Log("---------------------PostRequest ");
            if (status == WithdrawalsRecordUI.GetInstance().RECORD_STATUS)
            {
                WithdrawalsRecordUI.GetInstance().SetShowNoRecordText(res.data == null || res.data.Length == 0);
            }
            // An empty result, or one for a tab no longer shown, leaves the cache as it was and
            // emits neither success nor the open-panel event; that tab asks again when chosen.
            if (res.data == null || res.data.Length == 0 || status != WithdrawalsRecordUI.GetInstance().RECORD_STATUS)
            {
                return;
            }
            this.SetRecordData((int)status, res.data);
            EventBus.GetInstance().EmitOnce(EventDef.OPEN_WITHDRAW_RECORD_PANEL, null);
        }, (err) =>
        {
            Debug.Log("加载任务数据失败：" + err);
            // A transport failure empties that tab's cache, so the next selection of that tab asks
            // again.
            this.ClearRecordData((int)status);
        });
    }
}
