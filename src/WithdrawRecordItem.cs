/*
 * Fills one row of the record list from a PayHistoryS2C, in one of two layouts chosen by the tab.
 * A withdrawal row shows time, amount and status text, coloured by status code; a gold row shows
 * time, a shortened name, a signed count and the gold icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class WithdrawRecordItem : MonoBehaviour
{
    public Text textRecordTime;
    public Text textRecordNum;
    public Text textRecordStatus;
    public Text textGoldName;
    public Text textGoldNum;
    public Image goldIcon;
    public Color colorNormalText;
    public Color colorRedText;

    public void Init(PayHistoryS2C itemData, WithdrawalsRecordUI.RecordStatus recordStatus)
    {
        // Any other RecordStatus value leaves the row untouched.
        switch (recordStatus)
        {
            case WithdrawalsRecordUI.RecordStatus.WITHDRAW:
                this.InitWithdrawItem(itemData);
                break;
            case WithdrawalsRecordUI.RecordStatus.GOLD:
                this.InitGoldItem(itemData);
                break;
        }
    }
    
    public void InitGoldItem(PayHistoryS2C itemData)
    {
        this.textRecordTime.text = Constant.unix2Str(itemData.time, "MM/dd HH:mm:ss");
        string name = itemData.name;
        // A name longer than 10 characters becomes its first 9 plus three dots, so a 12-character
        // name still shows as 12 characters; a 10-character name is kept whole.
        if (name.Length > 10)
        {
            name = name.Substring(0, 9) +"...";
        }
        this.textGoldName.text = name;
        
        // Zero counts as a gain: 0 shows "+0" in the normal colour, and -5 shows "-5" in red.
        bool isGain = itemData.count >= 0;
        this.textGoldNum.text = (isGain ? "+": "-") + System.Math.Abs(itemData.count);
        this.textGoldNum.color = isGain ? this.colorNormalText : this.colorRedText;
        this.goldIcon.gameObject.SetActive(true);
    }

    public void InitWithdrawItem(PayHistoryS2C itemData)
    {
        this.textRecordTime.text = Constant.unix2Str(itemData.time, "MM/dd HH:mm:ss");
        this.textRecordNum.text = Constant.ToFixedFloor(itemData.amount, 2) + "元";
        this.textRecordStatus.text = itemData.desc;
        var c = this.GetTextColor(itemData.status);
        this.textRecordTime.color = c;
        this.textRecordNum.color = c;
        this.textRecordStatus.color = c;
        this.goldIcon.gameObject.SetActive(false);
    }

    private Color GetTextColor(int status)
    {
        // Statuses 1 to 3 use the normal colour; 4 to 8 and any other value use red.
        switch(status)
        {
            case 1: return this.colorNormalText;
            case 2: return this.colorNormalText;
            case 3: return this.colorNormalText;
            case 4: return this.colorRedText;
            case 5: return this.colorRedText;
            case 6: return this.colorRedText;
            case 7: return this.colorRedText;
            case 8: return this.colorRedText;
            default: return this.colorRedText;
        }
    }
}
