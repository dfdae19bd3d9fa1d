/*
 * Builds the fixed set of game modules and starts them in three passes: register all of them under
 * their own types, run every InitEvent to its end, then run every LoadConfig. Because registration
 * comes first, any module can reach any other through GetModule in either later step.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Makes the game's modules, runs each one's InitEvent to its end, then loads their config.
/// </summary>
public class GameModuleManager
{
    private Dictionary<Type, GameModule> modules = new Dictionary<Type, GameModule>();

    public void Init()
    {
        GameModule[] list = { new AccountModule(), new PlayerModule(), new RoleModule(), new WeaponModule(), new LevelModule(),
            new VideoModule(), new MailModule(), new FriendModule(), new AchievementModule() };
        foreach (GameModule module in list)
        {
            module.manager = this;
            modules[module.GetType()] = module;
        }
        foreach (GameModule module in list)
        {
            IEnumerator init = module.InitEvent();
            // MoveNext is called until the iterator ends, so whatever it yields is not waited on.
            while (init.MoveNext()) { }
        }
        foreach (GameModule module in list)
        {
            module.LoadConfig();
        }
    }

    public T GetModule<T>() where T : GameModule
    {
        // A type that was never registered throws KeyNotFoundException.
        return (T)modules[typeof(T)];
    }
}
