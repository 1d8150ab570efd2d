namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Internal, so code outside this assembly can neither implement nor call it.
	/// </summary>
	internal interface ITaggedDataFactory
	{
		/// <summary>
		/// Create a data instance with appropriate tag and initialisation.
		/// </summary>
		/// <param name="tag">The tag indicating the instance type to be created.</param>
		/// <param name="data">Data to initialise the instance with.</param>
		/// <param name="offset">Offset in the array to start extracting data at.</param>
		/// <param name="count">The maszimum number of bytes to extract.</param>
		/// <returns>The newly created tagged data instance.</returns>
		ITaggedData Create(
			short tag, 
			byte[] data, 
			int offset, 
			int count
			);
	}
}
