// Stand-in for UUICenterOnChild, the paged-list plug-in that centres a scroll list on one child:
// only the members the game calls. The pages are the children of content (default: this
// transform), pageWidth apart; CenterOn moves the list so that page is in the middle.
using UnityEngine;

public class UUICenterOnChild : MonoBehaviour
{
    public RectTransform content;
    public float pageWidth = 1080;

    int page;

    public int GetCurrentPageIndex() { return page; }

    /// <summary>Centres on page index, clamped to the pages there are.</summary>
    public void CenterOn(int index)
    {
        Transform list = content != null ? (Transform)content : transform;
        page = Mathf.Clamp(index, 0, Mathf.Max(0, list.childCount - 1));
        RectTransform rt = list as RectTransform;
        if (rt != null) rt.anchoredPosition = new Vector2(-page * pageWidth, rt.anchoredPosition.y);
    }

    public void CenterOn(Transform child) { CenterOn(child.GetSiblingIndex()); }
}
