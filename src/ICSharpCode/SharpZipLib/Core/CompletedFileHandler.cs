using System;

namespace ICSharpCode.SharpZipLib.Core
{
	// Delegate invoked after scanning a file has finished.

	/// <summary>
	/// Delegate invoked after processing of a file has completed.
	/// </summary>
	/// <param name="sender">The source of the event</param>
	/// <param name="e">The event arguments.</param>
	public delegate void CompletedFileHandler(object sender, ScanEventArgs e);
}
