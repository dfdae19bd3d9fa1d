/// <summary>
/// The live managers; each manager puts itself here when it wakes.
/// </summary>
public static class ZENLELIA
{
    public static GameManager gameManager;
    public static PlayerManager playerManager;
    public static HudManager Hud;
}
