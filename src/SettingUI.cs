/*
 * Settings panel. Init and Start set the audio and vibration toggle sprites, and Start wires every
 * button. The toggles flip GameMain's IsAudio and IsVibrator and redraw from the new values.
 * Sign-out and account cancellation buttons show only when the native layer reports a login, and
 * InitApproveUI hides both along with the about button.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SettingUI : MonoBehaviour
{
    public Button closeBtns;
    public Button audioSettingBtn;
    public Button vibratorSettingBtn;
    public Button userAgreementBtn;
    public Button privacyPolicyBtn;
    public Button accountCancellationBtn;
    public Button aboutBtn;
    public Button signoutBtn;
    public Text versionText;
    public Text emailText;
    /// <summary>
    /// Sprites are indexed by Constant.BoolToInt of each setting's state.
    /// </summary>
    public Sprite[] audioSA;
    public Sprite[] vibratorSA;
    public class UIParams
    { 
        public bool isAudio;
        public bool isVibrator;
        public string version;
        public string email;
    }
    /// <summary>
    /// Toggle sprites come from the given snapshot here. Start also redraws them from GameMain's
    /// values, so whichever runs last decides what is shown.
    /// </summary>
    public void Init(UIParams _p )
    {
        InitAudioSettingBtn(_p.isAudio);
        InitVibratorSettingBtn(_p.isVibrator);
        if(NativeUtils.IsLogin())
        {
            ShowSignoutAndAccountCancellationBtn();
        }
        else
        {      
            HideSignoutAndAccountCancellationBtn();
        }
        versionText.text = _p.version;
        emailText.text = _p.email;

    }
    void InitAudioSettingBtn(bool isOpen)
    {
        audioSettingBtn.GetComponent<Image>().sprite = audioSA[Constant.BoolToInt(isOpen)];
    }
    void InitVibratorSettingBtn(bool isOpen)
    {
        vibratorSettingBtn.GetComponent<Image>().sprite = vibratorSA[Constant.BoolToInt(isOpen)];
    }
    void Start()
    {
        InitAudioSettingBtn(GameMain.GetInstance().IsAudio);
        InitVibratorSettingBtn(GameMain.GetInstance().IsVibrator);
        audioSettingBtn.onClick.AddListener(() =>
        {
            // Writes the inverted value back to GameMain, then reads it again, so the icon
            // reflects what the property actually holds.
            GameMain.GetInstance().IsAudio = !GameMain.GetInstance().IsAudio;
            InitAudioSettingBtn(GameMain.GetInstance().IsAudio);
        });
        vibratorSettingBtn.onClick.AddListener(() =>
        {
            GameMain.GetInstance().IsVibrator = !GameMain.GetInstance().IsVibrator;
            InitVibratorSettingBtn(GameMain.GetInstance().IsVibrator);
        });
        closeBtns.onClick.AddListener(() =>
        {

            GameCtrl.GetInstance().CloseSettingUI();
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
    }
    public void InitApproveUI()
    {
        aboutBtn.gameObject.SetActive(false);
        accountCancellationBtn.gameObject.SetActive(false);
        signoutBtn.gameObject.SetActive(false);
    }
    public void ShowSignoutAndAccountCancellationBtn()
    {
        accountCancellationBtn.gameObject.SetActive(true);
        signoutBtn.gameObject.SetActive(true);
    }
    public void HideSignoutAndAccountCancellationBtn()
    {
        accountCancellationBtn.gameObject.SetActive(false);
        signoutBtn.gameObject.SetActive(false);
    }
    void AboutGame()
    {

    }
    void Signout()
    {
        // Login is checked again at click time rather than taken from Init: a logged-in user gets
        // the sign-out dialog, a guest gets a toast.
        if ( NativeUtils.IsLogin())
        {
            GameCtrl.GetInstance().OpenSignoutUI();
        }
        else
        {
            GameCtrl.GetInstance().OpenToastUI("游客，不能退出登录。", "", 3f);
        }
    }
}
