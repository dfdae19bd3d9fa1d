/// <summary>
/// Carries a server reply whose GameData payload holds level, experience, gold, diamond and an
/// integer flag. The class only stores these values. Clamping them or comparing them with earlier
/// totals is left to the code that reads them.
/// </summary>
[System.Serializable]
public class GameMsg : BaseMsg
{
    public GameData Data { get; set; }
}

/// <summary>
/// The player's totals after a round.
/// </summary>
[System.Serializable]
public class GameData
{
    int level;
    int experience;
    /// <summary>
    /// Gold and diamond are ints, so totals above int.MaxValue cannot be held.
    /// </summary>
    int gold;
    int diamond;
    int isminorforbid;

    public int Level
    {
        get
        {
            return level;
        }

        set
        {
            level = value;
        }
    }

    public int Experience
    {
        get
        {
            return experience;
        }

        set
        {
            experience = value;
        }
    }

    public int Gold
    {
        get
        {
            return gold;
        }

        set
        {
            gold = value;
        }
    }

    public int Diamond
    {
        get
        {
            return diamond;
        }

        set
        {
            diamond = value;
        }
    }

    public int Isminorforbid
    {
        get
        {
            return isminorforbid;
        }

        set
        {
            isminorforbid = value;
        }
    }
}
