/*
 * Clears every child under characterPos, then places a new copy of the role's model prefab, loaded
 * from Resources, there.
 */
using UnityEngine;

/// <summary>
/// Shows the displayed role's character model.
/// </summary>
public class CharacterCreatorCanvas : MonoBehaviour
{
    public Transform characterPos;

    public void ChangeCharacter(int roleId)
    {
        foreach (Transform child in characterPos)
        {
            Destroy(child.gameObject);
        }
        Instantiate(Resources.Load<GameObject>("Characters/character_" + roleId), characterPos);
    }
}
