/// <summary>
/// Enumerates gameplay events, from starting or passing a level to grabbing, saving or hurting
/// people and destroying hazards.
/// </summary>
public enum MissionEventType
{
    BARREL_EXPLODE,
    COLLECT_CRATE,
    PASS_LEVEL,
    TRAVERSE_HARD_ROUTE,
    START_LEVEL,
    PERSON_GRAB,
    PLAYER_DEATH,
    SOMERSAULT,
    PERSON_DAMAGE,
    SEAGULL_ATTACK_SURVIVED,
    PERSON_SAVE,
    PERSON_CLEANSED,
    NEUTRALIZE_SEAGULL,
    PERSON_BURN,
    SURVIVE_MISSILE_HIT,
    DESTROY_SAWBLADE,
    DESTROY_MISSILE_CANNON
}
