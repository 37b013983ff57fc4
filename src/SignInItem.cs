/*
 * One day cell in the daily sign-in panel. Init fills the coupon, gold and day labels, hides
 * whichever reward is zero, shows the signed-in mark from status and the today highlight from
 * isToday, then picks a background. Days 1 to 6 get a native-size simple sprite and day 7 a sliced
 * sprite with fixed sizes. Any other day value keeps the previous background.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignInItem : MonoBehaviour
{
    /// <summary>
    /// 白
    /// </summary>
    public Text payTicketText;
    /// <summary>
    /// 绿
    /// </summary>
    public Text goldText;
    /// <summary>
    /// 蓝
    /// </summary>
    public Text dateText;
    public Image bgImage;
    public Image signInImage;
    /// <summary>
    /// 当前签到 or  签到完成
    /// </summary>
    public Image todayImage;

    /// <summary>
    /// Background sprites are indexed by Constant.BoolToInt of isToday.
    /// </summary>
    public Sprite[] bgImageSA;
    public class UIParams
    {
        public DailySigninInfoS2C.SignItem signItem;
        public bool isToday;
    }
    UIParams _uIParams;
    public void Init(UIParams m_uiParams)
    {
        _uIParams = m_uiParams;
        payTicketText.text = "" + _uIParams.signItem.coupon;
        goldText.text = "" + _uIParams.signItem.gold;
        dateText.text = "第" + _uIParams.signItem.day + "天";
        // The text is still written before hiding, so a zero reward just hides its label.
        payTicketText.gameObject.SetActive(_uIParams.signItem.coupon> 0);
        goldText.gameObject.SetActive(_uIParams.signItem.gold > 0);
        signInImage.gameObject.SetActive(_uIParams.signItem.status);
        todayImage.gameObject.SetActive(m_uiParams.isToday);
        switch (_uIParams.signItem.day)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                InitOneToSixBgImage(m_uiParams.isToday);
                break;
            case 7:
                InitSevenBgImage(m_uiParams.isToday);
                break;
            default:
                break;

        }
    }
    void InitOneToSixBgImage(bool _isToday)
    {
        bgImage.sprite = bgImageSA[Constant.BoolToInt(_isToday)];
        bgImage.type = Image.Type.Simple;
        bgImage.SetNativeSize();
    }
    void InitSevenBgImage(bool _isToday)
    {
        bgImage.sprite = bgImageSA[Constant.BoolToInt(_isToday)];
        bgImage.type = Image.Type.Sliced;
        // Sliced mode lets the seventh-day background stretch to 900×314 when it is today and
        // 860×276 otherwise.
        var size = bgImage.rectTransform.sizeDelta;
        if(_isToday)
        {
            size.x = 900f;
            size.y = 314f;
        }
        else
        {
            size.x = 860f;
            size.y = 276f;
        }
        bgImage.rectTransform.sizeDelta = size;


    }
}
