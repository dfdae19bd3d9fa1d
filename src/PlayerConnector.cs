using UnityEngine;

/// <summary>
/// The networked game's way in: a spawn request that the host grants through the player manager.
/// </summary>
public class PlayerConnector : MonoBehaviour
{
    public void RequestSpawnWithTeam(int team, int spawnIndex)
    {
        ZENLELIA.playerManager.Respawn(team, spawnIndex);
    }
}
