/*
 * Ranks jobs by urgency, stored as a short, from Immediate at 0 to Low at 3.
 */
namespace Epic.DataCommon.Types
{
	public enum JobPriority : short
	{
		Immediate = 0,
		High = 1,
		Normal = 2,
		Low = 3
	}
}
