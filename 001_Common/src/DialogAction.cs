/// <summary>
/// Something done when a dialog's phrase starts, such as the talker's speech sound.
/// </summary>
public class DialogAction
{
    private readonly System.Action action;

    public DialogAction(System.Action action)
    {
        this.action = action;
    }

    public void Invoke()
    {
        action();
    }
}
