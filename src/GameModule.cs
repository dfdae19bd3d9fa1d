using System.Collections;

/// <summary>
/// Base of the game's modules; GameModuleManager makes them and runs InitEvent, then LoadConfig.
/// </summary>
public abstract class GameModule
{
    public GameModuleManager manager;

    public abstract IEnumerator InitEvent();

    public abstract void LoadConfig();

    public T GetModule<T>() where T : GameModule
    {
        return manager.GetModule<T>();
    }
}
