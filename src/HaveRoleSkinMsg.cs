/// <summary>
/// Carries a list of integer ids in Data as a server reply.
/// </summary>
[System.Serializable]
public class HaveRoleSkinMsg : BaseMsg
{
    public System.Collections.Generic.List<int> Data { get; set; }
}
