/// <summary>
/// The in-match panels, such as "VideoConfirmPanel".
/// </summary>
public class HudManager : PanelManager
{
    void Awake()
    {
        ZENLELIA.Hud = this;
    }
}
