// The host example's building blocks for the scenes: objects with the names and the inspector
// values that the scripts look up.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    public static GameObject UI(string name, Transform parent, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        g.AddComponent<RectTransform>();
        return g;
    }

    public static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }

    public static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = UI(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, Transform parent, bool active = true)
    {
        Image i = UI(name, parent, active).AddComponent<Image>();
        i.sprite = new Sprite();
        return i;
    }

    /// <summary>A button wired to its handler, as the inspector's OnClick list would be.</summary>
    public static Button Btn(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        Image i = Img(name, parent, active);
        Button b = i.gameObject.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }
}
