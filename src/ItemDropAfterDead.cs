using UnityEngine;

/// <summary>
/// Puts its item into the world where it stands.
/// </summary>
public class ItemDropAfterDead : MonoBehaviour
{
    public GameObject item;

    public void DropItem()
    {
        Instantiate(item, transform.position, Quaternion.identity);
    }
}
