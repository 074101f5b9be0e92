// Stand-in for UUICenterOnChild, the paged-list plug-in that centres a scroll list on one child:
// only the members the game calls. The pages are the children of content (default: this
// transform), pageWidth apart; CenterOn moves the list so that page is in the middle, and so does a
// sideways swipe, which then calls onCenter.
using UnityEngine;

public class UUICenterOnChild : MonoBehaviour
{
    public RectTransform content;
    public float pageWidth = 1080;

    /// <summary>Called with the centred child after a swipe has turned the page.</summary>
    public System.Action<GameObject> onCenter;

    int page;
    float dragStart = -1;

    /// <summary>A sideways swipe of more than a fifth of a page turns one page, as the scroll's drag does.</summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0)) dragStart = Input.mousePosition.x;
        if (!Input.GetMouseButtonUp(0) || dragStart < 0) return;
        float dx = Input.mousePosition.x - dragStart;
        dragStart = -1;
        if (Mathf.Abs(dx) < pageWidth / 5) return;
        CenterOn(page + (dx < 0 ? 1 : -1));
        Transform list = content != null ? (Transform)content : transform;
        if (onCenter != null && list.childCount > 0) onCenter(list.GetChild(page).gameObject);
    }

    public int GetCurrentPageIndex() { return page; }

    /// <summary>Centres on page index, clamped to the pages there are.</summary>
    public void CenterOn(int index)
    {
        Transform list = content != null ? (Transform)content : transform;
        page = Mathf.Clamp(index, 0, Mathf.Max(0, list.childCount - 1));
        RectTransform rt = list as RectTransform;
        if (rt != null) rt.anchoredPosition = new Vector2(-page * pageWidth, rt.anchoredPosition.y);
    }
}
