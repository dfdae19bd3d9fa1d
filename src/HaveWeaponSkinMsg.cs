/// <summary>
/// Server reply wrapping one list of integer ids in Data.
/// </summary>
[System.Serializable]
public class HaveWeaponSkinMsg : BaseMsg
{
    public System.Collections.Generic.List<int> Data { get; set; }
}
