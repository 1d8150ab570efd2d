/// <summary>
/// Called once when a dialog has shown its last phrase or has been ended.
/// </summary>
public delegate void OnDialogFinished();
