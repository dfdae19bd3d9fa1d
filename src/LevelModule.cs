using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds level experience and rank award lists; AccountModule fills them from the game's config.
/// </summary>
public class LevelModule : GameModule
{
    public List<int> levelExperienceList = new List<int>();
    public List<RankAwardData> rankAwardList = new List<RankAwardData>();

    public override IEnumerator InitEvent()
    {
        yield return null;
    }

    public override void LoadConfig()
    {
        
    }
}
