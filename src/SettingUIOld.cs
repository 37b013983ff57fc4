/*
 * A settings panel whose buttons are wired once in Start. The close button hides the panel's own
 * GameObject. The agreement, privacy and cancellation buttons open their screens through GameCtrl.
 * About only logs. Sign-out logs out a logged-in user or shows a toast to a guest. InitApproveUI
 * switches to a reduced layout that shows the contact info and hides the cancellation and sign-out
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingUIOld : MonoBehaviour
{

    public GameObject contactWay;

    public Button closeBtns;

    public Button userAgreementBtn;

    public Button privacyPolicyBtn;

    public Button accountCancellationBtn;

    public Button aboutBtn;

    public Button signoutBtn;

    public Text versionText;

    void Start()
    {
        closeBtns.onClick.AddListener(() =>
        {
            transform.gameObject.SetActive(false);
        });

        userAgreementBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenUserAgreementUI();
        });

        privacyPolicyBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenPrivacyPolicyUI();
        });

        accountCancellationBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenAccountCancellationUI();
        });

        aboutBtn.onClick.AddListener(() =>
        {
            AboutGame();
        });

        signoutBtn.onClick.AddListener(() =>
        {
            Signout();
        });


        // The version text is written only in Start, so it is not refreshed if GameMain.Version
        // changes later.
        versionText.text = GameMain.Version.ToString();
    }

    /// <summary>
    /// This only toggles active states, so it works whether or not Start has run yet.
    /// </summary>
    public void InitApproveUI()
    {
        this.contactWay.gameObject.SetActive(true);
        this.accountCancellationBtn.gameObject.SetActive(false);
        this.signoutBtn.gameObject.SetActive(false);
    }

    private void AboutGame()
    {
        Debug.Log("-----------AboutGames");
    }

    private void Signout()
    {
        Debug.Log("-----------Signout");
        if (NativeUtils.IsLogin())
        {
            // Both callbacks are null, so this panel does not react to the result of the logout.
            NativeUtils.LogOut(null, null);
        }
        else
        {
            GameCtrl.GetInstance().OpenToastUI("游客，不能退出登录。");
        }
    }

}
