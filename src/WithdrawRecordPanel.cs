/*
 * Init caches the panel's RectTransform, list content and ScrollRect, searching inactive children
 * too; the fields are empty until it runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class WithdrawRecordPanel : MonoBehaviour
{
    [HideInInspector]
    public RectTransform rectTransform;
    [HideInInspector]
    public GameObject listContent;
    [HideInInspector]
    public ScrollRect scrollRect;
    [HideInInspector]
    public bool isSimple; // 简单排序

    public void Init()
    {
        rectTransform = this.transform.GetComponent<RectTransform>();
        listContent = this.transform.GetComponentInChildren<VerticalLayoutGroup>(true).gameObject;
        scrollRect = this.transform.GetComponentInChildren<ScrollRect>(true);
        // True only when "My" appears after the first character; a name starting with "My" gives
        // 0, and so false.
        isSimple = this.gameObject.name.IndexOf("My") > 0;
    }
}
