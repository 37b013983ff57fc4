/*
 * Shows the hint-item popup. Each time it opens it shows a flow ad and fetches the current hint
 * count. Its reward button plays a rewarded ad and then asks for a hint to be added.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromptUI : MonoBehaviour
{
    public Text numText;
    public Button closeBtn;
    public Button rewardBtn;

    private void Start()
    {
        rewardBtn.onClick.AddListener(OnClickRewardBtn);
        closeBtn.onClick.AddListener(OnClickCloseBtn);
    }

    /// <summary>
    /// Private, but passed to LoadUIData from OnEnable as the callback that writes the count.
    /// </summary>
    private void Init(ItemInfoS2C _uiParams)
    {
        numText.text = "x" + _uiParams.count;
    }


    public void OnClickCloseBtn()
    {
        GameCtrl.GetInstance().ClosePromptUI();
    }

    public void OnClickRewardBtn()
    {
        NativeUtils.ShowRewardAd(new RewardAdData() { pos = "prompt", ui_type = "ad" }, (RewardAdCbData adData) =>
        {
            ItemAddC2S _postData = new ItemAddC2S() { mode = ItemAddC2S.ItemAddMode.ad.GetHashCode(), item_name = "help" };
            // The ad data is merged only when the callback supplies it; the hint request is sent
            // either way.
            if (adData != null)
            {
                _postData = SentManager.AddEcpmsData(_postData, adData);
            }
            ConnectManager.GetInstance().PromptItemAdd(_postData);
            GameCtrl.GetInstance().ClosePromptUI();
            GameMain.GetInstance().CheckShowInsterAd(GameConfS2C.InsterAdPosType.prompt_reward);
        }, (string error) =>
        {
        });
    }

    private void OnEnable()
    {
        NativeUtils.ShowFlowAd("");
        LoadUIData(ItemInfoC2S.InfoMode.ad, Init);

    }

    private void OnDisable()
    {
        NativeUtils.HideFlowAd("");
    }


    /// <summary>
    /// Posts the info request for the "help" item with the mode enum sent through GetHashCode, then
    /// hands res.data to onComplete; a failed request opens the error screen.
    /// </summary>
    public static void LoadUIData(ItemInfoC2S.InfoMode mode, System.Action<ItemInfoS2C> onComplete)
    {
        Debug.Log("----------------------LoadUIData 111   ");
        NetUtils.Instance.PostRequest<ItemInfoC2S, ItemInfoS2C>(Constant.ITEM_INFO, new ItemInfoC2S() { mode = mode.GetHashCode(), item_name = "help" }, (res) =>
        {
            onComplete?.Invoke(res.data);
            Debug.Log("----------------------LoadUIData 2   ");
        }, (string error) =>
        {
            GameCtrl.GetInstance().OpenErrorUI();
        });

    }
}
