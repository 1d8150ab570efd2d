namespace ICSharpCode.SharpZipLib.Core
{
	/// <summary>
	///	ProcessDirectoryHandler provides a delegate/event to support processing directories.
	/// </summary>
	public delegate void ProcessDirectoryHandler(object sender, DirectoryEventArgs e);
}
