/*
 * Logs every UI graphic that the assigned GraphicRaycaster reports under the screen centre, once
 * at startup, again whenever the A key is released and whenever the left mouse button is pressed.
 * Each query goes through the private helper, which builds a fresh pointer event for the assigned
 * EventSystem and fills a new result list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class BBTouchTest : MonoBehaviour
{
    List<RaycastResult> list;
    public EventSystem _mEventSystem;
    public GraphicRaycaster gra;

    // Use this for initialization
    void Start()
    {
        list = new List<RaycastResult>();
        list = GraphicRaycaster(new Vector2(Screen.width / 2, Screen.height / 2));
        foreach (var item in list)
        {
            Debug.Log(item);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.A))
        {
            list = GraphicRaycaster(new Vector2(Screen.width / 2, Screen.height / 2));
            foreach (var item in list)
            {
                Debug.Log(item);
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            // The probe point is always the screen centre, not the mouse position; integer
            // division means a 1081-pixel-wide screen gives x = 540.
            Vector2 pos = new Vector2(Screen.width / 2, Screen.height / 2);
            list        = GraphicRaycaster(pos);
            foreach (var item in list)
            {
                Debug.Log(item);
            }
        }
    }

    /// <summary>
    /// 传入位置，查找这个地方的ui元素
    /// </summary>
    private List<RaycastResult> GraphicRaycaster(Vector2 pos)
    {
        PointerEventData pointer = new PointerEventData(_mEventSystem);
        pointer.position         = pos;
        List<RaycastResult> list = new List<RaycastResult>();
        gra.Raycast(pointer, list);
        return list;
    }
}
