using UnityEngine;

/// <summary>
/// The local player's character: how it saves and respawns, and the one now playing.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    public bool SavePlayer = true;
    public bool AskForRespawn = true;
    public bool AutoRespawn = true;
    public CharacterSystem PlayingCharacter;

    void Awake()
    {
        ZENLELIA.playerManager = this;
    }

    /// <summary>
    /// Makes a living character for the team.
    /// </summary>
    public void Respawn(int team, int spawnIndex)
    {
        PlayingCharacter = new GameObject("Character").AddComponent<CharacterSystem>();
        PlayingCharacter.Team = team;
        PlayingCharacter.IsAlive = true;
    }
}
