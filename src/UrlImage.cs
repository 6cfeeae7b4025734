/*
 * Shows a picture on this object's Image, or else its SpriteRenderer, taken from a web URL via
 * UrlImageLoader, a Resources path, or the default sprite found at Awake. With a mask set, each
 * pixel keeps its colour but takes the mask's alpha, so picture and mask must match in size.
 * Downloaded sprites are named after their URL, and that name is handed back to UrlImageLoader's
 * pool when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using AldeLia;

public class UrlImage : MonoBehaviour
{
    public Image _image;
    public SpriteRenderer _spriteRenderer;
    public Sprite _mask;
    protected Sprite _defaultSprite;

    public System.Action<bool> _finishedCallback;
    private Texture2D _linkedTexture;

    void Awake()
    {
        if (_defaultSprite == null)
        {
            _image = gameObject.GetComponent<Image>();
            if (_image != null)
                _defaultSprite = _image.sprite;

            // If both components exist, the SpriteRenderer's sprite becomes the default, though
            // LinkSprite writes to the Image.
            _spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            if (_spriteRenderer != null)
                _defaultSprite = _spriteRenderer.sprite;
        }

        if (_defaultSprite != null)
        {
            // The default is rebuilt from its whole texture; isDefault keeps that texture out of
            // _linkedTexture so later calls don't destroy it.
            _defaultSprite = GetMaskedSprite(_defaultSprite.texture, true);
        }

    }

    public void SetImage(string url, System.Action<bool> finishedCallback = null)
    {
        if (string.IsNullOrEmpty(url))
        {
            LinkSprite(_defaultSprite);
        }
        else if (url.IndexOf("http") == 0 || url.IndexOf("https") == 0)
        {
            _finishedCallback = finishedCallback;

            UrlImageLoader.it.GetImage(url, UpdateUrlImage, true);
        }
        else
        {
            LinkSprite(GetMaskedSprite(Resources.Load<Texture2D>(url), false));
        }
    }

    private void LinkSprite(Sprite sprite)
    {
        if (_image != null)
        {
            _image.sprite = sprite;
        }
        else if (_spriteRenderer != null)
        {
            _spriteRenderer.sprite = sprite;
        }
    }

    private Sprite GetMaskedSprite(Texture2D tex, bool isDefault = false)
    {
        if (_linkedTexture != null)
        {
            // The last masked texture is destroyed on every call, before the null and size checks.
            Destroy(_linkedTexture);
        }

        if (tex == null)
            return null;

        if (_mask == null)
        {
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f), 1);
        }
        else
        {
            // E.g. a 128x128 picture with a 64x64 mask gives null, which clears the shown sprite.
            if (tex.width != _mask.texture.width || tex.height != _mask.texture.height)
            {
                AldeLia.SYTARADebug.LogWarning("[UrlImage]텍스쳐 사이즈와 마스크 사이즈가 같지 않습니다!");
                return null;
            }

            Texture2D maskedTex = new Texture2D(tex.width, tex.height, TextureFormat.ARGB32, false);

            // Both textures must be readable for GetPixels32; indexes match because the sizes are
            // equal.
            Color32[] texSrc = tex.GetPixels32();
            Color32[] mask = _mask.texture.GetPixels32();

            for (int i = 0; i < texSrc.Length; ++i)
            {
                texSrc[i].a = mask[i].a;
            }

            maskedTex.SetPixels32(texSrc);
            maskedTex.Apply();

            if (false == isDefault)
            {
                _linkedTexture = maskedTex;
            }

            return Sprite.Create(maskedTex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f), 1);
        }

    }

    private void UpdateUrlImage(string url, Texture2D tex)
    {
        Sprite sprite = GetMaskedSprite(tex, false);
        if (sprite != null)
        {
            sprite.name = url;
        }

        LinkSprite(sprite);

        if (_finishedCallback != null)
        {
            // Success means a texture arrived, even if masking then gave no sprite.
            _finishedCallback(tex != null ? true : false);
        }
    }

    void ClearTexture()
    {
        if (_image != null)
        {
            if (_image.sprite != null)
                UrlImageLoader.it.ReturnToPool(_image.sprite.name);
        }
        else if (_spriteRenderer != null && _spriteRenderer.sprite != null)
        {
            UrlImageLoader.it.ReturnToPool(_spriteRenderer.sprite.name);
        }
    }

    void OnDestroy()
    {
        ClearTexture();
    }

    public void Reset()
    {
        if (_image != null)
        {
            _image.sprite = _defaultSprite;
        }
        else if (_spriteRenderer != null)
        {
            _spriteRenderer.sprite = _defaultSprite;
        }
    }
}
