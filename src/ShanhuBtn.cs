/*
 * Two components that work together to show a task button only while the native side reports the
 * task as valid. In Awake, ShanhuBtn finds or adds a CheckShowShanhuTask on its parent and
 * registers itself, and that runs the first visibility check. From then on, every time the parent
 * is re-enabled the check runs again, and the parent's enable and disable also show and hide a
 * native ad. While the button is active, it spins a light forever.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CheckShowShanhuTask : MonoBehaviour
{
    private ShanhuBtn shanhuBtn;
    /// <summary>
    /// If the checker is added with AddComponent on an active parent, its first OnEnable runs
    /// before Init has set shanhuBtn. Skipping the check when the count is 0 avoids using the null
    /// reference, and Init does the first check itself.
    /// </summary>
    private int onEnableCount = 0;

    public void Init(ShanhuBtn _shanhuBtn)
    {
        shanhuBtn = _shanhuBtn;
        shanhuBtn.CheckShowShanhuBtn();
    }

    void OnEnable()
    {
        NativeUtils.ShowShanhuAd();
        if (onEnableCount > 0)
        {
            shanhuBtn.CheckShowShanhuBtn();
        }
        onEnableCount++;
    }

    void OnDisable()
    {
        NativeUtils.HideShanhuAd();
    }

}
public class ShanhuBtn : MonoBehaviour
{

    private Button shanhuBtn;
    public Image shanhuLight;
    private CheckShowShanhuTask csst;

    void Awake()
    {
        Debug.Log("----------------------------------ShanhuBtn Awake ");
        // The button must have a parent transform, or this throws.
        csst = transform.parent.gameObject.GetComponent<CheckShowShanhuTask>();
        if (csst == null)
        {
            csst = transform.parent.gameObject.AddComponent<CheckShowShanhuTask>();
        }
        csst.Init(this);

    }

    // Start is called before the first frame update
    void Start()
    {
        shanhuBtn = this.gameObject.GetComponent<Button>();

        shanhuBtn.onClick.AddListener(OnClickShanhuBtn);

    }

    private void ShowShanhuLightAnima()
    {
        // Rotates the light 360 degrees every 5 seconds around -forward, and a repeat of -1 means
        // it loops indefinitely. Each update resets the local position to zero so the light stays
        // centred.
        LeanTween.rotateAroundLocal(shanhuLight.gameObject, -Vector3.forward, 360, 5f).setRepeat(-1).setOnUpdate((float f) =>
        {
            shanhuLight.transform.localPosition = Vector3.zero;
        });
    }

    private void HideShanhuLightAnima()
    {
        LeanTween.cancel(shanhuLight.gameObject);
    }

    public void CheckShowShanhuBtn()
    {
        bool isTaskValid = NativeUtils.IsShanhuTaskValid();
        // Deactivating here fires OnDisable, which cancels the spin. Reactivating restarts it
        // through OnEnable.
        this.gameObject.SetActive(isTaskValid);
        Debug.Log("----------------------------------CheckShowShanhuBtn " + isTaskValid);
    }
    void OnEnable()
    {
        ShowShanhuLightAnima();
    }

    void OnDisable()
    {
        HideShanhuLightAnima();
    }

    public void OnClickShanhuBtn()
    {
        NativeUtils.ShowShanhuTask();
    }

}
