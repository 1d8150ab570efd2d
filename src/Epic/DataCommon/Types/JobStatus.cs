/*
 * Short lifecycle states of a job, Pending 0 through Failed 3.
 */
namespace Epic.DataCommon.Types
{
	public enum JobStatus : short
	{
		Pending = 0,
		InProgress = 1,
		Completed = 2,
		Failed = 3
	}
}
