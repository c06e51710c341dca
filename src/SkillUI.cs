using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle HUD's skill buttons, one per player skill in CharacterSkill order. A button shows
/// the skill's icon (its own Image), its cooldown as a mask fill and the seconds left, and uses
/// the skill when tapped while ready.
/// </summary>
public class SkillUI : MonoBehaviour
{
    public Button[] SkillBtns;
    public Image[] CoolDownMasks;
    public Text[] CoolDownTexts;

    private SkillData[] _Skills = new SkillData[0];

    /// <summary>
    /// Shows one button per skill and hides the buttons beyond them.
    /// </summary>
    public void SetSkills(SkillData[] skills)
    {
        _Skills = skills;
        for (int i = 0; i < SkillBtns.Length; i++)
        {
            SkillBtns[i].onClick.RemoveAllListeners();
            if (i >= skills.Length)
            {
                SkillBtns[i].gameObject.SetActive(false);
                continue;
            }
            SkillBtns[i].gameObject.SetActive(true);
            SkillBtns[i].GetComponent<Image>().sprite = Resources.Load<Sprite>(skills[i].SkillIconPath);
            int index = i;
            SkillBtns[i].onClick.AddListener(() => UseSkill(index));
        }
        ShowCoolDown();
    }

    /// <summary>
    /// The buttons act for the match's player, whose CharacterSkill lists the skills in the same
    /// order as the buttons (a skill's Owner is not always set: BananaSkill skips the base
    /// EquipSkill that sets it).
    /// </summary>
    private void UseSkill(int index)
    {
        MonoSingleton_OnlyGM<Global>.instance.Player.GetComponent<CharacterSkill>().UseSkillAtIndex(index);
        ShowCoolDown();
    }

    void Update()
    {
        ShowCoolDown();
    }

    /// <summary>
    /// Mask fill is the part of the cooldown left, e.g. 2 of 5 seconds gives 0.4; a ready skill
    /// shows no mask and no number.
    /// </summary>
    private void ShowCoolDown()
    {
        for (int i = 0; i < _Skills.Length && i < SkillBtns.Length; i++)
        {
            SkillData data = _Skills[i];
            bool ready = data.ReMainTime <= 0;
            CoolDownMasks[i].fillAmount = ready ? 0 : (float)data.ReMainTime / data.ColdTime;
            CoolDownTexts[i].text = ready ? string.Empty : data.ReMainTime.ToString();
            SkillBtns[i].interactable = ready;
        }
    }
}
