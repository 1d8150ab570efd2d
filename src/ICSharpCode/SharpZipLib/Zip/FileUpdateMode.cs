namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Defines the contents of the archive produced by an <see cref="FastZip"/> when aliases or stripping conflict.
	/// </summary>
	public enum FileUpdateMode
	{
		/// <summary>
		/// The archive produced is in safe with respect to aliased names.
		/// </summary>
		Safe = 0,
		/// <summary>
		/// The output archive may not be safe for extraction by a program other than SharpZipLib.
		/// </summary>
		Direct
	}
}
