namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Operations to test.
	/// </summary>
	public enum TestOperation
	{
		/// <summary>
		/// Setting things up.
		/// </summary>
		Initialising,
		
		/// <summary>
		/// Testing an individual entries header
		/// </summary>
		EntryHeader,
		
		/// <summary>
		/// Testing an individual entries data
		/// </summary>
		EntryData,
		
		/// <summary>
		/// Testing an individual entry has completed.
		/// </summary>
		EntryComplete,
		
		/// <summary>
		/// Running miscellaneous tests
		/// </summary>
		MiscellaneousTests,
		
		/// <summary>
		/// Testing is complete
		/// </summary>
		Complete
	}
}
