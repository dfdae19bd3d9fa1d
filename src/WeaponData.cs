/// <summary>
/// A weapon with its stats on a 0-10 scale and its skins.
/// </summary>
[System.Serializable]
public class WeaponData
{
    /// <summary>
    /// Private storage behind the public properties. Newtonsoft fills these through the setters,
    /// matching JSON keys such as "clipsize" to Clipsize without regard to case.
    /// </summary>
    int id;
    string name;
    int damage;
    int precision;
    int speed;
    int clipsize;
    /// <summary>
    /// Null when the reply has no skin list, since nothing here creates one.
    /// </summary>
    System.Collections.Generic.List<WeaponSkinData> weaponskinlist;

    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public string Name
    {
        get
        {
            return name;
        }

        set
        {
            name = value;
        }
    }

    public int Damage
    {
        get
        {
            return damage;
        }

        set
        {
            damage = value;
        }
    }

    public int Precision
    {
        get
        {
            return precision;
        }

        set
        {
            precision = value;
        }
    }

    public int Speed
    {
        get
        {
            return speed;
        }

        set
        {
            speed = value;
        }
    }

    public int Clipsize
    {
        get
        {
            return clipsize;
        }

        set
        {
            clipsize = value;
        }
    }

    public System.Collections.Generic.List<WeaponSkinData> Weaponskinlist
    {
        get
        {
            return weaponskinlist;
        }

        set
        {
            weaponskinlist = value;
        }
    }
}

/// <summary>
/// One skin of a weapon; the first nonzero of status, level, gold and diamond is its unlock rule.
/// </summary>
[System.Serializable]
public class WeaponSkinData
{
    /// <summary>
    /// As with the other fields, Newtonsoft matches the key "weaponid" to the WeaponID property
    /// without regard to case.
    /// </summary>
    int id;
    int weaponid;
    /// <summary>
    /// These fields hold the unlock rule, and the first nonzero one applies. For example, status 0,
    /// level 0 and gold 500 means the skin costs 500 gold.
    /// </summary>
    int unlockstatus;
    int unlocklevel;
    int unlockgold;
    int unlockdiamond;

    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public int WeaponID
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

    public int Unlockstatus
    {
        get
        {
            return unlockstatus;
        }

        set
        {
            unlockstatus = value;
        }
    }

    public int Unlocklevel
    {
        get
        {
            return unlocklevel;
        }

        set
        {
            unlocklevel = value;
        }
    }

    public int Unlockgold
    {
        get
        {
            return unlockgold;
        }

        set
        {
            unlockgold = value;
        }
    }

    public int Unlockdiamond
    {
        get
        {
            return unlockdiamond;
        }

        set
        {
            unlockdiamond = value;
        }
    }
}
