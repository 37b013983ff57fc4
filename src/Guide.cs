/*
 * Moves and resizes the mask's first child so it covers the target image, and step is only logged.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导遮罩：第n步时把遮罩的镂空区(第一个子物体)对准目标图片
/// </summary>
public class Guide : MonoBehaviour
{
    public void ShowHelp(int step, Image target)
    {
        Debug.Log("-----------------------------Guide ShowHelp " + step);
        RectTransform hole = (RectTransform)transform.GetChild(0);
        hole.position = target.transform.position;
        hole.sizeDelta = target.rectTransform.sizeDelta;
    }
}
