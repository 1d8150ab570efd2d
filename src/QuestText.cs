/// <summary>
/// Serializable holder for a quest's id, name and description text.
/// </summary>
[System.Serializable]
public class QuestText
{
	public int id;
	public string name = string.Empty;
	public string description = string.Empty;
}
