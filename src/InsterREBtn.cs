/*
 * Countdown button for a timed red packet. Init hides it when GameMain.isApprove is set, or when
 * the packet has no time or no packets left. Otherwise it tweens the remaining seconds down to
 * zero while updating the label and the fill, then enables the button and starts the shake effect.
 * Hide stops the effect and the tween before deactivating.
 */
using UnityEngine;
using UnityEngine.UI;

public class InsterREBtn : MonoBehaviour
{
    /// <summary>
    /// 计时
    /// </summary>
    [HideInInspector]
    public float timer;
    public Text timerText;
    public Image timeImage;
    int id;
    public int Id { get => id; set => id = value; }
    public Transform imageGroup;
    // Start is called before the first frame update
    void Start()
    {
       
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

    public InsterREBtn SetId(int _id)
    {
        Id = _id;
        return this;
    }
    public void Init(GameInfoS2C.InsterRedPacketsInfo rpInfo)
    {
        Id = rpInfo.id;
        if (GameMain.GetInstance().isApprove)
        {
            Hide();
            return;
        }
        // A left_seconds of -1 and a remainder of 0 both mean there is nothing to count down to.
        if (rpInfo.left_seconds == -1 || rpInfo.remainder_red_packet == 0)
        {
            Hide();
        }
        else
        {
            Show();
            timer = rpInfo.left_seconds;
            timerText.text = Constant.FormatTime(rpInfo.left_seconds);
            StopMeituanBtnAnimation();
            // Clicks are blocked until the countdown completes.
            transform.GetComponent<Button>().enabled = false;
            LeanTween.cancel(gameObject);
            // Runs from timer to 0 over timer seconds, so the value tracks real seconds left. Fill
            // is that value over duration, e.g. 30 of 60 gives 0.5.
            LeanTween.value(gameObject, (float f) =>
            {
                timerText.text = Constant.FormatTime((long)f);
                timeImage.fillAmount = f / rpInfo.duration;
            }, timer, 0f, timer).setOnComplete(() =>
            {
                timerText.text = "领金币";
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
