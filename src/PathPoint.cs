/*
 * One point of a character's drawn trail. Each time the head advances, HeadChangeDistance adds the
 * step to this point's recorded distance. Once that distance exceeds RoadLength times LengthScale,
 * the point asks CharacterDrawPath to remove it as the last point.
 */
using UnityEngine;
using DG.Tweening;

public class PathPoint : MonoBehaviour
{
    public Transform Owner;
    public float nowDistance;//这个点已经记录的距离
    public CharacterDrawPath characterDrawPath;
    public CharacterStatus characterStatus;
    public bool IsUsed;
    private SpriteRenderer _SpriteRender;
    public GameObject[] rocks;
    void Awake()
    {
        _SpriteRender = GetComponentInChildren<SpriteRenderer>();
    }
    public void SetSize(Vector2 newsize)
    {
        _SpriteRender.size = newsize;
    }
    public void HeadChangeDistance(float distance)
    {
        nowDistance += distance;
        // For example, with RoadLength 20 and LengthScale 1.5, the point goes once it has recorded
        // more than 30.
        if(characterStatus.RoadLength * characterStatus.LengthScale < nowDistance)
        {
            characterDrawPath.RemoveLastPoint(this);
        }
    }
   public void ShowRocks()
    {
        // Each of the first two rocks gets its own random size, between 2 and 4 times its base
        // scale.
        rocks[0].transform.localScale = Vector3.one * Random.Range(2f, 4f);
        rocks[1].transform.localScale = Vector3.one * Random.Range(2f, 4f);
    }

    public void SetMyMat(Material mat)
    {
        _SpriteRender.material = mat;
    }
}
