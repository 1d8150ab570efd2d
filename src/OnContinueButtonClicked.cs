/// <summary>
/// Called when the player closes a tutorial scroll's step.
/// </summary>
public delegate void OnContinueButtonClicked();
