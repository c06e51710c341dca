/*
 * Displays a part that is not yet owned. SetInfo builds a placeholder CarPartItem with ID -1 and
 * one star from a part ID and rarity, and looks up its properties. A click passes both, plus the
 * item itself, to ChooseItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockItem : MonoBehaviour {
    public int PartID;
    public Image partIcon;
    public ChooseLockItem ChooseItem = null;
    public CarPartItem itemInfo;
    public PartProperty PartPropertyInfo;

    public GameObject[] StarsObj;
    private void Start() {
        this.GetComponent<Button>().onClick.AddListener(() => {
            if(ChooseItem != null) {
                ChooseItem(itemInfo, PartPropertyInfo, this);
            }
        });
    }
    public void SetInfo(int partID, int rarity) {
        this.PartID = partID;
        partIcon.sprite = Singleton<CarComponentManager>.Instance.GetPartSpriteRes(partID);
        GetComponent<Image>().sprite = MonoSingleton_OnlyGM<ChangePartUI>.instance
           .GetSprite(PartRarity.GetRarityString(rarity), false);
        itemInfo = new CarPartItem();
        itemInfo.ID = -1;
        itemInfo.PartID = partID;
        itemInfo.Rarity = rarity;
        itemInfo.StarNum = 1;
        // The part type comes from the ID's ten-thousands digit, e.g. 30005 / 10000 - 1 = 2.
        itemInfo.PartType = partID / 10000 - 1;
        PartPropertyInfo = Singleton<CarComponentManager>.Instance.GetPartProperty(
            itemInfo.PartType, itemInfo.Rarity, itemInfo.StarNum);
        setStars(itemInfo.Rarity);
    }
    private void setStars(int rarity)
    {
        for (int i = 0; i < StarsObj.Length; i++)
        {
            // Example: rarity 5 shows two stars, while rarity 3 or lower shows none.
            StarsObj[i].SetActive(i < rarity - 3);
        }
    }
}
