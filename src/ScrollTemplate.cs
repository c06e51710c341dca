/*
 * A snapping horizontal list. Init reads the content children and spreads their snap points evenly
 * over the scrollbar's 0 to 1 range. When isChooseLevel is set, releasing the mouse tweens the
 * scrollbar to the nearest snap point. Each scrollbar change raycasts the screen centre and calls
 * Select on any Leveltem it hits. SelectLevelItem re-runs Init and then tweens to one item's
 * point.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ScrollTemplate : MonoBehaviour
{

    public GameObject mItemPrefab;
    public Transform modelRoot;
    private Transform mContentTransform;
    private Scrollbar mScrollbar;

    public List<Transform> dituList;

    List<RaycastResult> list;
    public EventSystem mEventSystem;
    public GraphicRaycaster gra;

    /// <summary>
    /// 是否是選關系統
    /// true -- 自動定位 設定lv選中後的縮放
    /// false -- 保持原本位置不動
    /// </summary>
    public bool isChooseLevel;

    /// <summary>
    /// 识别是否在滑动
    /// </summary>
    private bool _isMove;
    /// <summary>
    /// 判断是否在滑动还是在静止中
    /// </summary>
    private bool _isJudge;
    /// <summary>
    /// 保存这一帧的x坐标
    /// </summary>
    private float _lastX;
    /// <summary>
    /// 完全静止经历的时间
    /// </summary>
    private float _countTime;
    /// <summary>
    /// 每个按钮的价值大小,这里是静止时点的位置
    /// </summary>
    private float[] _itemPos;

    private int _itemNum;
    private float _perItemLength;
    private bool _flag;

    private void Awake()
    {
        Init();
    }

    private void Start()
    {

    }


    public void Init()
    {
        // Expects this child path and a "Scrollbar" child; if either is missing, Find returns null
        // and the following lines throw.
        mContentTransform = transform.Find("ScrollRect/ScorllView/Content");
        // The listener is added on the first Init only; later calls re-read the items.
        if (mScrollbar == null)
        {
            mScrollbar = transform.Find("Scrollbar").GetComponent<Scrollbar>();

            mScrollbar.onValueChanged.AddListener((float f) =>
            {
                _OnValueChange();
            });
        }

        _lastX = mScrollbar.value;
        _itemNum = mContentTransform.childCount;
        // With 5 items the step is 0.25, giving snap points 0, 0.25, 0.5, 0.75 and 1. One item
        // gets a single point at 0, and zero items give an empty array.
        _perItemLength = _itemNum > 1 ? 1f / (_itemNum - 1) : 0f;
        _itemPos = new float[_itemNum];

        for (int i = 0; i < _itemNum; i++)
        {
            _itemPos[i] = _perItemLength * i;
        }
    }

    private float initX = -0.17f;
    private Vector3 bigSize = new Vector3(1.3f, 1.3f, 1.3f);

    private void _OnValueChange()
    {
        if (isChooseLevel)
        {
            // Runs on every value change, including each tween step, so whatever sits at the
            // screen centre is selected as the list moves.
            list = GraphicRaycaster(new Vector2(Screen.width / 2, Screen.height / 2));
            foreach (var item in list)
            {
                if (item.gameObject.GetComponent<Leveltem>() != null)
                {
                    item.gameObject.GetComponent<Leveltem>().Select();
                }
            }
        }
    }
    float _timer = 0.2f;
    //异步
    IEnumerator JudgeStop()
    {
        float f1 = mScrollbar.value;
        yield return Time.deltaTime;
        float f2 = mScrollbar.value;
        if (Mathf.Abs(f1 - f2) <= 0.001)
        {
            setIsJudge();
            _lastX = mScrollbar.value;
            _flag = true;
            yield break;
        }
    }

    void Update()
    {
        if (isChooseLevel)
        {
            if (Input.GetMouseButtonUp(0))
            {
                _flag = false;
                

                // Snapping starts from the value at release. The 0.2s tween's own value changes
                // trigger the centre raycast again.
                _lastX = mScrollbar.value;

                DOTween.To(() => mScrollbar.value, value => mScrollbar.value = value, AutoPutInMiddle(_lastX), 0.2f);
            }
        }
    }

    List<RaycastResult> GraphicRaycaster(Vector2 pos)
    {
        PointerEventData pointerEventData = new PointerEventData(mEventSystem);
        pointerEventData.position = pos;
        //射线碰撞检测结果存储链表  
        List<RaycastResult> temp = new List<RaycastResult>();
        //射线碰撞检测  
        gra.Raycast(pointerEventData, temp);
        return temp;
    }

    /// <summary>
    /// 获取最接近于当前滑动位置的按钮位置
    /// </summary>
    /// <param name="curValue"></param>
    /// <returns></returns>
    public float AutoPutInMiddle(float curValue)
    {
        // Trace with points 0, 0.25, 0.5, 0.75 and 1 and curValue 0.4: the loop finds the 0.25–0.5
        // bracket, and 0.4 is nearer 0.5, so it returns 0.5. Values at or beyond the ends return
        // the first or last point, and _itemPos must hold at least one entry.
        int index = 0;
        int index2 = 0;
        for (int i = 0; i < _itemPos.Length - 1; i++)
        {
            if (_itemPos[i] <= curValue && _itemPos[i + 1] >= curValue)
            {
                index = i;
                index2 = i + 1;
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
        // The strict comparison sends ties to the higher point, so 0.375 returns 0.5.
        int index3 = Mathf.Abs(_itemPos[index] - curValue) < Mathf.Abs(_itemPos[index2] - curValue) ? index : index2;
        return _itemPos[index3];
    }

    /// <summary>
    /// 开启结束滑动判断
    /// </summary>
    public void setIsJudge()
    {
        _isJudge = true;
    }
    /// <summary>
    /// 选中目标关卡 使secollbar滑动到目标值
    /// </summary>
    /// <param name="level"></param>
    public void SelectLevelItem(int level)
    {
        Init();
        // level indexes _itemPos directly, so it must lie from 0 to item count minus 1. Init runs
        // first so children added since Awake get snap points.
        DOTween.To(() => mScrollbar.value, value => mScrollbar.value = value, _itemPos[level], 0.5f);
    }
}
