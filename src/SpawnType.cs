/// <summary>
/// How a wave's enemies appear at their spawn points: standing there, or each at random either
/// standing or jumping in.
/// </summary>
public enum SpawnType
{
    WithoutJump,
    RandomJump
}
