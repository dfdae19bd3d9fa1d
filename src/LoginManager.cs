using UnityEngine;

/// <summary>
/// Start of the login scene: the modules exist once it wakes, then it starts the login window.
/// The main menu keeps the same modules.
/// </summary>
public class LoginManager : GameManager
{
    public LoginWindowManager loginWindowManager;

    void Start()
    {
        loginWindowManager.Init();
    }
}
