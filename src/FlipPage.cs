/*
 * Makes a horizontal scroll view snap to its nearest child when the mouse is released, and moves a
 * cursor in step with the scrollbar. Init gives each content child one stop, spaced evenly over
 * the scrollbar's 0 to 1 range. On release in level-choosing mode, Update tweens the value to the
 * stop that AutoPutInMiddle picks. Each value change, including every tween step, moves the cursor
 * through the listener added in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class FlipPage : MonoBehaviour
{
    public ScrollRect scrollRect;
    public Scrollbar  scrollBar;
    public Transform  contentTransform;
    public Transform  cursor;
    public bool       isChooseLevel;

    int   _cursorMinX = -258;
    int   _cursorMaxX = 258;

    float _lastX;
    float[] _itemPos;
    int     _itemNum;

    float _perItemLength;
    bool  _flag;

    private void Start()
    {
        scrollBar.onValueChanged.AddListener((float f) => { _OnValueChange(); });
        Init();
    }

    public void Init()
    {
        _lastX         = scrollBar.value;
        _itemNum       = contentTransform.childCount;
        _perItemLength = 1f / (_itemNum - 1);
        _itemPos       = new float[_itemNum];
        for (var i = 0; i < _itemNum; i++)
        {
            // With five children the stops are 0, 0.25, 0.5, 0.75 and 1; call Init again if the
            // child count changes.
            _itemPos[i] = _perItemLength * i;
        }
    }

    private void Update()
    {
        if (!isChooseLevel) return;
        if (Input.GetMouseButtonUp(0))
        {
            _flag = false;
            _lastX = scrollBar.value;
            DOTween.To(() => scrollBar.value, x => scrollBar.value = x, AutoPutInMiddle(_lastX), 0.2f);
        }
    }

    void _OnValueChange()
    {
        // Maps the value 0..1 linearly onto cursor x from -258 to 258, so 0.5 puts the cursor at
        // 0.
        cursor.DOLocalMoveX(_cursorMinX + scrollBar.value * _cursorMaxX * 2, 0.1f);
    }

    public float AutoPutInMiddle(float curValue)
    {
        int nowItemPosIndex = 0;
        int nextItemPosIndex = 0;

        for (int i = 0; i < _itemPos.Length - 1; i++)
        {
            if (_itemPos[i] <= curValue && _itemPos[i + 1] >= curValue)
            {
                nowItemPosIndex  = i;
                nextItemPosIndex = i + 1;
                break;
            }
        }

        if (curValue <= 0)
        {
            return _itemPos[0];
        }

        if (curValue >= 1)
        {
            return _itemPos[_itemPos.Length - 1];
        }

        // Ties go to the later stop. With five stops, 0.3 lies between 0.25 and 0.5 and snaps to
        // 0.25.
        int nearIndex = Mathf.Abs(_itemPos[nowItemPosIndex] - curValue) < Mathf.Abs(_itemPos[nextItemPosIndex] - curValue)
            ? nowItemPosIndex
            : nextItemPosIndex;
        return _itemPos[nearIndex];
    }
}
