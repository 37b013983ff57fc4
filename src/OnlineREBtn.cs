/*
 * Countdown button for an online red packet. Init hides it when GameMain.isApprove is set or
 * left_seconds is -1. Otherwise it tweens label and fill down to zero, then enables clicking and
 * starts a shake effect. Clicking opens the online red envelope dialog, passing this button.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineREBtn : MonoBehaviour
{
    /// <summary>
    /// 计时
    /// </summary>
    [HideInInspector]
    public float timer ;
    public Text timerText;
    public Image timeImage;
    int id;
    public int Id { get => id; set => id = value; }
    public Transform imageGroup;
    // Start is called before the first frame update
    void Start()
    {
        transform.GetComponent<Button>().onClick.AddListener(OnClickBtn);
    }
    void OnClickBtn()
    {
        GameCtrl.GetInstance().OpenOnlineRedEnvelopeUI(this);


    }
    void Show()
    {
        gameObject?.SetActive(true);
    }
    public void Hide()
    {
        StopMeituanBtnAnimation();
        LeanTween.cancel(gameObject);
        gameObject?.SetActive(false);
    }
    public OnlineREBtn SetId(int _id)
    {
        Id = _id;
        return this;
    }
    public void Init(GameInfoS2C.RedPacketsInfo rpInfo)
    {
        Id = rpInfo.id;
        if (GameMain.GetInstance().isApprove)
        {
            Hide();
            return;
        }
        // Only -1 hides the button here; no remaining-packet count is checked.
        if(rpInfo.left_seconds == -1)
        {          
            Hide();
        }
        else
        {
            Show();
            timer = rpInfo.left_seconds;
            timerText.text = Constant.FormatTime(rpInfo.left_seconds);
            StopMeituanBtnAnimation();
            // Disabling the Button component blocks clicks until the tween completes, while the
            // listener added in Start stays attached.
            transform.GetComponent<Button>().enabled = false;
            LeanTween.cancel(gameObject);
            // Runs from the remaining seconds to 0 over that many seconds. Fill is seconds left
            // over duration, e.g. 45 of 90 gives 0.5.
            LeanTween.value(gameObject, (float f) =>
            {
                timerText.text = Constant.FormatTime((long)f);
                timeImage.fillAmount = f / rpInfo.duration;
            }, timer, 0f, timer).setOnComplete(() =>
            {
                timerText.text = "可领取";
                timeImage.fillAmount = 0f;
                transform.GetComponent<Button>().enabled = true;
                StartMeituanBtnAnimation();
            });

        }

    }

    public void StartMeituanBtnAnimation()
    {
        EffectsManager.GetInstance().StartShakingAnimation(imageGroup);
    }
    public void StopMeituanBtnAnimation()
    {
        EffectsManager.GetInstance().StopShakingAnimation(imageGroup);
    }
}
