namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// The kind of compression used for an entry in an archive
	/// </summary>
	public enum CompressionMethod
	{
		/// <summary>
		/// A direct copy of the file contents is held in the archive
		/// </summary>
		Stored	= 0,
		
		/// <summary>
		/// Common Zip compression method using a sliding dictionary
		/// of up to 32KB and secondary compression from Huffman/Shannon-Fano trees
		/// </summary>
		Deflated = 8,

		/// <summary>
		/// Deflate64 compression
		/// </summary>
		Deflate64 = 9,

		/// <summary>
		/// BZip2 compression
		/// </summary>
		BZip2    = 11,

		/// <summary>
		/// WinZip special for AES encryption
		/// </summary>
		WinZipAES = 99,
	}
}
