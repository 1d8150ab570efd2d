/*
 * Byte status of a local quest: Accept, Complet, Reward or Refuse.
 */
namespace Epic.DataCommon.Types
{
	public enum LocalQuestStatus : byte
	{
		Accept = 0,
		Complet = 1,
		Reward = 2,
		Refuse = 3
	}
}
