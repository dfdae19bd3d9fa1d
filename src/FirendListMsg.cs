/// <summary>
/// Wraps friend records from the server. FirendListMsg carries a list and StrangerMsg a single
/// record, and both use FriendData.
/// </summary>
[System.Serializable]
public class FirendListMsg : BaseMsg
{
    public System.Collections.Generic.List<FriendData> Data { get; set; }
}
[System.Serializable]
public class StrangerMsg : BaseMsg
{
    public FriendData Data { get; set; }
}

[System.Serializable]
public class FriendData
{
    /// <summary>
    /// Displayid is the id that FriendDataContr passes to SeeFriend or SendApply, and Faceid picks
    /// the head sprite.
    /// </summary>
    int displayid;
    int faceid;
    string nickname;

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
}
