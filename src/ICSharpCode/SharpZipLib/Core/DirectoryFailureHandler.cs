using System;

namespace ICSharpCode.SharpZipLib.Core
{
	// Delegate invoked when a directory failure occurs.

	/// <summary>
	/// Delegate invoked when a directory failure is detected.
	/// </summary>
	/// <param name="sender">The source of the event</param>
	/// <param name="e">The event arguments.</param>
	public delegate void DirectoryFailureHandler(object sender, ScanFailureEventArgs e);
}
