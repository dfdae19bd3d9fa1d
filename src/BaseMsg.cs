/// <summary>
/// Reply header shared by server messages; callers treat nonzero Code as failure.
/// </summary>
public class BaseMsg
{
	public int Code { get; set; }
	public string Description { get; set; }
}
