/*
 * Whenever the object is enabled it scales from zero to (1,1,0) over half a second with an
 * overshooting ease and then calls onEnableComplete; disabling calls onDisableComplete at once.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class DialogEnterAnim: MonoBehaviour
{
    public Action onEnableComplete;
    public Action onDisableComplete;

    private void OnEnable()
    {
        transform.GetComponent<RectTransform>().localScale = Vector3.zero;

        LeanTween.scale(gameObject, new Vector3(1, 1, 0), 0.5f).setEaseOutBack().setOnComplete(()=>
        {
            onEnableComplete?.Invoke();
        });

    }

    private void OnDisable()
    {
        onDisableComplete?.Invoke();
    }

    public void SetOnEnableComplete(Action _onComplete)
    {
        onEnableComplete = _onComplete;
    }

    public void SetOnDisableComplete(Action _onComplete)
    {
        onDisableComplete = _onComplete;
    }
}
