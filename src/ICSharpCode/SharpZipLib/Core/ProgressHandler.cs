using System;

namespace ICSharpCode.SharpZipLib.Core
{
	// Delegate invoked when processing data.

	/// <summary>
	/// Delegate invoked during processing of a file or directory
	/// </summary>
	/// <param name="sender">The source of the event</param>
	/// <param name="e">The event arguments.</param>
	public delegate void ProgressHandler(object sender, ProgressEventArgs e);
}
