using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Represents a source to be added to a ZipFile held in static storage.
	/// Instances of this class can be created and passed to the ZipFile AddStaticFile methods
	/// to avoid creating temporary files in some situations.
	/// </summary>
	public interface IStaticDataSource
	{
		/// <summary>
		/// Returns a stream providing the archive entry data.
		/// </summary>
		/// <returns>A <see cref="System.IO.Stream"/> for the entry data</returns>
		Stream GetSource();
	}
}
