/// <summary>
/// Wraps one GameData payload from the server.
/// </summary>
[System.Serializable]
public class GameMsg : BaseMsg
{
    public GameData Data { get; set; }
}
