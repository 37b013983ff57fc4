/*
 * Blocks further clicks on the Button of the same GameObject for intervalV seconds after each
 * click. A click plays the click sound and clears interactable, and Update sets it back once the
 * timer passes the interval.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickInterval : MonoBehaviour
{
    Button btn;
    bool isClick;
    float intervalTime;
    public float intervalV = 1;

    void OnEnable()
    {
        // The listener is added on enable and removed on disable, so toggling the object never
        // registers OnClickBtn twice.
        GetBtn().onClick.AddListener(OnClickBtn);
    }

    void OnDisable()
    {
        GetBtn().onClick.RemoveListener(OnClickBtn);
        // Resetting here means a button disabled mid-interval comes back enabled and idle.
        intervalTime = 0;
        isClick = false;
        GetBtn().interactable = true;
    }

    private void Update()
    {
        if (isClick)
        {
            intervalTime += Time.deltaTime;
            // The timer uses scaled time, so at timeScale 0 the button stays locked. With
            // intervalV 1 at 60 fps, it reopens on the first frame past one second.
            if (intervalTime > intervalV)
            {
                intervalTime = 0;
                isClick = false;
                btn.interactable = true;
            }
        }
    }

    Button GetBtn()
    {
        if (btn == null)
        {
            btn = transform.GetComponent<Button>();
        }
        return btn;
    }

    void OnClickBtn()
    {
        // Needs an AudioCtrl that has run Awake, otherwise GetInstance returns null and this line
        // throws.
        AudioCtrl.GetInstance().PlayClickAudio();
        GetBtn().interactable = false;
        isClick = true;
        intervalTime = 0;
    }

}
