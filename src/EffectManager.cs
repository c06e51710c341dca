/*
* 类：EffectManager
* 功能：用于管理游戏中的特效
*/
using UnityEngine;
/// <summary>
/// Spawns short-lived effects from the object pool: each Create method takes an instance keyed by
/// the prefab's name, places it and schedules its return to the pool, after 1 s for most effects
/// and 3 s for the death effect.
/// </summary>
public class EffectManager : MonoSingleton_OnlyGM<EffectManager>
{
    /// <summary>
    /// 碰撞特效
    /// </summary>
	public GameObject CrashEffect;
    /// <summary>
    /// 死亡特效
    /// </summary>
    public GameObject DieEffect;

    /// <summary>
    /// BUFF指示
    /// </summary>
    public GameObject BuffEffect;

    /// <summary>
    /// 零件特效
    /// </summary>
    public GameObject PartEffect;

    /// <summary>
    /// 碰撞的加血效果
    /// </summary>
    public GameObject JiaXueEffect;

    /// <summary>
    /// 创建碰撞的加血效果
    /// </summary>
    public void CreateJiaXueEffect(Vector3 position, Quaternion qt)
    {
        // Raised one unit above the given point, whereas the buff and part effects are pinned at
        // height 1.
        position.y++;
        GameObject gameTarget = GameObjectPool.instance.CreateObject(JiaXueEffect.name, JiaXueEffect, position, qt);
        // The timed collect returns the instance to the pool; callers get no reference to it.
        GameObjectPool.instance.CollectObject(gameTarget, 1f);
    }

    /// <summary>
    /// 创建碰撞出的特效
    /// </summary>
    public void CreateCrashEffect(Vector3 position, Quaternion qt)
    {
        position.y++;
        GameObject gameTarget = GameObjectPool.instance.CreateObject(CrashEffect.name, CrashEffect, position, qt);
        GameObjectPool.instance.CollectObject(gameTarget, 1f);
    }

    /// <summary>
    /// 创建Buff特效
    /// </summary>
    public void CreateBuffEffect(Vector3 position, Quaternion qt)
    {
        // Absolute height 1, whatever y the caller passed.
        position.y = 1;
        GameObject gameTarget = GameObjectPool.instance.CreateObject(BuffEffect.name, BuffEffect, position, qt);
        GameObjectPool.instance.CollectObject(gameTarget, 1f);
    }

    /// <summary>
    /// 吃到零件的特效
    /// </summary>
    /// <param name="position"></param>
    /// <param name="qt"></param>
    public void CreateEatPartEffect(Vector3 position, Quaternion qt)
    {
        position.y = 1;
        GameObject gameTarget = GameObjectPool.instance.CreateObject(PartEffect.name, PartEffect, position, qt);
        GameObjectPool.instance.CollectObject(gameTarget, 1f);
    }

    /// <summary>
    /// 创建死亡特效
    /// </summary>
    /// <param name="position">位置</param>
    public void CreateDieEffect(Vector3 position, Quaternion qt)
    {
        // Height left as given; it stays 3 s, longer than the other effects.
        GameObject gameTarget = GameObjectPool.instance.CreateObject(DieEffect.name, DieEffect, position, qt);
        GameObjectPool.instance.CollectObject(gameTarget, 3f);
    }
}
