/// <summary>
/// Localizes the prototype's first text key as the warning message, or returns null when there are
/// no keys.
/// </summary>
public class WarningHudMessageInstance : BaseHudMessageInstance
{
	public WarningHudMessageInstance(HudMessagePrototype proto)
		: base(proto)
	{
	}
	
	public string GetMainMessage()
	{
		if (_prototype.text.Count >= 1)
		{
			return GameManager.TextManager.GetTextByKey(_prototype.text[0]);
		}
		
		return null;
	}

}
