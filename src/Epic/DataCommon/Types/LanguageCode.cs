namespace Epic.DataCommon.Types
{
	/// <summary>
	/// The language sent to the server; each takes the code of its language in LanguageName.
	/// NONE (0) is no language chosen.
	/// </summary>
	public enum LanguageCode : byte
	{
		NONE = 0,
		English = 25,
		JA = 56,
		KO = 64,
		ZH_CN = 141,
		ZH_TW = 144
	}
}
