/*
 * Works like the Shanhu button pair. UpTaskBtn finds or adds a CheckShowUpTask on its parent in
 * Awake and registers itself, and that runs the first check. Each re-enable of the parent after
 * the first runs the check again. Unlike the Shanhu pair, visibility here comes from an
 * asynchronous native callback, and the checker shows no ad. While the button is active, it spins
 * its light forever.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CheckShowUpTask : MonoBehaviour
{
    private UpTaskBtn upTaskBtn;
    /// <summary>
    /// This skips the first OnEnable, which can run during AddComponent before Init has set
    /// upTaskBtn. Init performs that first check itself.
    /// </summary>
    private int onEnableCount = 0;

    public void Init(UpTaskBtn _upTaskBtn)
    {
        Debug.Log("----------------------------------CheckShowUpTask Init ");
        upTaskBtn = _upTaskBtn;
        upTaskBtn.CheckShowUpTaskBtn();
    }

    void OnEnable()
    {
        Debug.Log("------------------------------ CheckShowUpTask OnEnable ");
        if (onEnableCount > 0)
        {
            upTaskBtn.CheckShowUpTaskBtn();
        }
        onEnableCount++;
    }


}
public class UpTaskBtn : MonoBehaviour
{

    private Button upTaskBtn;
    public Image shanhuLight;
    private CheckShowUpTask checkShowUpTask;

    void Awake()
    {
        Debug.Log("----------------------------------UpTaskBtn Awake ");
        // The button must have a parent transform, or this throws.
        checkShowUpTask = transform.parent.gameObject.GetComponent<CheckShowUpTask>();
        if (checkShowUpTask == null)
        {
            checkShowUpTask = transform.parent.gameObject.AddComponent<CheckShowUpTask>();
        }
        checkShowUpTask.Init(this);

    }

    // Start is called before the first frame update
    void Start()
    {
        upTaskBtn = this.gameObject.GetComponent<Button>();

        upTaskBtn.onClick.AddListener(OnClickUpTaskBtn);

    }

    private void ShowUpTaskLightAnima()
    {
        Debug.Log("-----------------ShowUpTaskLightAnima");
        // The light rotates 360 degrees every 5 seconds around -forward and loops indefinitely.
        // Each update resets its local position to zero so it stays centred.
        LeanTween.rotateAroundLocal(shanhuLight.gameObject, -Vector3.forward, 360, 5f).setRepeat(-1).setOnUpdate((float f) =>
        {
            shanhuLight.transform.localPosition = Vector3.zero;
        });
    }

    private void HideUpTaskLightAnima()
    {
        Debug.Log("-----------------HideUpTaskLightAnima");
        LeanTween.cancel(shanhuLight.gameObject);
    }

    public void CheckShowUpTaskBtn()
    {

        // The result arrives through a callback, so the button keeps its current active state
        // until the native side answers.
        NativeUtils.IsShowClickEcpmButton((IsShowClickEcpmButtonCBData data) =>
        {
            // Setting the state to false fires OnDisable, which cancels the spin. Setting it to
            // true restarts the spin through OnEnable.
            this.gameObject.SetActive(data.isShow);
        });
    }
    void OnEnable()
    {
        ShowUpTaskLightAnima();
    }

    void OnDisable()
    {
        HideUpTaskLightAnima();
    }

    public void OnClickUpTaskBtn()
    {
        NativeUtils.ShowClickEcpmTask();
    }

}
