/*
 * Keeps a list of UI elements pinned to this object's screen position. Each frame it projects the
 * object through the camera cached in Awake, scales by the global screen factors, and writes the
 * anchored position of every element. It can also show, hide or destroy them all.
 */
using UnityEngine;

public class UIFollowObject : MonoBehaviour {

	Camera MainCamera;
	void Awake()
	{
		MainCamera = Camera.main;
	}

	public void OnEnable()
	{

	}

	System.Collections.Generic.List<RectTransform> FollowObject = new System.Collections.Generic.List<RectTransform>();
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < FollowObject.Count; i++)
		{
			Vector3 posNew=MainCamera.WorldToScreenPoint(transform.position);
			posNew.x *=  MonoSingleton_OnlyGM<Global>.instance.ScreenScalex;
			posNew.y *=  MonoSingleton_OnlyGM<Global>.instance.ScreenScaley;
			posNew.z = 0;
			FollowObject[i].anchoredPosition = posNew;
		}
	}

	public void ShowMyUIObj(bool show)
	{
		for(int i=0;i<FollowObject.Count;i++)
		{
			FollowObject[i].gameObject.SetActive(show);
		}
	}

	public void AddFollowUI(Transform tran)
	{
		FollowObject.Add(tran as RectTransform);
	}

	public void RemoveFollowUI(Transform tran)
	{
		FollowObject.Remove (tran as RectTransform);
	}

	public void CleanAll()
	{
		for (int i = 0; i < FollowObject.Count; i++) {

			Destroy (FollowObject[i].gameObject);
		}
		FollowObject.Clear ();
	}
}
