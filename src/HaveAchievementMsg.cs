/// <summary>
/// Wraps a plain list of integer ids as a server reply.
/// </summary>
[System.Serializable]
public class HaveAchievementMsg : BaseMsg
{
    public System.Collections.Generic.List<int> Data { get; set; }
}
