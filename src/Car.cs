/*
 * Car with a face-value level, model type and skin. Its profit is looked up by level, and its
 * animator clip is chosen from a state number.
 */
using UnityEngine;

public class Car : MonoBehaviour {
    public int level;           //车面值
    public int carIndex;        //车模type
    public int skinIndex;        //车皮id
    public long profit;
    public Animator anim;
    public TransformInfo tInfo;

    public void SetProfit() {
        // Profit keeps its previous value until this is called.
        this.profit = GetCarProfitCfg.Instance.GetProfit(this.level);
    }

    public void PlayAnimation(int state) {
        // States other than 0, 1 and 2 play nothing.
        switch(state) {
            case 0:
                anim.Play("dancing");
                return;
            case 1:
                anim.Play("forward");
                return;
            case 2:
                anim.Play("quick dig");
                return;
        }
    }
}
