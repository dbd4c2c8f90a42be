/*
 * World selection screen that lays out one world bank object per mission location in a grid and
 * scrolls the grid to the focused world. A focus passed to the constructor is applied at once if
 * the scene manager exists; otherwise it is kept and applied on entry. Entry also sets the title
 * bar, adjusts world scale when returning from mission screens, recenters at the end of the frame
 * and shows MOTD and PVP messages. Leaving calls the world bank's Push.
 */
using Cytera.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionWorldSelectContext : BaseMissionContext {

    private MissionLocationInstance _focusWorld;
    private List<GameObject> mWorldList = new List<GameObject>();

    public MissionWorldSelectContext(MissionLocationInstance focusWorld = null) {
        if(focusWorld != null) {
            if(MissionSceneManager.Instance != null) {
                MissionSceneManager.Instance.worldBank.SetFocus(focusWorld);
            } else {
                _focusWorld = focusWorld;
            }
        }
    }

    /// <summary>
    /// This field is static, so the first recorded panel position is shared by all instances and
    /// kept across visits. Vector3.zero means not yet recorded, so a first position of zero is read
    /// again on the next call.
    /// </summary>
    private static Vector3 initialPanelPos = Vector3.zero;

    public override SceneContextId ContextId {
        get { return SceneContextId.WorldChooser; }
    }

    private void InitializeWorldList() {
        MissionSceneManager.Instance.worldBank.Initialize();

        List<MissionLocationInstance> worldBankList = GameManager.Player.MissionManager().GetMissions(false);

        // Assumes the world bank holds an object for each index of the mission list. Special
        // mission locations get their navigation dot hue at the same index.
        for(int i = 0; i < worldBankList.Count; i++) {
            GameObject worldObject = MissionSceneManager.Instance.worldBank.GetObject(i);
            worldObject.GetComponent<MissionLocationOuterFrame>().UpdateView(true);
            worldObject.GetComponent<MissionLocationOuterFrame>().worldImage.transform.localScale = Vector3.one;
            worldObject.transform.parent = MissionSceneManager.Instance.worldGrid.transform;
            worldObject.transform.localPosition = Vector3.zero;
            worldObject.transform.localScale = Vector3.one;
            worldObject.SetActive(true);

            MissionLocationInstance wbItem = worldBankList[i];
            if(wbItem.MissionType == MissionType.Special) {
                MissionSceneManager.Instance.navigationDots.hues[i] = MissionSceneManager.Instance.specialMissionColor;
            }

            mWorldList.Add(worldObject);
        }
        SetFocusGridPosition();
    }

    private void SetFocusGridPosition() {
        int i = MissionSceneManager.Instance.worldBank.GetIndex();

        // Avoid a NRE
        if(MissionSceneManager.Instance.worldDraggablePanel == null) {
            return;
        }
        
        Transform panel = MissionSceneManager.Instance.worldDraggablePanel.cachedTransform;

        // The panel moves left by one cell width per index, and the clip offset moves right by the
        // same amount. For example, cellWidth 640 and index 2 give x = -1280 and clipOffset 1280.
        float clipDistance = MissionSceneManager.Instance.worldGrid.cellWidth * i;
        if(initialPanelPos == Vector3.zero) {
            initialPanelPos = panel.localPosition;
        }
        Vector3 pos = initialPanelPos;
        pos.x = -clipDistance;
        panel.localPosition = pos;

        UIPanel panelToClip = panel.GetComponent<UIPanel>();
        panelToClip.clipOffset = new Vector2(clipDistance, 0);
    }

    public override void LeaveState(SceneContextId nextContext) {
        base.LeaveState(nextContext);
        MissionSceneManager.Instance.worldBank.Push();
    }

    public override void EnterState(SceneContextId previousContext) {
        base.EnterState(previousContext);

        MissionSceneManager.Instance.ActivateScreen(MissionSceneManager.Instance.worldSelectContainer);
        
        // A pending constructor focus is applied now and then dropped, so later entries keep
        // whatever focus the world bank holds.
        if(_focusWorld != null) {
            MissionSceneManager.Instance.worldBank.SetFocus(_focusWorld);
            MissionSceneManager.Instance.worldBank.SetFocusLabel();
            _focusWorld = null;
        }

        InitializeWorldList();

        // Returning from the mission chooser pops one title. Any other origin clears the bar and
        // pushes the focused world's title.
        if(previousContext == SceneContextId.MissionChooser) {
            TitleBar.Pop();
        } else {
            TitleBar.ClearAll();
            TitleBar.Push(MissionSceneManager.Instance.worldBank.mFocusWorld.Title);
        }

        MissionSceneManager.Instance.worldGrid.Reposition();
        // World scale is applied only when coming back from the mission chooser or MissionLauncher
        // screens, and only if the focused object exists and has the effect.
        if(previousContext == SceneContextId.MissionChooser ||
            previousContext == SceneContextId.MissionLauncher) {

            GameObject found = MissionSceneManager.Instance.worldBank.GetObject(MissionSceneManager.Instance.worldBank.mFocusWorld);
            if(found != null) {
                WorldBackgroundEffect wbEffect = found.GetComponent<WorldBackgroundEffect>();
                if(wbEffect) {
                    wbEffect.SetWorldScale();
                }
            }
        }

        // Recentering is deferred to the end of the frame by the coroutine below.
        ServiceLocator.GetService<ICoroutineService>(true).ProcessWork(RecenterWorldGrid());

        GameManager.Player.MOTDManager().ShowMOTD(MOTDType.Main, true);
        GameManager.Player.PVPManager().CheckAndShowMessage(true);
    }

    public override bool HandleBackButton() {
        // Back opens ApplicationQuitDialog instead of switching context.
        GameManager.DialogManager.ForceDialog<ApplicationQuitDialog>(null);
        return true;
    }

    public override void HandleHintButton() {
        HintTutorialDialog dialog = GameManager.DialogManager.ForceDialog<HintTutorialDialog>(null);
        // The hint keys and tag depend only on whether the focused world is a special mission
        // location.
        if(MissionSceneManager.Instance.worldBank.mFocusWorld.MissionType == MissionType.Special) {
            dialog.SetupDialog("HINT_SCREEN_SPECIAL_MISSIONS_TITLE", "HINT_SCREEN_SPECIAL_MISSIONS_BODY","special_missions");
        } else {
            dialog.SetupDialog("HINT_SCREEN_STORY_MISSIONS_TITLE", "HINT_SCREEN_STORY_MISSIONS_BODY", "story_missions");
        }
    }

    private IEnumerator RecenterWorldGrid() {
        yield return new WaitForEndOfFrame();
        MissionSceneManager.Instance.centering.Recenter();
    }

}
