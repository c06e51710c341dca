/*
 * A popup showing the part gained from composing. SetInfo fills the name, rarity colour, rarity
 * background, icon and level from the handbook entry for PartID, then activates the popup. Hide
 * clears the animator bools "0", "1" and "2" and deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComposeResultUI : PopupManager
{
    public Text NameText;
    public Image RarityBg;
    public Image PartICon;
    public Sprite[] FangKuang;
    public Sprite[] Car;
    public Image Kuang;
    public Text LevelText;
    public Image CarImage;
    public Animator animator;

    public override void Hide()
    {
        animator.SetBool(0.ToString(), false);
        animator.SetBool(1.ToString(), false);
        animator.SetBool(2.ToString(), false);
        gameObject.SetActive(false);
    }
    public void SetInfo( int PartID,int Level, int showindex)
    {
        PartICon.sprite = Singleton<CarComponentManager>.Instance.GetPartSpriteRes(PartID);
        PartICon.SetNativeSize();
        var info = Singleton<GlobaldataManager>.Instance.GetHandBook(PartID);
        // The rarity background uses the large "big_" variant from ChangePartUI's cache.
        RarityBg.sprite = MonoSingleton_OnlyGM<ChangePartUI>.instance.GetSprite(PartRarity.GetRarityString(info.Rarity),true);
        // Both Car here and FangKuang below map rarity 1 to index 0, rarity 2 to 1, and 3 or more
        // to 2, so rarity must be at least 1.
        CarImage.sprite = Car[info.Rarity>3?2:( info.Rarity - 1)];
        NameText.text = info.Name;
        NameText.color = PartRarity.GetRarityColor(info.Rarity);
        Kuang.sprite = FangKuang[info.Rarity >=3?2:(info.Rarity-1)];

        LevelText.text = Level.ToString() + "级";
        gameObject.SetActive(true);
    }

}   
