/*
 * A selectable entry in a part list. SetInfos stores a CarPartItem and shows its part sprite,
 * level and rarity frame. A button click or BeClick passes this entry and its item to
 * SelectedCall. Reflash and Reload redraw from the stored item, which also clears the selection.
 */
using UnityEngine;
using UnityEngine.UI;


public class ComBoItem : MonoBehaviour
{
    public GameObject SelectedObj;
    public Image PartImage;
    public Image RarirtImage;
    public Text LevelText;


    private CarPartItem itemInfo;
    public CarPartItem ItemInfo { get { return itemInfo; } }
    /// <summary>
    /// ID, PartID and PartType read the stored item, so they throw until SetInfos has run.
    /// </summary>
    public int ID { get { return itemInfo.ID; } }
    public int PartID { get { return itemInfo.PartID; } }
    public int PartType { get { return itemInfo.PartType; } }

    public SelectedComBoItem SelectedCall;
    public bool IsSelected;

    public void Reflash()
    {
        SetInfos(itemInfo);
    }

    void Start()
    {
        GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            if (SelectedCall != null)
            {
                SelectedCall(this, itemInfo);
            }
        });
    }
    public void BeClick()
    {
        if (SelectedCall != null)
        {
            SelectedCall(this, itemInfo);
        }
    }
    public void SetSelected(bool s)
    {
        IsSelected = s;
        SelectedObj.SetActive(s);
    }
    public void Reload()
    {
        SetInfos(itemInfo);
    }
    public void SetInfos(CarPartItem item)
    {
        this.itemInfo = item;
        PartImage.sprite = Singleton<CarComponentManager>.Instance.GetPartSpriteRes(itemInfo.PartID);
        PartImage.SetNativeSize();
        LevelText.text = item.StarNum + "级";

        // The rarity frame comes from ChangePartUI's sprite cache, so that screen's Awake must
        // already have run.
        RarirtImage.sprite = MonoSingleton_OnlyGM<ChangePartUI>.instance.GetSprite(PartRarity.GetRarityString(item.Rarity));

        SetSelected(false);
    }
}
