/*
 * Raycast experiments that only log. Start casts a 3D ray through the bottom-left screen corner
 * and a 2D ray to the right of this object. Update casts from the mouse while the left button is
 * held and names the collider it hits. On a click or a first touch, it also logs the EventSystem's
 * selected object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RayTest : MonoBehaviour
{

    void Start()
    {
        RaycastHit hit;
        // The return value is ignored, so on a miss hit keeps its default and a zero point is
        // logged.
        Physics.Raycast(Camera.main.ScreenPointToRay(Vector3.zero),out hit);
        Debug.Log(hit.point);

        Ray2D r2d = new Ray2D(transform.position,Vector2.right);
        Debug.DrawRay(r2d.origin, r2d.direction, Color.blue);
        RaycastHit2D rhit = Physics2D.Raycast(r2d.origin,r2d.direction);
        Debug.Log(rhit.collider);
        if (rhit.collider != null)
        {
            Debug.Log(rhit.collider.name);
        }
    }
	
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
            
            RaycastHit hit;
            if (Physics.Raycast(r, out hit))
            {
                Debug.Log(123);
                Debug.DrawLine(r.origin, hit.point);
                GameObject go = hit.collider.gameObject;
                Debug.Log("click object name is " + go.name);
                if (go.tag == "xx")
                {
                    Debug.Log(111);
                }
            }
        }

        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            GameObject selected = EventSystem.current.currentSelectedGameObject;
            if (selected != null)
                Debug.Log(selected.name); // 打印出最上面被点击的游戏物体的名字
        }
    }
}
