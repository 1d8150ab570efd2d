using System;

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Delegate invoked to report the results of testing an archive.
	/// </summary>
	/// <param name="message">A message describing the error or status.</param>
	/// <param name="status">The <see cref="TestStatus">status</see> of the entry.</param>
	public delegate void ZipTestResultHandler(TestStatus status, string message);
}
