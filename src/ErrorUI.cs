/*
 * Error dialog whose restart button reloads the whole game through GameMain and whose close button
 * asks GameCtrl to close it; listeners are attached once in Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ErrorUI : MonoBehaviour
{
    public Button restartBtn;
    public Button closeBtn;
    void Start()
    {
        restartBtn.onClick.AddListener(OnClickRestartBtn);
        closeBtn.onClick.AddListener(OnClickCloseBtn);
    }
    void OnClickRestartBtn()
    {
        GameMain.GetInstance().ReloadGame();
    }
    void OnClickCloseBtn()
    {
        GameCtrl.GetInstance().CloseErrorUI();
    }
}
