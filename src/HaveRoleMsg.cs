/// <summary>
/// A server reply whose Data is a plain list of integer ids.
/// </summary>
[System.Serializable]
public class HaveRoleMsg : BaseMsg
{
    public System.Collections.Generic.List<int> Data { get; set; }
}
