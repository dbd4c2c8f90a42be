/*
 * Base for player-versus-environment battles: declares the mission data, reward, redirect and
 * replay hooks that concrete contexts supply. It shows the win or lose frame by instantiating a
 * prefab from Resources under the battle dialog container, activating it with this context and
 * hiding the portrait panel.
 */
using UnityEngine;
using Cytera.Core;

public abstract class PVEBattleContext : BaseBattleContext 
{

    /// <summary>
    /// Set only by ShowLoseDialog, to the mission id of the lost battle.
    /// </summary>
    public string               _missionId              = null;
    
    public abstract int GetMasteryLevel();

    public abstract string GetMissionText();

    public abstract string GetHintText();

    public abstract IMissionHelper GetMissionHelper();

    public abstract MissionRewards GetMissionRewards();

    public abstract void RedirectAfterDialog();

    public abstract void ReplayBattle();

    public abstract int GetDefeatedEnemySquadCount();
    
    public abstract int GetTotalEnemySquadCount();
    
    protected PVEBattleContext()
    {
    }
    
    protected void ShowWinDialog()
    {
        // NOTE! The MissionCompleteFrame is not based on Dialog and houses the way to return.
        GameObject dialog = (GameObject) GameObject.Instantiate(Resources.Load("Battle/MissionCompleteFrame"));
        dialog.transform.parent = BattleManager.Instance.DialogContainer.transform;
        dialog.transform.localScale = Vector3.one * 1;
    
        // GetChild(0).parent is the instantiated root itself, so the frame component is read from
        // the root, and the prefab needs at least one child.
        MissionCompleteFrame frame = dialog.transform.GetChild(0).parent.GetComponent<MissionCompleteFrame>();
        frame.Activate(this);
        BattleManager.Instance.PortraitManager.portraitPanel.gameObject.SetActive(false);
    }
    
    protected void ShowLoseDialog(string missionId)
    {
        _missionId = missionId;

        GameObject dialog = (GameObject) GameObject.Instantiate(Resources.Load("Battle/MissionLostFrame"));
        dialog.transform.parent = BattleManager.Instance.DialogContainer.transform;
        dialog.transform.localScale = Vector3.one * 1;
    
        // GetComponentInChildren also checks the root, so the frame may sit on the root or on any
        // child.
        MissionLostFrame frame = dialog.GetComponentInChildren<MissionLostFrame>();
        frame.Activate(this);
        BattleManager.Instance.PortraitManager.portraitPanel.gameObject.SetActive(false);
    }
    
    private void OnSquadPressed() 
    {
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewState(), false));
    }

}
