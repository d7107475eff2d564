/// <summary>
/// Mouse modes held in Game.mouseMode; NORMAL is the only one.
/// </summary>
public enum MouseMode {
    NORMAL
}
