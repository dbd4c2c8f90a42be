/// <summary>
/// Localizes the prototype's first and second text keys as main and secondary energy sale messages,
/// returning null when the list is too short.
/// </summary>
public class EnergySaleHudMessageInstance : BaseHudMessageInstance
{
	public EnergySaleHudMessageInstance(HudMessagePrototype proto)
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

	public string GetSecondaryMessage()
	{
		if (_prototype.text.Count >= 2)
		{
			return GameManager.TextManager.GetTextByKey(_prototype.text[1]);
		}

		return null;
	}

}
