/// <summary>
/// Runs once when the loading alert's timeout passes (see LoadingView.TimeoutDelegate).
/// </summary>
public delegate void OnLoadingTimeoutDelegate();
