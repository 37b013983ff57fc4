using UnityEngine;
using UnityEngine.EventSystems;

public class WithdrawalsRecordPanelScrollView : MonoBehaviour, IEndDragHandler
{
    [HideInInspector]
    public string panelName;
    
    // Start is called before the first frame update
    void Start()
    {
        // The panel is named after the parent object, read in Start.
        this.panelName = this.transform.parent.name;
    }
    
    // OnEndDrag方法名不可修改
    public void OnEndDrag(PointerEventData eventData)
    {
        // Fires at the end of every drag; WithdrawalsRecordUI decides from the last scroll
        // position whether to load more.
        WithdrawalsRecordUI.GetInstance().OnScrollViewEndDrag(panelName);
    }
}
