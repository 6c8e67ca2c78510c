/// <summary>
/// Holds an array of strings in its public Items field.
/// </summary>
public class CHelpItems
{
	public string[] Items;
}
