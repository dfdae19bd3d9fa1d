/*
 * Opens the video confirm panel for this object's videoId when it is picked up. When VideoModule
 * raises its watch event with that id, it drops items once through ItemDropAfterDead.
 */
using UnityEngine;
using static ZENLELIA;

public class VideoPrefab : MonoBehaviour {
    public int videoId;
    VideoModule videoModule;
    bool isWatched;

	// Use this for initialization
	public void Awake () {
        isWatched = false;
        videoModule = gameManager.m_gameModuleManager.GetModule<VideoModule>();
        // Removing the handler before adding it keeps a repeated Awake call from subscribing
        // twice.
        videoModule.videoWatchEvent -= WatchComplete;
        videoModule.videoWatchEvent += WatchComplete;
	}

    void OnDestroy()
    {
        videoModule.videoWatchEvent -= WatchComplete;
    }

    public void Pickup(GameObject character)
    {
        videoModule.SetCurrentVideo(videoId);
        Hud.OpenPanelByName("VideoConfirmPanel");
    }

    private void WatchComplete(int id)
    {
        // The isWatched flag stops a later event for the same id from dropping items again.
        if (id == videoId && !isWatched)
        {
            isWatched = true;
            GetComponent<ItemDropAfterDead>().DropItem();
        }
    }
}
