/// <summary>
/// Up or down direction for a switch.
/// </summary>
public enum SwitchDirection {Up, Down}
