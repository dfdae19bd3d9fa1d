/// <summary>
/// Start of the main menu scene: its panels ("Home", "Friend", "PlayerInfo", ...) and the header.
/// </summary>
public class MainMenuManager : PanelManager
{
    public static MainMenuManager menu;

    public MainWindow mainWindow;

    void Awake()
    {
        menu = this;
    }

    void Start()
    {
        mainWindow.Init();
    }
}
