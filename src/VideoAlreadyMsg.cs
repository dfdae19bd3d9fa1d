/// <summary>
/// Ids of the reward videos the player has already watched.
/// </summary>
[System.Serializable]
public class VideoAlreadyMsg : BaseMsg
{
    public System.Collections.Generic.List<int> Data { get; set; }
}
