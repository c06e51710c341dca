/*
 * Moves a UAV that, while isPatrol is set, circles the center transform at height 10 and each
 * frame looks for the nearest living enemy around chStatus. When one is found, it clears isPatrol,
 * copies attackRadius into curRadius and sets isAttack. Both center and chStatus must be assigned
 * before patrolling starts.
 */
using UnityEngine;

public class UAVMove : MonoBehaviour
{


    //巡逻
    public Transform target;
    public bool isPatrol = false;
 
    public Transform center = null;//围绕的中心点
    public float radius;//围绕圆心的半径距离
    private float angleValue = 0f;//自身与圆心的距离（角度）
    private Vector3 uavCenterPoint = Vector3.zero; //UAV 目前围绕中心点
 
    //攻击
    public bool isAttack = false;
    public float attackRadius;
    public float curRadius;
    public CharacterStatus chStatus;
 
    public int bulletIndex = 0;
 
    public float speed;
    public float bulletSpeed; //子弹的飞行速度
 
    public int damage = 0; //UAV 每次的伤害值
 
    public float attackSpeed;//攻击频率

    //巡逻函数
    public void UVAPatrol() {
 
        uavCenterPoint = center.position + new Vector3(0, 10, 0);
        // angleValue is in radians and grows by elapsed seconds, so one lap takes about 2π, or
        // roughly 6.3, seconds.
        angleValue += Time.deltaTime;//角度自加
        float angle = angleValue * Mathf.Rad2Deg;
        // Using sine for x and cosine for z puts the UAV radius units along +z from the center at
        // angle 0.
        float z = center.position.z + radius * Mathf.Cos(angleValue);//cos代表余弦值，sin代表正弦值
        float x = center.position.x + radius * Mathf.Sin(angleValue);
 
        Vector3 pos = new Vector3(x, 10, z);//y轴不变
        this.transform.position = pos;
        // Adding 90 degrees to the orbit angle turns the UAV's forward axis along its direction of
        // travel.
        this.transform.eulerAngles = new Vector3(0, angle + 90, 0);
 
    }

    //找敌人
    public bool FindEnemy(CharacterStatus characterStatus){
        // The mask 1 << 18 limits the search to physics layer 18, and the sphere is centred on the
        // character, not on the UAV.
        Collider[] col = Physics.OverlapSphere(characterStatus.transform.position, attackRadius, 1 << 18);

        Transform tempTarget = null;

        //找到距离主角最小的那个怪
        for (int i = 0; i < col.Length; i++)
        {
            if (col[i].transform == characterStatus.transform || col[i].GetComponent<CharacterStatus>().IsDie) continue;

            if (tempTarget == null)
            {
                tempTarget = col[i].transform;
            }
            else if (Vector3.SqrMagnitude(col[i].transform.position - characterStatus.transform.position) < Vector3.SqrMagnitude(tempTarget.position - characterStatus.transform.position))
            {
                tempTarget = col[i].transform;
            }
        }
        
        // target is overwritten on each call and becomes null when nothing qualifies.
        target = tempTarget;
        return tempTarget != null;
    }

    void Start()
    {
    }
 
    // Update is called once per frame
    void Update()
    {
 
 
        if (isPatrol)
        {
            UVAPatrol();
            if (FindEnemy(chStatus))
            {
                isPatrol = false;
                curRadius = attackRadius;
                isAttack = true;
            }
        }
    }
}
