/// <summary>
/// Carries a list of friend requests from the server. NoticeContr shows each ApplyData's Nickname,
/// picks buttons or a result label from Answer, and sends Id back through MailModule when the
/// player answers.
/// </summary>
[System.Serializable]
public class ApplyListMsg : BaseMsg
{
    public System.Collections.Generic.List<ApplyData> Data { get; set; }
}

/// <summary>
/// One friend request: Answer 0 is open, 1 agreed and 2 refused.
/// </summary>
[System.Serializable]
public class ApplyData
{
    int id;
    string nickname;
    int answer;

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

    public int Answer
    {
        get
        {
            return answer;
        }

        set
        {
            answer = value;
        }
    }
}
