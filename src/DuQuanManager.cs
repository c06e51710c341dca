/*
 * Shrinks the playable ring in up to four steps and damages cars caught in the cut-off margin.
 * SuoDu sets new targets for the ring's visual scale and for two sets of border box colliders, and
 * Update eases all of them toward those targets each frame until every one has arrived.
 * HurtOutSide runs once a second from Start and uses CheckInDu, which reads the margin half-sizes
 * that SuoDu computes at once, so the damage zone jumps to the new ring while the visuals catch
 * up.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 控制圈圈缩放
/// </summary>
public class DuQuanManager : MonoSingleton_OnlyGM<DuQuanManager>
{
    public BoxCollider[] UpBottomQuan;
    public BoxCollider[] LeftRightQuan;
    public Transform DuQuan;
    /// <summary>
    /// Set in Start to a sixth of the terrain height; each SuoDu step removes one of these from the
    /// ring's height, half from each side.
    /// </summary>
    private float CutDownHeight;//每次缩小的区域
    private float CutDownLength;


    /// <summary>
    /// 每次缩放的速度
    /// </summary>
    private float Speed= 0.3f;

    /// <summary>
    /// Step count last applied; SuoDu ignores a call that repeats it.
    /// </summary>
    private int SuoDuTime;//缩小了几次


    /// <summary>
    /// 是否正在缩放
    /// </summary>
    private bool SuoDuIng;


    /// <summary>
    /// 当前目标缩放值
    /// </summary>
    private Vector3 CurTargetScale;

    /// <summary>
    /// 当前宽度的上下碰撞盒的缩放值
    /// </summary>
    private Vector3 CurWidthScale;

    /// <summary>
    /// 当前高度的左右碰撞盒缩放值
    /// </summary>
    private Vector3 CurHeightScale;



    /// <summary>
    /// 小区域高度的一半
    /// </summary>
    private float SuoDuHeight;

    /// <summary>
    /// 小区域宽度的一半
    /// </summary>
    private float SuoDuWidth;



    private void Start()
    {
        // With a terrain 120 wide, CutDownLength is 20, so four steps leave a ring 40 wide.
        CutDownHeight = GameTerrainConfig.Height / 6f;
        CutDownLength = GameTerrainConfig.Width / 6f;
        // First call after 1 s, then every second; the IsEnd check inside stops the damage after
        // the game ends.
        InvokeRepeating("HurtOutSide", 1, 1);
    }

    /// <summary>
    /// Once a second every live car outside the ring loses a tenth of its MaxHp.
    /// </summary>
    void HurtOutSide()
    {
        Global global = MonoSingleton_OnlyGM<Global>.instance;
        if (global.IsEnd)
        {
            return;
        }
        // Only live cars are hurt; enemies must also be active in the hierarchy, which skips
        // pooled, inactive cars.
        if (!global.Player.IsDie && CheckInDu(global.Player.transform.position))
        {
            global.Player.PlayerHurtDamage();
        }
        // Loops over a snapshot, so a change to AllEnemy during the loop cannot break the
        // enumeration.
        foreach (CharacterStatus enemy in MonoSingleton_OnlyGM<EnemyManager>.instance.AllEnemy.ToArray())
        {
            if (!enemy.IsDie && enemy.gameObject.activeInHierarchy && CheckInDu(enemy.transform.position))
            {
                enemy.EnemyHurtDamage();
            }
        }
    }

    /// <summary>
    /// 缩小多少次
    /// </summary>
    public void SuoDu(int SuoDuTimes)
    {
        // Capped at four steps, where the ring is a third of the terrain on each axis.
        if(SuoDuTimes == SuoDuTime||SuoDuTimes > 4)
        {
            return;
        }
        SuoDuTime = SuoDuTimes;
        // Width 120 at step 2 gives an x scale of 120 - 40 = 80; z of the scale stays 1.
        CurTargetScale =    new Vector3(GameTerrainConfig.Width - (CutDownLength) * SuoDuTime, GameTerrainConfig.Height - (CutDownHeight) * SuoDuTime, 1);
        // Top and bottom colliders keep the full width, are 5 high and are as deep as the total
        // height removed, e.g. height 60 at step 2 gives 20.
        CurWidthScale = new Vector3(GameTerrainConfig.Width, 5, (CutDownHeight) * SuoDuTime);//宽度不变围绕中心点缩小
        CurHeightScale = new Vector3((CutDownLength) * SuoDuTime, 5, GameTerrainConfig.Height);
        // Half the removed amount on each side; width 120 at step 2 gives SuoDuWidth 20, so the
        // ring spans x from 20 to 100.
        SuoDuHeight = (CutDownHeight / 2) * SuoDuTimes;
        SuoDuWidth = (CutDownLength / 2) * SuoDuTimes;
        // Update picks this up on the next frame.
        SuoDuIng = true;
    }


    /// <summary>
    /// 检测这个点是否在圈儿里，true就在圈里
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public bool  CheckInDu(Vector3 point)
    {
        // Despite the summary, this returns true when the point lies in the cut-off margin, i.e.
        // outside the current ring.
        return (point.x < SuoDuWidth || point.x > GameTerrainConfig.Width - SuoDuWidth || point.z < SuoDuHeight || point.z > GameTerrainConfig.Height - SuoDuHeight);
    }


    private void Update()
    {
        if(SuoDuIng)
        {
            bool IsScaleOver = true;//全部的都达到目标，才设置为false
            // Lerp by deltaTime * Speed closes a fraction of the remaining gap each frame, so
            // motion slows near the target; once within 0.1 units (squared 0.01) the value snaps
            // so the loop can end.
            if (Vector3.SqrMagnitude(CurTargetScale - DuQuan.localScale)>0.01f)
            {
                IsScaleOver = false;
                DuQuan.localScale = Vector3.Lerp(DuQuan.localScale, CurTargetScale, Time.deltaTime * Speed);
            }
            else
            {
                DuQuan.localScale = CurTargetScale ;
            }
            for (int i = 0; i < UpBottomQuan.Length; i++)
            {
                if (Vector3.SqrMagnitude(UpBottomQuan[i].size - CurWidthScale) > 0.01f)
                {
                    IsScaleOver = false;
                    UpBottomQuan[i].size = Vector3.Lerp(UpBottomQuan[i].size, CurWidthScale, Time.deltaTime * Speed);
                }
                else
                {
                    UpBottomQuan[i].size = CurWidthScale;
                }
            }
            for (int i = 0; i < LeftRightQuan.Length; i++)
            {
                if (Vector3.SqrMagnitude(LeftRightQuan[i].size - CurHeightScale) > 0.01f)
                {
                    IsScaleOver = false;
                    LeftRightQuan[i].size = Vector3.Lerp(LeftRightQuan[i].size, CurHeightScale, Time.deltaTime * Speed);
                }
                else
                {
                    LeftRightQuan[i].size = CurHeightScale;
                }
            }
            // Cleared only after the ring and every collider have snapped to their targets.
            if(IsScaleOver)
            {
                SuoDuIng = false;
            }
        }
    }
}
