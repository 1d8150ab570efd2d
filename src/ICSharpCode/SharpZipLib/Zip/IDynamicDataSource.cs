using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Provides a method for reading dynamically
	/// from a source.
	/// </summary>
	public interface IDynamicDataSource
	{
		/// <summary>
		/// Returns a <see cref="System.IO.Stream"/> for the
		/// specified entry and name.
		/// </summary>
		/// <returns>Returns a <see cref="System.IO.Stream"/> for the filename passed.</returns>
		Stream GetSource(ZipEntry entry, string name);
	}
}
