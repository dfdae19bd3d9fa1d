using UnityEngine;

/// <summary>
/// Owns the one GameModuleManager that every window reaches through ZENLELIA.gameManager.
/// </summary>
public class GameManager : MonoBehaviour
{
    public GameModuleManager m_gameModuleManager;

    protected void Awake()
    {
        ZENLELIA.gameManager = this;
        m_gameModuleManager = new GameModuleManager();
        m_gameModuleManager.Init();
    }
}
