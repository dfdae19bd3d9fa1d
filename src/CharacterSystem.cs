using UnityEngine;

/// <summary>
/// A character in the match.
/// </summary>
public class CharacterSystem : MonoBehaviour
{
    public int Team;
    public bool IsAlive;
}
