/*
 * Acts as a target-rarity button on the merge panel: a click reports the button, its Rarity and
 * its Index through SelectedRarity. In Start it picks the background, car sprite and selection
 * effect by rarity, with all rarities of 3 and above using the third entry. One star is lit for
 * each rarity level above 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeChengCarItem : MonoBehaviour {
    public SelectTargetRarity SelectedRarity;
    public int Index = 0;
    public int Rarity = 1;
    public GameObject[] Stars;
    public Sprite[] BgSprite;
    public Sprite[] CarSprite;
    public Image Bg;
    public Image Car;
    public GameObject[] UpdateEffect;
    public GameObject SlectedEffect;
    public Transform EffectRoot;
    public GameObject RePoint;
	// Use this for initialization
	void Start () {
        GetComponent<Button>().onClick.AddListener(() => {
            if (SelectedRarity != null)
            {
                SelectedRarity(this, Rarity, Index);
            }
        });
        // Example: Rarity 5 uses entry index 2 of each array and lights Stars[0] and Stars[1].
        int index = Rarity >= 3 ? 3 : Rarity;

        Bg.sprite = BgSprite[index - 1];
        Car.sprite = CarSprite[index - 1];
        SlectedEffect = GameObject.Instantiate(UpdateEffect[index - 1], Vector3.zero, Quaternion.identity, EffectRoot);
        SlectedEffect.transform.localPosition = Vector3.zero;
        SlectedEffect.SetActive(false);
        for (int i = 0; i < Rarity - 3; i++)
        {
            Stars[i].SetActive(true);
        }
        // The resource arrays are dropped once used, so this setup can run only once per object.
        BgSprite = null;
        CarSprite = null;
        UpdateEffect = null;
    }

    public void SetRedPoint(bool show)
    {
        RePoint.SetActive(show);
    }

    public void SetBtnEnable(bool canClick)
    {
        // Disabling the Button component blocks clicks while a merge is pending.
        GetComponent<Button>().enabled = canClick;
    }
}
