/// <summary>
/// Holds one player's profile as a server reply: identity fields, level and experience, match
/// counters, a praise count and praise flag, and a list of integer ids. FriendInfo only stores
/// values behind plain properties, with no checks and no derived figures. Every rule about these
/// numbers therefore lives in the code that reads them.
/// </summary>
[System.Serializable]
public class FirendInfoMsg : BaseMsg
{
    public FriendInfo Data { get; set; }
}
[System.Serializable]
public class FriendInfo
{
    int displayid;
    int faceid;
    string nickname;
    /// <summary>
    /// Level and experience are stored side by side with no link in this class, so nothing here
    /// checks that the experience fits the level.
    /// </summary>
    int level;
    int experience;
    /// <summary>
    /// These are raw counters with no ratio derived here. Any win rate or kill-to-death figure
    /// built from them must guard against a zero gamecount or deathcount before dividing.
    /// </summary>
    int killcount;
    int deathcount;
    int championcount;
    int topthreecount;
    int wincount;
    int gamecount;
    /// <summary>
    /// The total praise count is kept apart from the ispraised flag below. Changing one does not
    /// change the other.
    /// </summary>
    int praisecount;
    /// <summary>
    /// Kept as an int, not a bool, because the server sends it that way; 1 means the viewer has already
    /// praised this player.
    /// </summary>
    int ispraised;
    /// <summary>
    /// This reference stays null until the deserializer or a caller assigns it, so check it before
    /// iterating. An empty list and a missing list are different states here.
    /// </summary>
    System.Collections.Generic.List<int> achievement;

    public int Displayid
    {
        get
        {
            return displayid;
        }

        set
        {
            displayid = value;
        }
    }

    public int Faceid
    {
        get
        {
            return faceid;
        }

        set
        {
            faceid = value;
        }
    }

    public string Nickname
    {
        get
        {
            return nickname;
        }

        set
        {
            nickname = value;
        }
    }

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

    public int Killcount
    {
        get
        {
            return killcount;
        }

        set
        {
            killcount = value;
        }
    }

    public int Deathcount
    {
        get
        {
            return deathcount;
        }

        set
        {
            deathcount = value;
        }
    }

    public int Championcount
    {
        get
        {
            return championcount;
        }

        set
        {
            championcount = value;
        }
    }

    public int Topthreecount
    {
        get
        {
            return topthreecount;
        }

        set
        {
            topthreecount = value;
        }
    }

    public int Wincount
    {
        get
        {
            return wincount;
        }

        set
        {
            wincount = value;
        }
    }

    public int Gamecount
    {
        get
        {
            return gamecount;
        }

        set
        {
            gamecount = value;
        }
    }

    public int Praisecount
    {
        get
        {
            return praisecount;
        }

        set
        {
            praisecount = value;
        }
    }

    public int Ispraised
    {
        get
        {
            return ispraised;
        }

        set
        {
            ispraised = value;
        }
    }

    public System.Collections.Generic.List<int> Achievement
    {
        get
        {
            return achievement;
        }

        set
        {
            achievement = value;
        }
    }
}
