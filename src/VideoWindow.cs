/*
 * Lets the player page through VideoModule's videos, play unlocked ones and claim numbered
 * rewards. num indexes videoList and drives the counter, thumbnail and lock state in UpdateVideo,
 * while OnEnable refreshes each reward button from the module. With AllowDrag set, Update runs the
 * seek slider: a press pauses playback and stops the slider following the video, a release seeks
 * to the slider's fraction and resumes, and OnSetDelay lets the slider follow again 0.25 s later.
 * m_bPlaying, toggled by the play button, decides whether a release resumes playback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoWindow : MonoBehaviour
{
    public Image videoImg;
    public Image playBtn;
    public Slider slider;
    public VideoPlayer videoPlayer;
    public MoviePlayerSlider moviePlayerSlider;

    public Button videoBtn;
    public Text tipTxt;
    public Text countTxt;

    VideoModule videoModule;
    List<VideoInfoData> videoList = new List<VideoInfoData>();
    List<int> videoReceivedList = new List<int>();
    /// <summary>
    /// Reward buttons in id order: rewardList[0] is reward id 1.
    /// </summary>
    public List<Button> rewardList = new List<Button>();

    int num;

    private bool m_bEnableSlider = true;
    private double m_dCurrentTime;
    private double m_dVideoTime;
    private double m_dLastTime;
    private bool m_bPlaying;
    /// <summary>
    /// Edge flag for the slider press, set on the first frame MouseDown is seen and cleared on
    /// release, so each drag pauses and seeks only once.
    /// </summary>
    private bool m_bFirstDown = false;
    public bool AllowDrag = true;

    VideoInfoData currentVideo;

    private void Awake()
    {
        videoModule = ZENLELIA.gameManager.m_gameModuleManager.GetModule<VideoModule>();
        videoList = videoModule.videoInfoList;
        videoReceivedList = videoModule.ReceivedVideoReward();

        num = 0;
        // Needs at least one video; the first one is selected on open.
        currentVideo = videoList[num];

        videoPlayer.gameObject.SetActive(false);
        videoPlayer.time = m_dLastTime;
        m_dCurrentTime = videoPlayer.time;
        slider.value = (float)(m_dLastTime / m_dVideoTime);

        m_bPlaying = true;
        videoPlayer.Play();

        videoPlayer.loopPointReached += new VideoPlayer.EventHandler(OnEventloopPointReached);
    }

    private void OnEnable()
    {
        videoModule.GetAlreadyVideo();

        UpdateVideo();

        // Reward ids are 1-based and j is the list index, so ids 1 to 3 map to entries 0 to 2; an
        // unlocked reward loads its already_ sprite and a locked one its award_ sprite.
        for (int i = 1; i <= rewardList.Count; i++)
        {
            int j = i - 1;
            string path = "";
            if (!videoModule.RewardIsLock(i))
            {
                path = "already_" + i;
                // An unlocked reward already received is disabled and its parent Image enabled; an
                // unlocked, unclaimed one stays clickable with that Image hidden.
                if (videoModule.IsReceived(i))
                {
                    rewardList[j].interactable = false;
                    rewardList[j].transform.parent.GetComponent<Image>().enabled = true;
                }
                else
                {
                    rewardList[j].interactable = true;
                    rewardList[j].transform.parent.GetComponent<Image>().enabled = false;
                }
            }
            else
            {
                path = "award_" + i;
                rewardList[j].interactable = true;
                rewardList[j].transform.parent.GetComponent<Image>().enabled = false;
            }

            rewardList[j].image.sprite = Resources.Load<Sprite>("UI/Video/" + path);
        }        
    }

    public void OnNext()
    {
       
        if (num < videoList.Count - 1)
        {
            num++;
            currentVideo = videoList[num];
            UpdateVideo();
        }
    }

    public void OnLast()
    {

        if (num > 0)
        {
            num--;
            currentVideo = videoList[num];
            UpdateVideo();
        }
    }

    private void UpdateVideo()
    {
        // The counter is 1-based, e.g. num 0 of 4 videos shows 1/4; Duration becomes m_dVideoTime,
        // which turns slider fractions into seconds; the thumbnail is picked by list index, not by
        // video Id.
        countTxt.text = (num+1) + "/" + videoList.Count;
        m_dVideoTime = currentVideo.Duration;
        videoImg.sprite = Resources.Load<Sprite>("UI/Video/video_" + num);

        if (videoModule.VideoIsLock(currentVideo.Id))
        {
            tipTxt.text = currentVideo.Title + "未解锁";
            videoBtn.interactable = false;
            videoBtn.image.sprite = Resources.Load<Sprite>("UI/Video/lock");
        }
        else
        {
            tipTxt.text = currentVideo.Title + "已解锁";
            videoBtn.interactable = true;
            videoBtn.image.sprite = Resources.Load<Sprite>("UI/Video/play");
        }
    }

    public void PlayVideo()
    {
        videoPlayer.gameObject.SetActive(true);
        videoPlayer.url = currentVideo.Url;
        videoPlayer.Play();
    }

    public void CloseVideo()
    {
        videoPlayer.gameObject.SetActive(false);
    }

    public void GetReward(int id)
    {
        if (videoModule.GetReward(id))
        {
            // id is 1-based, so reward 2 updates rewardList[1].
            rewardList[id - 1].transform.parent.GetComponent<Image>().enabled = true;
            rewardList[id - 1].interactable = false;
        } 
    }

    private void Update()
    {
        if (m_bPlaying)
        {
            if (AllowDrag)
            {
                // First frame of a press while playing: pause, stop the slider following the
                // video, and skip the rest of this frame.
                if ((!m_bFirstDown) && slider.GetComponent<MoviePlayerSlider>().MouseDown)
                {
                    m_bFirstDown = true;
                    m_bEnableSlider = false;
                    if (videoPlayer.isPlaying)
                    {
                        videoPlayer.Pause();
                    }

                    return;
                }
                if (m_bFirstDown && !slider.GetComponent<MoviePlayerSlider>().MouseDown)
                {
                    m_bFirstDown = false;

                    // Seeks to the released fraction, e.g. 0.5 of a 120 s video is 60 s, resumes,
                    // and waits 0.25 s before the slider follows playback again.
                    m_dCurrentTime = slider.value * m_dVideoTime;
                    videoPlayer.time = m_dCurrentTime;

                    if (!videoPlayer.isPlaying)
                    {
                        videoPlayer.Play();
                    }
                    Invoke("OnSetDelay", 0.25f);
                }
            }
            // While playing and not dragging, the slider tracks the current time as a fraction of
            // the duration.
            if (videoPlayer.isPlaying && m_bEnableSlider)
            {
                m_dCurrentTime = videoPlayer.time;
                slider.value = (float)(m_dCurrentTime / m_dVideoTime);
            }
        }
        else if ((!m_bPlaying) && AllowDrag)
        {
            // While paused a drag only seeks; playback is not resumed.
            if ((!m_bFirstDown) && slider.GetComponent<MoviePlayerSlider>().MouseDown)
            {
                m_bFirstDown = true;
                return;
            }
            if (m_bFirstDown && !slider.GetComponent<MoviePlayerSlider>().MouseDown)
            {
                m_bFirstDown = false;

                m_dCurrentTime = slider.value * m_dVideoTime;
                videoPlayer.time = m_dCurrentTime;
            }
        }
    }

    public void OnEvent_SliderValueChanged_Play(float fSliderValue)
    {
        // Seeks on every slider value change, with the same fraction-to-seconds conversion.
        m_dCurrentTime = fSliderValue * m_dVideoTime;
        videoPlayer.time = m_dCurrentTime;
    }

    public void OnEvent_ButtonClick_Play()
    {
        if (m_bPlaying == false)
        {
            m_bPlaying = true;
            videoPlayer.Play();
            playBtn.sprite = Resources.Load<Sprite>(PathManager.Getpath("Video/play", PathEnum.ui));
        }
        else
        {
            m_bPlaying = false;
            videoPlayer.Pause();
            playBtn.sprite = Resources.Load<Sprite>(PathManager.Getpath("Video/pause", PathEnum.ui));
        }
    }

    private void OnEventloopPointReached(VideoPlayer source)
    {
        // Reaching the end resets the stored resume time to 0.
        m_dLastTime = 0;
    }

    private void OnSetDelay()
    {
        m_bEnableSlider = true;
    }

}
