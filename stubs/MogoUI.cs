// Stand-in for the MogoEngine UI list (MogoEngine.UISystem: DataGrid and ItemRender): only the
// members the game calls. A vertical list whose rows are copies of a row prefab carrying an
// ItemRender; each row is given one data item.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MogoEngine.UISystem
{
    /// <summary>One row of a DataGrid; subclasses show the data in OnSetData.</summary>
    public class ItemRender : MonoBehaviour
    {
        protected object m_renderData;

        public virtual void Awake() { }

        public void SetData(object data)
        {
            m_renderData = data;
            OnSetData(data);
        }

        protected virtual void OnSetData(object data) { }
    }

    /// <summary>
    /// Rows are copies of itemPrefab under content (default: this transform), placed itemHeight
    /// apart. With useLoopItems only visibleCount rows exist and they are reused: scrolling binds
    /// them to the data from the first visible index on. Otherwise there is one row per item.
    /// </summary>
    public class DataGrid : MonoBehaviour
    {
        public GameObject itemPrefab;
        public RectTransform content;
        public float itemHeight = 150;
        public int visibleCount = 8;
        public bool useLoopItems;

        Type renderType;
        object[] data = new object[0];
        readonly List<ItemRender> rows = new List<ItemRender>();

        /// <summary>Index of the data item at the top of the view.</summary>
        public int FirstIndex { get; private set; }

        public void SetItemRender(GameObject prefab, Type type)
        {
            itemPrefab = prefab;
            renderType = type;
        }

        public object[] Data
        {
            get { return data; }
            set { data = value ?? new object[0]; Refresh(); }
        }

        /// <summary>true scrolls to the top, false to the bottom.</summary>
        public void ResetScrollPosition(bool top) { ResetScrollPosition(top ? 0 : data.Length); }

        /// <summary>Scrolls so that data item index is at the top (as far as the list allows).</summary>
        public void ResetScrollPosition(int index)
        {
            int last = useLoopItems ? data.Length - visibleCount : data.Length - 1;
            FirstIndex = Mathf.Clamp(index, 0, Mathf.Max(0, last));
            Transform parent = content != null ? (Transform)content : transform;
            RectTransform rt = parent as RectTransform;
            if (rt != null) rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, FirstIndex * itemHeight);
            if (useLoopItems) Refresh();
        }

        void Refresh()
        {
            int count = useLoopItems ? Mathf.Min(visibleCount, data.Length) : data.Length;
            if (useLoopItems) FirstIndex = Mathf.Clamp(FirstIndex, 0, data.Length - count);
            int first = useLoopItems ? FirstIndex : 0;
            while (rows.Count < count) rows.Add(MakeRow());
            for (int i = 0; i < rows.Count; i++)
            {
                ItemRender row = rows[i];
                if (i >= count) { row.gameObject.SetActive(false); continue; }
                row.gameObject.SetActive(true);
                RectTransform rt = row.transform as RectTransform;
                if (rt != null) rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -(first + i) * itemHeight);
                row.SetData(data[first + i]);
            }
        }

        ItemRender MakeRow()
        {
            GameObject go = Instantiate(itemPrefab, content != null ? (Transform)content : transform);
            go.SetActive(true);
            Component c = renderType != null ? go.GetComponent(renderType) : go.GetComponent<ItemRender>();
            if (c == null) c = go.AddComponent(renderType);
            return (ItemRender)c;
        }
    }
}
