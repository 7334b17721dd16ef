/// <summary>
/// Kinds of mission: ONE_WHEEL, OVERTAKE, WRONG_WAY and AI.
/// </summary>
public enum MissionType
{
    ONE_WHEEL,
    OVERTAKE,
    WRONG_WAY,
    AI
}
