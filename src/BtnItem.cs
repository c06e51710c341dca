/*
 * Handles one tab button in a bar whose currently selected button is tracked by NewGameManager. On
 * selection, it shrinks the previous button, enlarges this one with DOTween over 0.3 s, and moves
 * the page view. It also refreshes the tab's content: parts for index 1, compose items for 3 and
 * 4. The bar's buttons are disabled until the enlarge tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Util;

public class BtnItem : MonoBehaviour
{
    public Image img;
    public Transform icon;
    public RectTransform rect;
    public Button btn;
    public Text btnText;

    public GameObject redPoint;

    /// <summary>
    /// Target size and icon scale for the selected state. _normalRect and a unit scale restore the
    /// unselected state.
    /// </summary>
    private Vector2 _bigRect = new Vector2(184, 175);
    private Vector2 _normalRect = new Vector2(134, 150);
    private Vector2 _bigIconSize = new Vector2(1.3f, 1.3f);
    private Color _disSelectColor = new Color(155 / 255.0f, 178 / 255.0f, 1);

    private int _bigFontSize = 29;
    private int _smallFontSize = 24;

    private float _selectH = 30;
    private float _speed = 0.3f;

    public int index;

    void Start()
    {
        btn.onClick.AddListener(_OnBtnClick);
    }

    private void _OnBtnClick()
    {
        OnSelectBtn();
    }

    // 选中
    public void OnSelectBtn()
    {
        // Selecting the current button does nothing. Otherwise curSelectBtn must already be set,
        // because the previous button is deselected first.
        if (NewGameManager.Instance.curSelectBtn == this)
        {
            return;
        }
        NewGameManager.Instance.curSelectBtn.OnDisSelectBtn();

        // 选中
        img.enabled = true;
        btnText.fontSize = _bigFontSize;
        btnText.color = Color.white;

        rect.DOSizeDelta(_bigRect, _speed);
        icon.DOScale(_bigIconSize, _speed).OnComplete(() =>
        {
            // curSelectBtn changes only when the tween ends. Until then, SetBtnListState(false)
            // keeps other clicks off, and the new current button's own Button stays disabled.
            NewGameManager.Instance.curSelectBtn = this;
            NewGameManager.Instance.SetBtnListState(true);
            NewGameManager.Instance.curSelectBtn.btn.enabled = false;
        });

        NewGameManager.Instance.SetBtnListState(false);

        // Page is index minus 2, so index 2 maps to page 0 and index 0 to page -2.
        NewGameManager.Instance.MovePage(index - 2);

        if (index == 1)
        {
            ChangePartUI.Instance.ReflashSword(-1);
            // Re-runs the click for the first toggle that is on, so the parts view matches the
            // current filter.
            var toggles = ChangePartUI.Instance.GetComponentsInChildren<Toggle>();
            for(int i = 0; i < toggles.Length; i++)
            {
                if (toggles[i].isOn)
                {
                    ChangePartUI.Instance.SelectBtnClick(i, true);
                    break;
                }
            }
        }
        if (index == 3 || index == 4)
        {
            ComposeManager.Instance.LoadItems();
        }
    }

    // 反选中
    public void OnDisSelectBtn()
    {
        img.enabled = false;
        btnText.fontSize = _smallFontSize;
        btnText.color = _disSelectColor;

        // 反选中
        rect.DOSizeDelta(_normalRect, _speed);
        icon.DOScale(Vector2.one, _speed);
    }
}
