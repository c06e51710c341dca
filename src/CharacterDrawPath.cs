/*
 * Lays down a trail of pooled path points behind a moving character and keeps them in creation
 * order. CharacterMotor calls AddPathPoint with the distance covered, then CheckAllPointDistance
 * to age every point. Points go back to the pool through RemoveLastPoint or ClearPoints.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterDrawPath : MonoBehaviour
{
    public float PointMargin = 0.02f;
    public GameObject PathPointPrefab;
    public GameObject PathPointNoRock;
    private CharacterMotor _CharacterMotor;
    private CharacterStatus _CharacterStatus;

    private List<PathPoint> _PathPoints;
    public Material PointMat;
    private float PointOffset;
    float createRockTime = 0.03f;
    float nowTime = 0f;
    bool curShowRock = false;
    PathPoint point = null;
    /// <summary>
    /// Reused for every point: the width stays 0.72 and y is overwritten on each call.
    /// </summary>
    Vector2 RoadDefaultSize = 0.72f * Vector2.one;
    void Awake()
    {

        _PathPoints = new List<PathPoint>();

        _CharacterMotor = GetComponent<CharacterMotor>();
        _CharacterStatus = GetComponent<CharacterStatus>();

        // A small random height offset per character keeps different trails at slightly different
        // heights.
        PointOffset = Random.Range(0, 0.01f);
    }


    /// <summary> 获取指定数量的点 </summary>
    /// <param name="num"> 数量 </param>
    public PathPoint[] GetDurPathPoints(int num)
    {
        // Samples from newest to oldest with a stride of Count / num, truncated. Example: 10
        // points and num 3 give stride 3 and indices 9, 6, 3, 0, so four points come back. When
        // num exceeds Count, every point is returned.
        int split;
        if (num > _PathPoints.Count)
        {
            split = 1;
        }
        else
        {
            split = (int)(_PathPoints.Count / (num * 1f));
        }

        List<PathPoint> points = new List<PathPoint>();
        for (int i = _PathPoints.Count - 1; i >= 0; i -= split)
        {
            points.Add(_PathPoints[i]);
        }
        return points.ToArray();
    }
    /// <summary>
    /// 增加一个点
    /// </summary>
    /// <param name="center">道具怎么挂载的位置点</param>
    /// <param name="pointForward">道具的方向</param>
    /// <param name="length">道路长度，用来计算缩放</param>
    /// <returns></returns>
    public PathPoint AddPathPoint(Vector3 center, Quaternion pointForward, float length = 0)
    {

        // A rock-bearing point spawns once the timer passes 0.03 s times the x scale (0.06 s at
        // scale 2), and the timer then restarts. Other calls spawn the plain prefab.
        nowTime = nowTime + Time.deltaTime;
        curShowRock = nowTime > createRockTime * this.transform.localScale.x;
        nowTime = curShowRock ? 0 : nowTime;
        center.y += PointOffset;
        if (curShowRock)
        {
            point = MonoSingleton_OnlyGM<GameObjectPool>.instance.CreatePathObject(PathPointPrefab.name, PathPointPrefab, center, pointForward);
            point.ShowRocks();
        }
        else
        {
            point = MonoSingleton_OnlyGM<GameObjectPool>.instance.CreatePathObject(PathPointNoRock.name, PathPointNoRock, center, pointForward);
        }
        // Segment length is the distance passed in plus 0.5.
        RoadDefaultSize.y = length + 0.5f;
        point.SetSize(RoadDefaultSize);
      
        point.transform.localScale = this.transform.localScale;
        if (PointMat != null)
        {
            point.SetMyMat(PointMat);
        }
        // The point is given its owner, this component and the status so it can refer back to its
        // character.
        point.Owner = transform;
        point.characterDrawPath = this;
  
        point.characterStatus = _CharacterStatus;
        _PathPoints.Add(point);
        return point;
    }

    /// <summary>
    /// 根据移动的距离更新所有的道路节点
    /// </summary>
    public void CheckAllPointDistance(float MoveDistance)
    {
        for (int i = 0; i < _PathPoints.Count; i++)
        {
            _PathPoints[i].HeadChangeDistance(MoveDistance);
        }
    }

    /// <summary>
    /// 移除最后的点
    /// </summary>
    public void RemoveLastPoint(PathPoint collectPoint)
    {   
        MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObjectPath(collectPoint);
        _PathPoints.Remove(collectPoint);
    }

    /// <summary>
    /// 清空道路信息
    /// </summary>
    public void ClearPoints()
    {   
        foreach (var item in _PathPoints)
        {   
            MonoSingleton_OnlyGM<GameObjectPool>.instance.CollectObjectPath(item);
        }
        _PathPoints.Clear();


    }
}
