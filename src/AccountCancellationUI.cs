/*
 * Confirmation dialog for removing the player's account. Start wires its three buttons. OK asks
 * the native layer to remove the account, then reloads the game on success or toasts the error on
 * failure. Cancel and close both just close the dialog.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AccountCancellationUI : MonoBehaviour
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
        NativeUtils.RemoveAccount((JObject jo) =>
        {
            GameMain.GetInstance().ReloadGame();
        }, (string error) =>
        {
            GameCtrl.GetInstance().OpenToastUI("注销账户失败"+ error,"",3f);
        });
    }
    void OnClickCancelBtn()
    {
        GameCtrl.GetInstance().CloseAccountCancellationUI();
    }
    void OnClickCloseBtn()
    {
        GameCtrl.GetInstance().CloseAccountCancellationUI();
    }
}
