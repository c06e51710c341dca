/*
 * Sets up the player's car when the scene starts. It builds the car, fills the skill bar, creates
 * the buff, name, attack and HP displays, and registers DieEnd for the end of the death sequence.
 * DieEnd plays the death effect and explosion, then acts by game mode: Classic shows the end
 * screen, NoTimeLimit shows the rebirth panel, and any other mode calls BeginRebirth(3).
 */
using UnityEngine;


public class PlayerInit : MonoBehaviour
{
    void Start()
    {
        CharacterStatus chStatus = GetComponent<CharacterStatus>();

        chStatus.BuildPlayerCar();
        chStatus.SetCarSkinState(0, 0);
        // Each equipped skill is mapped to its data, so the UI receives data objects rather than
        // skills.
        SkillData[] skills = CollectionHelper.Select(GetComponent<CharacterSkill>().Skills.ToArray(), s => s.MySkillData);

        MonoSingleton_OnlyGM<UIManager>.instance.SetSkillUI(skills);
        
        chStatus.ChEvent.DieEndEvent = new DieEvent(DieEnd);
       
        if (chStatus.BuffCutDownRoot==null)
        {
            chStatus.CreateBuffCutDownRoot();
        }
        chStatus.SetName(Singleton<GlobaldataManager>.Instance.playerName);
        chStatus.CreateAttackInfo(chStatus.Attack);
        chStatus.CreateHpUI(chStatus.MaxHp);
    }

   
    public void RebirthComplete(CharacterStatus chStatus, Transform EventTarget)
    {
        chStatus.SetInBirthAnim(false);
    }
    public void DieEnd(CharacterStatus chStatus, Transform EventTarget)
    {
        MonoSingleton_OnlyGM<EffectManager>.instance.CreateDieEffect(EventTarget.position, chStatus.transform.rotation);
        chStatus.ShowBoom(true);
    

        if (MonoSingleton_OnlyGM<Global>.instance.GameModel == GAMEMODE.Classic)
        {
            // Classic passes 1 and the number of enemies left to ShowEnd.
            MonoSingleton_OnlyGM<Global>.instance.ShowEnd(false, 1, MonoSingleton_OnlyGM<EnemyManager>.instance.ToTalLeft);
        }
        else if (MonoSingleton_OnlyGM<Global>.instance.GameModel == GAMEMODE.NoTimeLimit)
        {
            MonoSingleton_OnlyGM<UIManager>.instance.ShowReBirthNoLimit(true);
        }
        else
        {
            chStatus.BeginRebirth(3);
        }

       
    }

    
    public void CallResult()
    {
        MonoSingleton_OnlyGM<Global>.instance.ShowResult(false, -1);
    }
  
}
