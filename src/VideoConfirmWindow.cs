/*
 * Plays the module's current video in a RawImage and, when playback reaches its end through
 * loopPointReached, reports it to VideoModule with WatchComplete. The video data is read once in
 * Awake, and OnClose hides the image and closes the panel by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoConfirmWindow : MonoBehaviour
{
    public RawImage video;
    VideoPlayer videoPlayer;

    VideoModule videoModule;
    VideoInfoData videoData;

    public void Awake()
    {
        videoModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<VideoModule>();
        videoPlayer = video.GetComponent<VideoPlayer>();
        videoData = videoModule.GetCurrentVideo();
        videoPlayer.loopPointReached += new VideoPlayer.EventHandler(OnComplete);
    }

    public void OnWatchVideo()
    {
        video.gameObject.SetActive(true);
        videoPlayer.url = videoData.Url;
        // Every watch starts from the beginning.
        videoPlayer.time = 0;
        videoPlayer.Play();
    }

    public void OnClose()
    {
        video.gameObject.SetActive(false);
        ZENLELIA.Hud.ClosePanelByName("VideoConfirmPanel");
    }

    private void OnComplete(VideoPlayer source)
    {
        videoModule.WatchComplete();
    } 

    
}
