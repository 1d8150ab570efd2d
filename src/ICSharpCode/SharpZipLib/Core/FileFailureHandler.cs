using System;

namespace ICSharpCode.SharpZipLib.Core
{
	// Delegate invoked when an error occurs accessing a file.

	/// <summary>
	/// Delegate invoked when a file operation fails
	/// </summary>
	/// <param name="sender">The source of the event</param>
	/// <param name="e">The event arguments.</param>
	public delegate void FileFailureHandler(object sender, ScanFailureEventArgs e);
}
