/*
 * Runs the two-tab record screen (withdrawals and gold) on top of the data manager's cache.
 * Choosing a tab swaps the sprites and shows that tab's panel. It then either draws cached records
 * or emits a refresh and waits for the open-panel and load-success events. Scrolling to the bottom
 * fetches the next page and appends rows directly. The shared RECORD_STATUS field decides which
 * panel every reply draws into, and uiPageA tracks the last page loaded per tab. Disabling clears
 * the rows, page counters, pending flag and cache, so each opening starts from page 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class WithdrawalsRecordUI : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so GetInstance returns null until this component has started once.
    /// </summary>
    private static WithdrawalsRecordUI instance;
    /// <summary>
    /// The last page loaded per tab, indexed by RecordStatus; it starts at 1 because the refresh
    /// request always fetches page 1.
    /// </summary>
    private int[] uiPageA = new int[] { 1, 1 };
    public Image btnBg;
    public Image panelBg;
    public Button btnClose;
    public Button goldBtn;
    public Button withdrawBtn;
    public Sprite[] btnBgSA;
    public Sprite[] panelSA;
    public Sprite[] goldBtnSA;
    public Sprite[] withdrawBtnSA;
    public GameObject textNoRecord;
    public WithdrawRecordPanel[] objRecordPanelA;

    public GameObject prefabRecordItem;
    [HideInInspector]
    public RecordStatus RECORD_STATUS;
    /// <summary>
    /// The latest normalized scroll position of whichever panel moved last; all panels share this
    /// one field.
    /// </summary>
    private Vector2 scrollPosition;
    /// <summary>
    /// True while a next-page request is on its way; closing the screen drops it.
    /// </summary>
    private bool isLoadingNextPage;

    public static WithdrawalsRecordUI GetInstance()
    {
        return instance;
    }
    
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    private void OnScrollViewValueChanged(Vector2 v2)
    {
        this.scrollPosition = v2;
    }

    private void OnEnable()
    {
        for (int i = 0; i < objRecordPanelA.Length; ++i)
        {
            objRecordPanelA[i].Init();
            objRecordPanelA[i].scrollRect.onValueChanged.AddListener(this.OnScrollViewValueChanged); // 提现记录滚动播放
        }
        // GetHashCode on this int-based enum yields its value, so WITHDRAW picks index 0 and GOLD
        // picks index 1.
        objRecordPanelA[RECORD_STATUS.GetHashCode()].gameObject.SetActive(true);
        textNoRecord.gameObject.SetActive(false);
        btnClose.onClick.AddListener(GameCtrl.GetInstance().CloseWithdrawalsRecordUI);
        goldBtn.onClick.AddListener(OnClickGoldBtn);
        withdrawBtn.onClick.AddListener(OnClickWithdrawBtn); //默认
        EventBus.GetInstance().AddListener(EventDef.LOAD_WITHDRAW_RECORD_DATA_SUCCESS, this.OnLoadDataSuccess);

        // Selects the withdrawal tab on every enable, whatever tab was shown before.
        this.OnClickWithdrawBtn();
    }

    private void OnDisable()
    {
        for (int i = 0; i < objRecordPanelA.Length; ++i)
        {
            objRecordPanelA[i].scrollRect.onValueChanged.RemoveAllListeners();
        }
        btnClose.onClick.RemoveAllListeners();
        goldBtn.onClick.RemoveAllListeners();
        withdrawBtn.onClick.RemoveAllListeners();
        // Rows, counters and cached data are dropped together, so a reopened screen shows no
        // leftover rows at the old page.
        this.ClearList();
        this.InitUIPage();
        this.isLoadingNextPage = false;
        EventBus.GetInstance()?.RemoveListener(EventDef.LOAD_WITHDRAW_RECORD_DATA_SUCCESS, this.OnLoadDataSuccess);
        WithdrawalsRecordDataManager.GetInstance().ClearAllRecordData(); // 清除记录数据缓存
    }
    private void InitUIPage()
    {
        for (int i = 0; i < uiPageA.Length; ++i)
        {
            uiPageA[i] = 1;
        }
    }
    private void OnClickWithdrawBtn()
    {
        RECORD_STATUS = RecordStatus.WITHDRAW;
        SetShowNoRecordText(false);
        ShowBtnBg(RECORD_STATUS);
        ShowPanelBg(RECORD_STATUS);
        ShowPanel(RECORD_STATUS);
        LoadRecordData(RECORD_STATUS);

        // Sprite 0 of each button array is the unselected look and sprite 1 the selected one.
        goldBtn.GetComponent<Image>().sprite = goldBtnSA[0];
        withdrawBtn.GetComponent<Image>().sprite = withdrawBtnSA[1];
    }

    private void OnClickGoldBtn()
    {
        RECORD_STATUS = RecordStatus.GOLD;
        SetShowNoRecordText(false);
        ShowBtnBg(RECORD_STATUS);
        ShowPanelBg(RECORD_STATUS);
        ShowPanel(RECORD_STATUS);
        LoadRecordData(RECORD_STATUS);

        goldBtn.GetComponent<Image>().sprite = goldBtnSA[1];
        withdrawBtn.GetComponent<Image>().sprite = withdrawBtnSA[0];
    }

    /// <summary>
    ///  背景
    /// </summary>
    private void ShowBtnBg(RecordStatus recordStatus)
    {
        btnBg.sprite = btnBgSA[recordStatus.GetHashCode()];
    }

    private void ShowPanelBg(RecordStatus recordStatus)
    {
        panelBg.sprite = panelSA[recordStatus.GetHashCode()];
    }

    private void ShowPanel(RecordStatus recordStatus)
    {
        for(int i=0; i< objRecordPanelA.Length; ++i)
        {
            objRecordPanelA[i].gameObject.SetActive(i == recordStatus.GetHashCode());
        }
    }

    private void OnLoadDataSuccess(object param)
    {
        var recordItemArray = (PayHistoryS2C[])param;
        // Draws into the current tab's panel, whichever tab the data came from.
        SetRecordListData(objRecordPanelA[RECORD_STATUS.GetHashCode()], recordItemArray);
    }

    private void SetRecordListData(WithdrawRecordPanel panel, PayHistoryS2C[] data)
    {
        this.CreateItemUI(panel.listContent, data, this.prefabRecordItem);
        this.InitItemsUI(panel.listContent, data);
    }

    private void InitItemsUI(GameObject listObj, PayHistoryS2C[] data)
    {
        Debug.Log("---------InitItemsUI");
        // Relies on CreateItemUI having made exactly data.Length children.
        WithdrawRecordItem[] recordItems = listObj.transform.GetComponentsInChildren<WithdrawRecordItem>(true);
        for (var i = 0; i < data.Length; ++i)
        {
            recordItems[i].Init(data[i], RECORD_STATUS);
        }
    }

    private void CreateItemUI(GameObject listObj, PayHistoryS2C[] data, GameObject prf)
    {
        Debug.Log("---------CreateItemUI");
        // Matches the child count to the record count: 8 records over 5 rows adds 3 prefabs, and 5
        // records over 8 rows removes the first 3.
        int gap = data.Length - listObj.transform.childCount;
        if (gap > 0)
        {
            for (int i = 0; i < gap; ++i)
            {
                Instantiate(prf, listObj.transform);
            }
        }
        else
        {
            for (int i = 0; i < -gap; ++i)
            {
                // Uses DestroyImmediate, so the child count and the lookup in InitItemsUI already
                // see the smaller list.
                DestroyImmediate(listObj.transform.GetChild(0).gameObject);
            }
        }
    }

    public void OnScrollViewEndDrag(string panelName)
    {
        // In a ScrollRect, normalized y is 1 at the top and 0 at the bottom. Anything above 0
        // means the list is not at its end, so no page is fetched.
        if (this.scrollPosition.y > 0) // 向下滚动加载
        {
            return;
        }
        switch (RECORD_STATUS)
        {
            case RecordStatus.WITHDRAW:
                LoadAddListData(RecordStatus.WITHDRAW, Constant.PAY_HISTORY, this.objRecordPanelA[0]);
                break;
            case RecordStatus.GOLD:
                LoadAddListData(RecordStatus.GOLD, Constant.GOLD_HISTORY, this.objRecordPanelA[1]);
                break;
        }
    }

    private void LoadAddListData(RecordStatus recordStatus, string url, WithdrawRecordPanel panel)
    {
        // One next-page request at a time, so a second drag does not ask for the same page again.
        if (this.isLoadingNextPage)
        {
            return;
        }
        this.isLoadingNextPage = true;
        // Asks for the page after the last loaded one: after the first refresh uiPageA holds 1, so
        // page 2 is requested.
        PayHistoryC2S data = new PayHistoryC2S
        {
            page = this.uiPageA[recordStatus.GetHashCode()] + 1
        };

        var toastUI = GameCtrl.GetInstance().OpenToastUI("加载中...", "", 3f);
        
        NetUtils.Instance.PostRequest<PayHistoryC2S, PayHistoryS2C[]>(url, data, (res) =>
        {
            // The screen was closed meanwhile: its lists and counters start over from page 1.
            if (!this.isLoadingNextPage)
            {
                return;
            }
            this.isLoadingNextPage = false;
            if (res.code != 0)
            {
                GameCtrl.GetInstance().OpenToastUI(res.msg, "", 3f);
                return;
            }
            if(res.data != null && res.data.Length > 0)
            {
                // The counter advances only on a non-empty page, so an empty reply asks for the
                // same page again on the next drag.
                this.uiPageA[recordStatus.GetHashCode()]++;
                WithdrawalsRecordDataManager.GetInstance().AddRecordData((int)recordStatus, res.data);
                for (int i = 0; i < res.data.Length; ++i)
                {
                    // New rows are appended after the existing ones instead of redrawing the list.
                    var recordObj = Instantiate(this.prefabRecordItem, panel.listContent.transform);
                    recordObj.GetComponent<WithdrawRecordItem>().Init(res.data[i], recordStatus);
                }
            }
            
            // The loading toast is closed only on this path; a server error returns before
            // reaching it.
            if(toastUI != null)
            {
                Destroy(toastUI);
            }
        }, (msg) =>
        {
            this.isLoadingNextPage = false;
            GameCtrl.GetInstance().OpenToastUI(msg, "", 3f);
        });
    }

    public void LoadAddCashRecord(RecordStatus recordStatus, int page)
    {
        // Passes only the page number with the add-record event.
        EventBus.GetInstance().Emit(EventDef.REFRESH_ADD_WITHDRAW_RECORD_DATA, page);
    }

    public void LoadRecordData(RecordStatus recordStatus, bool isHideRecordPanel = true)
    {
        Debug.Log("-----------------------LoadRecordData");
        var recordArray = WithdrawalsRecordDataManager.GetInstance().GetData((int)recordStatus);
        Debug.Log("-----------------------rankData "+recordArray.Length);
        // An empty cache triggers a server refresh; otherwise the cached records are drawn at
        // once.
        if (recordArray == null || recordArray.Length == 0)
        {
            GameObject toastUI = null;
            // When hiding, all panels stay hidden under a loading toast until the open-panel event
            // shows this tab again.
            if (isHideRecordPanel)
            {
                toastUI = GameCtrl.GetInstance().OpenToastUI("加载中...", "", 3f);
                HideAllPanel();
            }
            // Registered before the Emit, so the open event raised from the refresh reply is
            // caught. It replaces one still waiting for an earlier tab.
            EventBus.GetInstance().AddOnlyListener(EventDef.OPEN_WITHDRAW_RECORD_PANEL, (object o) => {
                ShowPanel(recordStatus);
                if (toastUI != null)
                {
                    Destroy(toastUI);
                }
            });
            EventBus.GetInstance().Emit(EventDef.REFRESH_WITHDRAW_RECORD_DATA, (int)recordStatus);
            Debug.Log("-----------------------LoadRecordData 22 ");
        }
        else
        {
            this.OnLoadDataSuccess(recordArray);
        }
    }

    public void SetShowNoRecordText(bool isShow)
    {
        Debug.Log("----------------------SetShowNoRecordText isShow " + isShow.ToString());
        textNoRecord.gameObject.SetActive(isShow);
    }
    private void HideAllPanel()
    {
        for (int i = 0; i < objRecordPanelA.Length; ++i)
        {
            objRecordPanelA[i].gameObject.SetActive(false);
        }
    }

    private void ClearList()
    {
        for (int i = 0; i < this.objRecordPanelA.Length; ++i)
        {
            for (int j = 0; j < this.objRecordPanelA[i].listContent.transform.childCount; ++j)
            {
                // Destroy is deferred to the end of the frame, so childCount stays fixed during
                // the loop and each index reaches a different child.
                Destroy(this.objRecordPanelA[i].listContent.transform.GetChild(j).gameObject);
            }
        }
    }


    #region 数据定义
    /// <summary>
    /// 榜单显示状态
    /// </summary>
    public enum RecordStatus
    {
        /// <summary>
        /// The values double as indexes into uiPageA, the sprite arrays, objRecordPanelA and the
        /// data manager's lists, so their order must match those arrays.
        /// </summary>
        WITHDRAW,
        GOLD
    }

    #endregion
}
