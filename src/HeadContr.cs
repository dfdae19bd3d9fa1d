/*
 * Shows a head sprite loaded from "UI/Head/head_" plus the id, adds the click callback, and
 * renames the button's object to the id, so 7 gives "7".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class HeadContr : MonoBehaviour {
    public Button headImg;
	public void Init (int id,UnityAction onClick)
    {
        headImg.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Head/head_" + id);
        headImg.onClick.AddListener(onClick);
        headImg.name = id.ToString();
	}
}
