/*
 * Drives the hint button: it shows the remaining hint count or, at zero, a player image and a
 * one-off tips bubble, and can run a repeating shake animation on the button image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromptButton : MonoBehaviour
{
    public Image btnImage;  //按钮图片
    public GameObject tipsObj;
    public Button tipsCloseBtn;
    public Text tipsText;
    public GameObject playerImg;
    public Text  numText;

    /// <summary>
    /// Set once the zero-count bubble has shown; a positive count resets it, so the bubble appears
    /// once each time the count drops to zero.
    /// </summary>
    public bool isOpenTips = false;

    float shakingV = 0.2f;//摇晃速度
    float shakingAngle = 15;//摇晃幅度


    public void SetRewardHelpNum(int num)
    {
        tipsText.text = "看完1次广告:提示+" + num;
    }

    public void SetNumText(int num)
    {
        if (num > 0)
        {
            numText.text = "x" + num;
            numText.gameObject.SetActive(true);
            playerImg.SetActive(false);
            tipsObj.SetActive(false);
            isOpenTips = false;
        }
        else
        {
            numText.gameObject.SetActive(false);
            playerImg.SetActive(true);
            // The bubble is skipped while isApprove is set, and hides itself after 3 seconds.
            if(!isOpenTips && !GameMain.GetInstance().isApprove)
            {
                isOpenTips = true;
                tipsObj.SetActive(true);
                LeanTween.delayedCall(3,()=>{
                    tipsObj.SetActive(false);
                });
            }
        }
    }


    /// <summary>
    /// One shake swings to -15, +15, -15 degrees and back to 0 in 0.1 + 0.2 + 0.2 + 0.1 = 0.6 s,
    /// waits 5 s and starts again; stopping first keeps a second call from stacking loops.
    /// </summary>
    public void StartShakingAnimation()
    {
        StopShakingAnimation();
        LeanTween.rotateZ(btnImage.gameObject, -shakingAngle, shakingV * 0.5f).setOnComplete(() =>
        {
            LeanTween.rotateZ(btnImage.gameObject, shakingAngle, shakingV).setOnComplete(() =>
            {
                LeanTween.rotateZ(btnImage.gameObject, -shakingAngle, shakingV).setOnComplete(() =>
                {
                    LeanTween.rotateZ(btnImage.gameObject, 0, shakingV * 0.5f).setOnComplete(() =>
                    {

                        // The delay is bound to the button image, so LeanTween.cancel in
                        // StopShakingAnimation also ends the loop.
                        LeanTween.delayedCall(btnImage.gameObject, 5, () => { StartShakingAnimation(); });
                    });
                });
            });
        });
    }

    public void StopShakingAnimation()
    {
        LeanTween.cancel(btnImage.gameObject);
        btnImage.gameObject.transform.rotation = Quaternion.identity;
    }

    private void Start()
    {
        tipsCloseBtn.onClick.AddListener(()=>{
            tipsObj.SetActive(false);
        });
    }
}
