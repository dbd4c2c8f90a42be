/// <summary>
/// Dialog shown after a revenge battle is lost. Awake loads its prefab; Start points the left
/// button at the bounty shop, points the right button at the PVP main screen and shows the pvpLost
/// hint. Back behaves like the right button. Each choice queues the screen change before closing
/// the dialog.
/// </summary>
public class PVPRevengeBattleLostDialog : ConstructedTwoButtonDialog 
{
	private void Awake()
	{
		base.LoadPrefab("Dialog/PVP/PVPRevengeBattleLostDialog");
	}

	void Start()
	{
		DialogComp.LeftButtonWidget.SetHandler(new GenericClickHandler(HandleBuy));
		DialogComp.RightButtonWidget.SetHandler(new GenericClickHandler(HandleArena));
		DialogComp.BodyText.text = GameManager.HintManager.GetHint("pvpLost", true, true);
	}

	private void HandleBuy()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new StoreState(StoreType.BountyShop), true));
		CloseDialog(true);
	}

	private void HandleArena()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState(), true));
		CloseDialog(true);
	}

	public override bool HandleBackButton(BackButtonEvent evt)
	{
		HandleArena();
		return true;
	}

} 
