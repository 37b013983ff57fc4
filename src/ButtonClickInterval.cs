using UnityEngine;
using UnityEngine.UI;

public class ButtonClickInterval : MonoBehaviour
{
    Button btn;
    bool isClick;
    float intervalTiem;
    public float intervalV = 1;

    void OnEnable()
    {
        GetBtn().onClick.AddListener(OnClickBtn);
    }

    void OnDisable()
    {
        GetBtn().onClick.RemoveListener(OnClickBtn);
        intervalTiem = 0;
        isClick = false;
        GetBtn().interactable = true;
    }

    private void Update()
    {
        if (isClick)
        {
            intervalTiem += Time.deltaTime;
            if (intervalTiem > intervalV)
            {
                intervalTiem = 0;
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
        AudioCtrl.GetInstance().PlayClickAudio();
        GetBtn().interactable = false;
        isClick = true;
        intervalTiem = 0;
    }

}
