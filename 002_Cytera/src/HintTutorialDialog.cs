/// <summary>
/// Shows a hint whose title and body keys come from SetupDialog, which also logs the analytics key
/// at once. Start applies the keys and wires the single close button, so SetupDialog has to run
/// before Start. Awake loads the hint prefab in place of the base one.
/// </summary>
public class HintTutorialDialog : ConstructedSingleButtonDialog
{
    private string _titleKey;
    private string _bodyKey;

    protected override void Awake()
    {
        LoadPrefab("Dialog/HintDialog");
    }

    void Start()
    {
        DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "HINT_DIALOG_CLOSE_BUTTON");
        DialogComp.SingleButtonWidget.SetHandler(HandleButtonClick);

        DialogComp.TitleWidget.SetTitleByKey(_titleKey);
        DialogComp.SetBodyTextByKey(_bodyKey);
    }

    public void SetupDialog(string titleKey, string bodyKey, string analyticsKey)
    {
        _titleKey = titleKey;
        _bodyKey = bodyKey;
        GameAnalytics.LogHintTutorial(analyticsKey);
    }

    void HandleButtonClick()
    {
        CloseDialog();
    }
}
