/*
 * Each time the prompt is enabled, it loads gold-mode item info through PromptUI.LoadUIData and
 * shows the count and price. The reward button sends an item-add request and closes the prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class SimplePromptUI : MonoBehaviour
{
    public Text numText;

    public Text priceText;

    public Button rewardBtn;

    void Start()
    {
        rewardBtn.onClick.AddListener(OnClickRewardBtn);
    }

    private void Init(ItemInfoS2C _uiParams)
    {
        numText.text = "x" + _uiParams.count;

        priceText.text = "x" + _uiParams.price;
    }

    void OnEnable()
    {
        PromptUI.LoadUIData(ItemInfoC2S.InfoMode.gold, Init);

    }

    public void OnClickRewardBtn()
    {
        ItemAddC2S param = new ItemAddC2S();
        // On an enum, GetHashCode returns its underlying integer value, which is what the request
        // carries.
        param.mode = ItemAddC2S.ItemAddMode.gold.GetHashCode();
        param.item_name = "help";

        ConnectManager.GetInstance().PromptItemAdd(param);


        // The prompt closes right away, without waiting for the outcome of the add request.
        GameCtrl.GetInstance().CloseSimplePromptUI();
    }
}
