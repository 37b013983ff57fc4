/*
 * Drives a login prompt whose login button calls NativeUtils.SendLoginWX only when the read toggle
 * is on, with buttons that open the user agreement and privacy policy screens. While the toggle is
 * off, the red bubble's first child floats up and down in an endless LeanTween loop. Pressing
 * login with the toggle off plays a short side-to-side shake, which then hands back to the float
 * loop. Turning the toggle on cancels the tweens, recentres the child and hides the bubble.
 */
using UnityEngine;
using DentedPixel;
using UnityEngine.UI;

public class WXLoadingUI : MonoBehaviour
{
    public Toggle readToggle;
    public GameObject redBubble;
    public Button wxBtn;
    public Button userAgreementBtn;
    public Button privacyPolicyBtn;

    private float flutterR = 10f; //红色气泡摆动的幅度
    private float flutterTime = 0.8f; //摆动时间

    private float shakingR = 10; //红色气泡晃动时的幅度
    private float shakingTime = 0.1f;

    void Start()
    {
        readToggle.onValueChanged.AddListener(OnReadToggleValueChanged);
        this.wxBtn.onClick.AddListener(() =>
        {
            if (this.readToggle.isOn)
            {
                NativeUtils.SendLoginWX();
            }else
            {
                this.redBubble.gameObject.SetActive(true);
                this.PlayRedBubbleShaking(this.redBubble.transform.GetChild(0));
            }
        });
        this.userAgreementBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenUserAgreementUI();
        });
        this.privacyPolicyBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenPrivacyPolicyUI();
        });
        PlayRedBubbleAnima();
    }

    private void OnReadToggleValueChanged(bool isON)
    {
        if (isON)
        {
            // Stops before hiding, so the loop's tweens end and the icon is left at its rest
            // position.
            this.StopRedBubbleAnimation(this.redBubble.transform.GetChild(0));
            this.redBubble.gameObject.SetActive(false);
        }
        else
        {
            this.redBubble.gameObject.SetActive(true);
            this.PlayRedBubbleAnima();
        }
    }

    #region 气泡动画
    public void PlayRedBubbleAnima()
    {
        // Child 0 of the bubble is the part that moves; the bubble object itself stays put.
        StartRedBubbleAnimation(this.redBubble.transform.GetChild(0));
    }


    public void StartRedBubbleAnimation(Transform transformBtnIcon)
    {
        if (transformBtnIcon == null)
        {
            return;
        }
        // Cancels any running tweens first, so repeated calls restart the loop instead of stacking
        // movements.
        this.StopRedBubbleAnimation(transformBtnIcon);

        // LeanMoveLocal targets absolute local positions. With flutterR 10 and flutterTime 0.8,
        // the icon goes to y 10, then to y -10, then back to 0, a 2.4 second cycle.
        transformBtnIcon.gameObject.LeanMoveLocal(Vector3.up * this.flutterR, this.flutterTime)
                       .setOnComplete(() =>
                       {
                           transformBtnIcon.gameObject.LeanMoveLocal(Vector3.down * this.flutterR, this.flutterTime)
                                          .setOnComplete(() =>
                                          {
                                              transformBtnIcon.gameObject.LeanMoveLocal(Vector3.zero, this.flutterTime)
                                                       .setOnComplete(() =>
                                                       {
                                                           // A zero-delay call keyed to the same object
                                                           // restarts the cycle from its completion callback.
                                                           LeanTween.delayedCall(transformBtnIcon.gameObject, 0, () =>
                                                           {
                                                               this.StartRedBubbleAnimation(transformBtnIcon);
                                                           });
                                                       });
                                          });
                       });
    }

    public void PlayRedBubbleShaking(Transform transformBtnIcon)
    {
        // Cancels the float loop so the two motions do not fight over the icon's position.
        LeanTween.cancel(transformBtnIcon.gameObject);
        // Three steps of shakingTime 0.1 move it to x -10, then x 10, then back to 0, 0.3 seconds
        // in all, after which the float loop starts again.
        transformBtnIcon.gameObject.LeanMoveLocal(Vector3.left * this.shakingR, this.shakingTime)
                       .setOnComplete(() =>
                       {
                           transformBtnIcon.gameObject.LeanMoveLocal(Vector3.right * this.shakingR, this.shakingTime)
                                          .setOnComplete(() =>
                                          {
                                              transformBtnIcon.gameObject.LeanMoveLocal(Vector3.zero, this.shakingTime)
                                                       .setOnComplete(() =>
                                                       {
                                                           LeanTween.delayedCall(transformBtnIcon.gameObject, 0, () =>
                                                           {
                                                               this.StartRedBubbleAnimation(transformBtnIcon);
                                                           });
                                                       });
                                          });
                       });
    }

    public void StopRedBubbleAnimation(Transform transformBtnIcon)
    {
        if (transformBtnIcon == null)
        {
            return;
        }
        LeanTween.cancel(transformBtnIcon.gameObject);
        // Resets the offset so a later start begins from the centre.
        transformBtnIcon.gameObject.transform.localPosition = Vector3.zero;
    }
    #endregion
}
