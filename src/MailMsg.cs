/// <summary>
/// Carries a list of mails from the server. Each MailData holds title and content text, gold and
/// diamond amounts, and two long timestamps. MailContr reads Title for the row and compares
/// Readtimestamp with zero to show its marker.
/// </summary>
[System.Serializable]
public class MailMsg : BaseMsg
{
    public System.Collections.Generic.List<MailData> Data { get; set; }
}

/// <summary>
/// One mail; a zero Readtimestamp means unread and a zero Receivetimestamp means its reward is not claimed.
/// </summary>
[System.Serializable]
public class MailData
{
    int id;
    string title;
    string content;
    /// <summary>
    /// Gold and diamond are plain ints with no range checks here.
    /// </summary>
    int gold;
    int diamond;
    /// <summary>
    /// The timestamps are longs, so stored stamps are not limited to int range. The shown readers
    /// compare them only with zero.
    /// </summary>
    long readtimestamp;
    /// <summary>
    /// Receivetimestamp follows the same zero rule as the read stamp but is set and checked
    /// independently of it.
    /// </summary>
    long receivetimestamp;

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

    public string Title
    {
        get
        {
            return title;
        }

        set
        {
            title = value;
        }
    }

    public string Content
    {
        get
        {
            return content;
        }

        set
        {
            content = value;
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

    public long Readtimestamp
    {
        get
        {
            return readtimestamp;
        }

        set
        {
            readtimestamp = value;
        }
    }

    public long Receivetimestamp
    {
        get
        {
            return receivetimestamp;
        }

        set
        {
            receivetimestamp = value;
        }
    }
}
