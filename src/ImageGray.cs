/*
 * Switches an Image between its original texture and a greyscale copy. Setting IsGray rebuilds the
 * sprite. For grey, the luminance of each pixel is the dot product of its RGB with the _NowColor
 * weights, and alpha is kept. The sprite made by the previous switch, and its grey texture, are
 * destroyed first, so only one copy is alive at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageGray : MonoBehaviour
{
    bool isGray;
    Texture2D _Texture2D;
    Sprite _NowSprite;
    public Vector3 _NowColor = new Vector3(0.299f, 0.587f, 0.114f);

    public bool IsGray

    {
        get { return isGray; }
        set { isGray = value; UpdateColor(); }

    }

    void Awake()
    {
        // The source texture is captured once, here. Every later switch starts from it, so the
        // Image needs a sprite at Awake, and its texture must be readable for GetPixels.
        _Texture2D = transform.GetComponent<Image>().sprite.texture;
        UpdateColor();
    }



    //按值更改灰度值
    void UpdateColor()
    {
        // The sprite, and the grey texture, made by the last toggle are released before new ones
        // are made.
        if (_NowSprite != null)
        {
            // Only a generated grey texture is destroyed. The original texture is kept because the
            // sprite may wrap it directly.
            if (_NowSprite.texture != _Texture2D)
            {
                Destroy(_NowSprite.texture);
            }
            Destroy(_NowSprite);
        }
        if (isGray)
        {
            Color[] _ColorList = _Texture2D.GetPixels();
            for (int i = 0; i < _ColorList.Length; i++)
            {
                Vector3 _OldColor = new Vector3(_ColorList[i].r, _ColorList[i].g, _ColorList[i].b);
                // With the default weights, pure red (1,0,0) becomes 0.299, and white becomes
                // 0.299+0.587+0.114 = 1.0, so white stays white.
                float _CalcColor = Vector3.Dot(_OldColor, _NowColor);
                _ColorList[i] = new Vector4(_CalcColor, _CalcColor, _CalcColor, _ColorList[i].a);
            }
            // The new texture is the same size as the source, with no mipmaps, so the SetPixels
            // array lines up pixel for pixel.
            Texture2D _NowTexture = new Texture2D(_Texture2D.width, _Texture2D.height, TextureFormat.ARGB32, false);
            _NowTexture.SetPixels(_ColorList);
            _NowTexture.Apply();

            // The new sprite covers the whole texture with a centred pivot, and it is stored so
            // the next switch can release it.
            transform.GetComponent<Image>().sprite = _NowSprite = Sprite.Create(_NowTexture, new Rect(0, 0, _NowTexture.width, _NowTexture.height), Vector2.one * 0.5f);
        }
        else
        {
            transform.GetComponent<Image>().sprite = _NowSprite = Sprite.Create(_Texture2D, new Rect(0, 0, _Texture2D.width, _Texture2D.height), Vector2.one * 0.5f);
        }
    }
}
