/*
 * Each frame places this UI element over a world object: it projects FollowTarget through the
 * global camera, scales by the global screen factors, and raises the result 40 units.
 */
using UnityEngine;

public class UIFollow : MonoBehaviour {

	private Vector3 TargetPos;
	public Transform FollowTarget;


	RectTransform rectTransform;
	void Start () {
        
        rectTransform = transform as RectTransform;        
	}

	// Update is called once per frame
	void Update () {
		if(FollowTarget!=null)
		{
            TargetPos = MonoSingleton_OnlyGM<Global>.instance.MainCamera.WorldToScreenPoint(FollowTarget.position);
			TargetPos.x *= MonoSingleton_OnlyGM<Global>.instance.ScreenScalex;
			TargetPos.y *= MonoSingleton_OnlyGM<Global>.instance.ScreenScaley;
			TargetPos.z=0;
			TargetPos.y += 40;
            
			rectTransform.localPosition=TargetPos;


        }


	}
}
