/*
 * A logout confirmation dialog. OK asks the native side to log out, then reloads the game on
 * success or shows a toast with the error. Cancel and close both just close the dialog through
 * GameCtrl.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SignOutUI : MonoBehaviour
{

    public Button okBtn;
    public Button cancelBtn;
    public Button closeBtn;

    public void Init(JObject data)
    {

    }


    void Start()
    {
        okBtn.onClick.AddListener(OnClickOkBtn);
        cancelBtn.onClick.AddListener(OnClickCancelBtn);
        closeBtn.onClick.AddListener(OnClickCloseBtn);
    }

    void OnClickOkBtn()
    {
        NativeUtils.LogOut((JObject jo) =>
        {
            Debug.Log("----------------------LogOut success ");
            // The reload happens only inside the success callback, so the game keeps running if
            // the logout fails.
            GameMain.GetInstance().ReloadGame();
        }, (string error) =>
        {
            Debug.Log("----------------------LogOut fail ");
            GameCtrl.GetInstance().OpenToastUI("退出游戏失败" + error);
        });

    }

    void OnClickCancelBtn()
    {
        GameCtrl.GetInstance().CloseSignoutUI();
    }

    void OnClickCloseBtn()
    {
        GameCtrl.GetInstance().CloseSignoutUI();
    }
}
