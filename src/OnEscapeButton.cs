/// <summary>
/// Called on the Escape (back) key when no alert, popup or screen took it.
/// </summary>
public delegate void OnEscapeButton();
