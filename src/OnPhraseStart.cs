/// <summary>
/// Called when a dialog shows a phrase, with the phrase's index.
/// </summary>
public delegate void OnPhraseStart(int phraseIndex);
