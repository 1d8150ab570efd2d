using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Defines facility for extracting <see cref="ZipEntry">Zip entries</see> using a <see cref="IStaticDataSource"/>
	/// </summary>
	public interface IArchiveStorage
	{
		/// <summary>
		/// Gets a <see cref="Stream"/> for the actual storage implementation
		/// </summary>
		/// <returns>The <see cref="Stream">stream</see> for storing the temporary archive.</returns>
		Stream GetTemporaryOutput();
		
		/// <summary>
		/// Converts the temporary <see cref="Stream"/> to its final form.
		/// </summary>
		/// <returns>A <see cref="Stream"/> that can be used to read
		/// the final storage for the archive.</returns>
		Stream ConvertTemporaryToFinal();
		
		/// <summary>
		/// Make a temporary copy of the original archive.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> to make a copy of.</param>
		/// <returns>Returns a temporary output <see cref="Stream"/></returns>
		Stream MakeTemporaryCopy(Stream stream);
		
		/// <summary>
		/// Return a <see cref="Stream"/> suitable for performing direct
		/// updates on the original source.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> to open for direct update.</param>
		/// <returns>Returns a <see cref="Stream"/> suitable for direct updating.</returns>
		/// <remarks>If the <see cref="Stream"/> returned is not the same object as passed in
		/// ensure that the <see cref="ConvertTemporaryToFinal"/> method is called before closing
		/// the stream returned.
		/// </remarks>
		Stream OpenForDirectUpdate(Stream stream);
		
		/// <summary>
		/// Disposes this instance.
		/// </summary>
		void Dispose();
		
		/// <summary>
		/// Gets a value indicating the update mode applicable for this instance.
		/// </summary>
		FileUpdateMode UpdateMode {
			// Only a getter is declared, so callers cannot switch between Safe and Direct through
			// this interface. Each implementation fixes the mode itself.
			get;
		}
	}
}
