/// <summary>
/// The player's mail, one MailContr row per entry.
/// </summary>
[System.Serializable]
public class MailMsg : BaseMsg
{
    public System.Collections.Generic.List<MailData> Data { get; set; }
}
