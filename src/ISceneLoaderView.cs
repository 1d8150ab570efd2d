/// <summary>
/// A loading view that SceneLoader shows while a scene loads and hides when it is done.
/// </summary>
public interface ISceneLoaderView
{
    void Show();
    void Hide();
}
