/*
 * Short lifecycle states of a task, Created 0 through Closed 6.
 */
namespace Epic.DataCommon.Types
{
	public enum TaskStatusType : short
	{
		Created = 0,
		Active = 1,
		Inprogress = 2,
		Done = 3,
		Failed = 4,
		Expired = 5,
		Closed = 6
	}
}
