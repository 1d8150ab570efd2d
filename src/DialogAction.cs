/// <summary>
/// Something done when a dialog's phrase starts, such as the talker's speech sound.
/// </summary>
public delegate void DialogAction();
