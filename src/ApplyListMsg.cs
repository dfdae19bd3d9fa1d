/// <summary>
/// Pending and answered friend requests, each shown through a NoticeContr.
/// </summary>
[System.Serializable]
public class ApplyListMsg : BaseMsg
{
    public System.Collections.Generic.List<ApplyData> Data { get; set; }
}
