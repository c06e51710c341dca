using UnityEngine;
using UnityEngine.UI;

public class UIImageFitter : MonoBehaviour // UI用来适应屏幕分辨率的比例
{
    private RectTransform _Rect; // UI image的Rect
    public RectTransform _CanvasRect; // Canvas的Rect

    // Use this for initialization
    void Start()
    {
        _Rect = GetComponent<RectTransform>();
        Fit();
    }

    /// <summary>
    /// 根据屏幕大小和image的宽高比修改image的大小
    /// </summary>
    void Fit()
    {
        // The rect's own ratio is kept, so the image is scaled without distortion.
        float screenRatio = (float)Screen.width / Screen.height;
        float rectRatio = _Rect.rect.width / _Rect.rect.height;
        // When the screen is wider than the rect, width fills the canvas and height follows the
        // rect's ratio; ratio 2 on a 1920-wide canvas gives 1920x960.
        if (screenRatio > rectRatio) // 图片的宽高比大于UI显示窗口的宽高比，说明UI显示窗口比较窄, 这个时候应当拉长图片宽度
        {
            _Rect.sizeDelta = new Vector2(_CanvasRect.rect.width, _CanvasRect.rect.width / rectRatio);
        }
        else // 图片的宽高比不大于UI显示窗口的宽高比，说明UI显示窗口比较宽，这个时候应当拉长图片高度
        {
            _Rect.sizeDelta = new Vector2(_CanvasRect.rect.height * rectRatio, _CanvasRect.rect.height);
        }
    }
}
