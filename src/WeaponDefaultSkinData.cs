/// <summary>
/// Carries a server list pairing a weapon id with a weapon skin id. WeaponDefaultSkinData only
/// stores the pair, so duplicate weapon ids are not rejected here.
/// </summary>
[System.Serializable]
public class WeaponDefaultSkinMsg : BaseMsg
{
    public System.Collections.Generic.List<WeaponDefaultSkinData> Data { get; set; }
}
[System.Serializable]
public class WeaponDefaultSkinData
{
    int weaponid;
    int weaponskinid;

    public int Weaponid
    {
        get
        {
            return weaponid;
        }

        set
        {
            weaponid = value;
        }
    }

    public int Weaponskinid
    {
        get
        {
            return weaponskinid;
        }

        set
        {
            weaponskinid = value;
        }
    }
}
