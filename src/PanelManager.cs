using UnityEngine;

/// <summary>
/// Switches between the panels that are this object's children, by their names.
/// </summary>
public class PanelManager : MonoBehaviour
{
    /// <summary>
    /// Shows the named panel and hides the others.
    /// </summary>
    public void OpenPanelByName(string name)
    {
        foreach (Transform panel in transform)
        {
            panel.gameObject.SetActive(panel.name == name);
        }
    }

    public void ClosePanelByName(string name)
    {
        foreach (Transform panel in transform)
        {
            if (panel.name == name)
            {
                panel.gameObject.SetActive(false);
            }
        }
    }
}
