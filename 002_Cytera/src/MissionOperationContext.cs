/*
 * Operation list screen for one chapter, focused on a chosen operation. Entry clears the battle
 * squad and the operation's helper and sets the title bar according to the previous screen. It
 * rebuilds one frame per chapter operation in the container grid, scrolls to the focused operation
 * and moves the location's world bank object under the container. Back queues a switch to world
 * selection for the operation's location.
 */
using UnityEngine;
using Cytera.Core;

public class MissionOperationContext : BaseMissionContext {

    private MissionOperationInstance _focusOperation;

    public MissionOperationContext(MissionOperationInstance focusEvent) {
        _focusOperation = focusEvent;
    }

    public override SceneContextId ContextId {
        get { return SceneContextId.MissionLauncher; }
    }

    public override void LeaveState(SceneContextId nextContext) {
        MissionSceneManager.Instance.ClearScreens();
    }

    public override void EnterState(SceneContextId previousContext) {
        base.EnterState(previousContext);

        GameManager.Player.SquadManager().ClearBattleSquad();
        _focusOperation.AssignHelper(null);
        if(CrewSceneManager.Instance.HelperChooserFrame(false) != null) {
            CrewSceneManager.Instance.HelperChooserFrame(true).gameObject.SetActive(false);
        }

        MissionSceneManager.Instance.OperationContainer.SetFocus(_focusOperation);

        // From the mission chooser, the operation title is added on top. From the launch team
        // screen, one entry is popped. Any other origin rebuilds the full location, chapter and
        // operation stack.
        if(previousContext == SceneContextId.MissionChooser) {
            TitleBar.Push(_focusOperation.Title);
        } else if(previousContext == SceneContextId.MissionLaunchTeam) {
            TitleBar.Pop();
        } else {
            TitleBar.ClearAll();
            TitleBar.Push(_focusOperation.ParentChapter.ParentLocation.Title);
            TitleBar.Push(_focusOperation.ParentChapter.Title);
            TitleBar.Push(_focusOperation.Title);
        }

        MissionSceneManager.Instance.worldBank.Initialize();
        MissionSceneManager.Instance.worldBank.SetFocus(_focusOperation.ParentChapter.ParentLocation);
        MissionSceneManager.Instance.ActivateScreen(MissionSceneManager.Instance.OperationContainer.gameObject);

        // Old operation frames are destroyed before the rebuild so that re-entry does not
        // duplicate them.
        MissionSceneManager.Instance.OperationContainer.grid.transform.DestroyAllChildren(true);
        MissionSceneManager.Instance.OperationContainer.scrollView.ResetPosition();

        GameObject mogPrefab = MissionSceneManager.Instance.OperationContainer.operationPrefab.gameObject;
        int i = 0;
        int focusIndex = 0;

        MissionSceneManager.Instance.OperationContainer.arrows.SetEnabled(true);

        foreach(MissionOperationInstance operation in _focusOperation.ParentChapter.GetEvents()) {
            GameObject operationGo = NGUITools.AddChild(MissionSceneManager.Instance.OperationContainer.grid.gameObject, mogPrefab);
            MissionSceneManager.Instance.activePrefabs.Add(operationGo);

            // The name is the zero-padded index followed by the id. For example, index 7 and id
            // op_a give 0007_op_a, so names sort in GetEvents order.
            operationGo.name = string.Format("{0:D4}_{1}", i, operation.Id);
            MissionOperationFrame frame = operationGo.GetComponentInChildren<MissionOperationFrame>();
            frame.Activate(operation, i);

            // focusIndex stays 0 if the focused operation is not among its chapter's events.
            if(_focusOperation == operation) {
                focusIndex = i;
            }
            ++i;

            // add the "this mission is available to be played" arrow color/overlay to this particular button
            AvailableForQuests availableForQuestsScript = frame.easyButton.gameObject.AddComponent<AvailableForQuests>();
            availableForQuestsScript.uniqueId = operation.Id + "_easy_button";
            availableForQuestsScript.ForceNotification();
        }

        // The scroll view is reset again after the grid is filled, then scrolled to the focused
        // index.
        MissionSceneManager.Instance.OperationContainer.scrollView.ResetPosition();
        MissionSceneManager.Instance.FocusOnEventLaunch(focusIndex);
        MissionSceneManager.Instance.RemoveBurstlyBunner();

        GameObject worldBankItem = MissionSceneManager.Instance.worldBank.GetObject(_focusOperation.ParentChapter.ParentLocation);
        // The location's world bank object is reparented under the operation container at its
        // local origin.
        worldBankItem.transform.parent = MissionSceneManager.Instance.OperationContainer.transform;
        worldBankItem.transform.localPosition = Vector3.zero;

        MissionLocationOuterFrame outerFrame = worldBankItem.GetComponent<MissionLocationOuterFrame>();
        outerFrame.ShowChapters(false);
        outerFrame.ScrollingSetup();
        WorldBackgroundEffect WBEffect = worldBankItem.GetComponent<WorldBackgroundEffect>();
        if(WBEffect) {
            // Scale is reset to one only when returning from a battle, before SetScreenScale runs.
            if(previousContext == SceneContextId.BattleScene) {
                worldBankItem.transform.localScale = Vector3.one;
            }
            WBEffect.SetScreenScale();
        }

        worldBankItem.SetActive(true);

        // Opens the hint dialog automatically when the operation asks for it.
        if(_focusOperation.AutoShowMissionHint()) {
            HandleHintButton();
        }
    }

    public override string BreadcrumbParam() {
        // Location and chapter ids are joined by a hyphen, so loc1 and ch2 give loc1-ch2. The
        // result is empty when there is no focused operation.
        return _focusOperation == null ? string.Empty : string.Format("{0}-{1}", _focusOperation.ParentChapter.ParentLocation.Id, _focusOperation.ParentChapter.Id);
    }

    public override void HandleHintButton() {
        HintTutorialDialog dialog = GameManager.DialogManager.ForceDialog<HintTutorialDialog>(null);
        dialog.SetupDialog(_focusOperation.HintButtonTitleKey, _focusOperation.HintButtonBodyKey,string.Format("mission_{0}", _focusOperation.Id));
    }

    public override bool HandleBackButton() {
        SceneContext prevContext = new MissionWorldSelectContext(_focusOperation.ParentChapter.ParentLocation);
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(prevContext, false));
        
        return true;
    }
}
