/*
 * Smoothly trails a target at the offset it had when the scene started, and pulls the camera
 * further out as the target's x scale grows.
 */
using UnityEngine;
using DG.Tweening;

public class CameraFollow : MonoBehaviour
{
    public Transform FollowTarget;
    Vector3 _dir;
    public float MoveSpeed = 5;
    public bool IsEnd;
    public Transform CarModel;
     void Awake()
    {
        if (FollowTarget == null)
        {
            enabled = false;
            return;
        }
        // The offset is fixed here, and later positions scale it: an x scale of 3.5 gives a factor
        // of 1 + 2.5 / 2.5 = 2.
        _dir = transform.position - FollowTarget.position;
    }

    public void SetFollowPosition()
    {
		transform.position = FollowTarget.position + _dir * (1+(FollowTarget.localScale.x-1) / 2.5f);
	}

   void LateUpdate()
    {
        if (IsEnd)
        {
			// Once IsEnd is set the camera follows the CarModel from the target's CharacterStatus,
			// fetched once and then cached.
			if(CarModel==null)
			    CarModel = FollowTarget.GetComponent<CharacterStatus>().CarModel;
		 

			transform.position = Vector3.Lerp(transform.position, CarModel.position + _dir * (1 + (FollowTarget.localScale.x - 1)) / 2f, MoveSpeed * Time.deltaTime);
		}
        else
        {
           
		   transform.position = Vector3.Lerp(transform.position, FollowTarget.position + _dir * (1+(FollowTarget.localScale.x-1) / 2.5f) , MoveSpeed * Time.deltaTime);
	   }

    }
}
