/// <summary>
/// How a skill acts, as configured (SkillConfig.SkillContinue): Continue for a skill whose effect
/// lasts its ContinueTime (god, speed-up), Instant for one that acts once (banana, hammer, boom).
/// InSelfHaveTime, the kind CharacterSkill ends after its ContinueTime, is that lasting kind.
/// </summary>
public enum SkillMode
{
    Continue,
    Instant,
    InSelfHaveTime = Continue
}
