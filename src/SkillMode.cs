/// <summary>
/// How a skill acts: Continue and Instant as configured (SkillContinue), InSelfHaveTime for a skill
/// whose effect lasts its ContinueTime and is ended by CharacterSkill.
/// </summary>
public enum SkillMode
{
    Continue,
    Instant,
    InSelfHaveTime
}
