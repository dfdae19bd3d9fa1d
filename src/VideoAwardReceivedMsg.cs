/// <summary>
/// Ids of the reward videos whose award has already been claimed.
/// </summary>
[System.Serializable]
public class VideoAwardReceivedMsg : BaseMsg
{
    public System.Collections.Generic.List<int> Data { get; set; }
}
