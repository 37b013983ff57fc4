/*
 * A toast popup. Init rejects a message or title containing shielded text by closing the toast and
 * opening the error UI. Otherwise it fills the title and content, hiding any part that is empty,
 * and schedules a fade-out after the given time. The fade takes the toast's alpha from 1 to 0 over
 * 0.4 seconds, then closes it through GameCtrl.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToastUI : MonoBehaviour
{
    public Text textTitle;

    public Text textContent;

    public GameObject toast;

    public void Init(string msg, string title = "", float time = 3f)
    {
        if (Constant.HasShieldStr(msg) || Constant.HasShieldStr(title))
        {
            GameCtrl.GetInstance().CloseToastUI(this.gameObject);
            GameCtrl.GetInstance().OpenErrorUI();
            return;
        }

        SetText(ref textTitle, title);
        SetText(ref textContent, msg);

        // Cancelling first restarts the timer when the same toast is initialised again, so only
        // one close is ever pending.
        CancelInvoke("DoClose");
        Invoke("DoClose", time);
    }

    private void SetText(ref Text textCtrl, string textStr)
    {
        // Only the empty string hides the field. A null value is not equal to "", so the field
        // gets null text and is shown.
        if (textStr != "")
        {
            textCtrl.text = textStr;
            textCtrl.gameObject.SetActive(true);
        }
        else
        {
            textCtrl.gameObject.SetActive(false);
        }
    }

    private void DoClose()
    {
        LeanTween.value(toast, (float val) =>
        {
            // The toast object must carry a CanvasGroup, which is looked up again on every tween
            // update.
            toast.GetComponent<CanvasGroup>().alpha = val;
        }, 1f, 0f, 0.4f).setEaseOutQuart().setOnComplete(() =>
        {
            GameCtrl.GetInstance().CloseToastUI(toast);
        });
    }
}
