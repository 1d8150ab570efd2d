/// <summary>
/// Marks the one-shot effect objects (their PlayEffect starts them and destroys them when done).
/// </summary>
public interface IEffect
{
}
