/*
 * Tutorial overlay advanced by CheckHelp. Each call stores and persists the requested step. For
 * steps 1, 4, 6 and HelpOver it then moves, scales or hides a looping hand sprite and toggles the
 * hole mask and GameCtrl's guide mask. The step lives in PlayerPrefs under helpStepNum, so it
 * survives restarts. Init must run first, since it sets the static instance and finds the child
 * named hand.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpUI : MonoBehaviour
{
    public enum HelpState
    {
       HelpStep1,   // 首次开始游戏时
       HelpStep2,   // 首次合成铁球时 
       HelpStep3,   // 首次合成砖头时
       HelpStep4,   // 合成钻石时
       HelpStep5,   // 合成传送门时
       HelpStep6,   // 将免费按钮放在传送门中时

       HelpOver
    }

    static HelpUI instance = null;
    public static HelpUI GetInstance()
    {
        return instance;

    }

    public GameObject holeMask;
    GameObject hand;
    public GameObject target1;
    public GameObject target2;

    public void Init()
    {
        instance = this;
        hand = transform.Find("hand").gameObject;
    }
    static HelpState stepNum = HelpState.HelpStep1;
    public static HelpState StepNum
    {
        get
        {           
            // Each read reloads from PlayerPrefs with default 0, which is HelpStep1, so the static
            // field acts only as a cache.
            stepNum = (HelpState)PlayerPrefs.GetInt("helpStepNum", 0);
            return stepNum;
        }
        set
        {
            // Values past HelpStep6 become HelpOver, so nothing beyond the final state is stored.
            if (value > HelpState.HelpStep6)
            {
                value = HelpState.HelpOver;
            }
            PlayerPrefs.SetInt("helpStepNum", (int)value);
            stepNum = value;
        }
    }

    public void ShowHoleMask()
    { 
        holeMask.gameObject.SetActive(true);
    }
    public void HideHoleMask()
    {
        holeMask.gameObject.SetActive(false);
    }

    public void CheckHelp(HelpState step,GameObject m_target1 = null , GameObject m_target2 = null)
    {
        target1 = m_target1;
        target2 = m_target2;
        float _f = 0.5f;
        StepNum = step;
        Debug.Log( "-----------------------------------CheckHelp- stap " + step);
        switch (StepNum)
        {
            // Steps 2, 3 and 5 only record the step; the hand and masks keep their current state.
            case HelpState.HelpStep2:
                break;
            case HelpState.HelpStep3:
                break;
            case HelpState.HelpStep1:
                Debug.Log("-------------------hand " + hand);
                Debug.Log("-------------------hand null ? " +( hand == null).ToString());
                // Cancelling first keeps repeated calls from stacking looping tweens on the hand.
                LeanTween.cancel(hand);
                hand.SetActive(true);
                // Both targets must be set here. Offsets are multiples of 0.5, so the start sits
                // 1.15 below and 1.05 right of target1.
                var _st = target1.transform.position + Vector3.down * _f * 2.3f + Vector3.right * _f * 2.1f;
                var _end = target2.transform.position + Vector3.down * _f*1.7f + Vector3.left * _f*0.5f;
                hand.transform.position = _st;
                LeanTween.move(hand, _end, 1.7f).setRepeat(-1);

                ShowHoleMask();
                break;
            case HelpState.HelpStep4:
                LeanTween.cancel(hand);
                hand.SetActive(false);
                GameCtrl.GetInstance().guideMask.SetActive(false);
                HideHoleMask();
                break;
            case HelpState.HelpStep5:
                break;
            case HelpState.HelpStep6:
                LeanTween.cancel(hand);
                // The hand is reparented under this overlay, and target1 needs an Image component
                // for the guide highlight.
                hand.transform.parent = transform;
                hand.SetActive(true);
                var _st2 = target1.transform.position + Vector3.down * _f +  Vector3.right * _f ;
                hand.transform.position = _st2;
                LeanTween.scale(hand, Vector3.one * 1.3f,0.5f).setRepeat(-1);
                GameCtrl.GetInstance().guideMask.SetActive(true);
                GameCtrl.GetInstance().guideMask.GetComponent<Guide>().ShowHelp(6, target1.GetComponent<Image>());

                break;
            case HelpState.HelpOver:
                LeanTween.cancel(hand);
                hand.SetActive(false);
                GameCtrl.GetInstance().guideMask.SetActive(false);
                HideHoleMask();
                break;
            default:
                break;
        }
    }

}
