/*
 * Shows a health bar by scaling an image along x to current over max health and printing the
 * current value; InitHp fills the bar, SetHp updates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpSlider : MonoBehaviour {

    public Image HpImage;
	public Text HpText;
	int MaxHp, CurHp;
	private Vector3 HpS = Vector3.one;
	public void SetText(int hp){
		HpText.text = Utility.GetNumString(hp);
	}

	public void InitHp(int maxHp){
		MaxHp = CurHp = maxHp;
		SetText(maxHp);
		HpS.x = 1;
		HpImage.transform.localScale = HpS;
	}

	public void SetHp(int curHp, int maxhp){
		MaxHp = maxhp;
		CurHp = curHp;
		SetText(curHp);
		// Multiplying by 1f forces float division: 30 of 120 gives scale 0.25.
		HpS.x = curHp / (MaxHp*1f);
		HpImage.transform.localScale = HpS;
	}
}
