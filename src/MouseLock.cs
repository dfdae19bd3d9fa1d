/// <summary>
/// Whether the cursor is locked to the game.
/// </summary>
public static class MouseLock
{
    public static bool MouseLocked;
}
