/*
 * Implements the onAvailable scripts for the onboarding quests, each Execute being an iterator run
 * as a coroutine. Most follow one path: block input through the glass pane manager, keyed by the
 * script instance, and show bubble text, pausing only when that call is yielded. They then fetch
 * the quest widget by key and hoist and highlight it, or pass the same owner to GarbageCollect
 * when the widget is missing. The click callback toggles the WidgetInteraction condition under the
 * key the quest uses for completion, which is how a tap advances the quest. A few scripts only
 * show text or change battle speed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cytera.Core;

/// <summary>
/// Runs for back_to_training. The bubble is awaited before the button lookup, so the center button
/// is highlighted only after the prompt finishes.
/// </summary>
public class BackToTrainingScript : IQuestScript {

  public IEnumerator Execute() {
    GlassPaneManager gpm = GameManager.GlassPaneManager;
    gpm.BlockInput(this);

    // prompt to return to training frame
    yield return TextFXManager.WaitForBubbleText("OB_BACK_TO_TRAINING", "Card_c3po_Tier1", 1f, 3f);

    // highlight the return button
    IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
    // The lookup happens only after the prompt, so the result reflects the UI at that point rather
    // than at the moment the quest became available.
    GameObject continueButton = questService.GetAvailableWidget("mission_complete_frame_center");
    if(continueButton != null)
    {
      // The callback toggles the key that both back_to_training and prompt_training list as their
      // completion criterion. This script passes the same owner, this, to every pane call, from
      // BlockInput through GarbageCollect.
      gpm.HoistClickTarget(this, continueButton, true, true, delegate(GameObject go) {
        questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "mission_complete_frame_center");
      });
      gpm.HighlightUI(this, continueButton, -80f, Vector3.zero, 1f);
    } else {
      // With no button there is nothing to hoist, so GarbageCollect is called for the same owner
      // that BlockInput used.
      gpm.GarbageCollect(this);
    }
  }
}

public class BuyCratesScript : IQuestScript {
  public IEnumerator Execute() {
    GlassPaneManager gpm = GameManager.GlassPaneManager;
    gpm.BlockInput(this);

    // This call is not yielded, so the crate prompt is shown while execution moves straight on to
    // the store button lookup.
    TextFXManager.BubbleText(
      "OB_TAP_CRATE",
      "Card_c3po_Tier1", 2f, 3f);
    
    IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
    GameObject buyCratesButton = questService.GetAvailableWidget("store_firstPack");
    if(buyCratesButton != null)
    {
      gpm.HoistClickTarget(this, buyCratesButton, true, true, delegate(GameObject go) {
        questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "store_firstPack");
      });
      gpm.HighlightUI(this, buyCratesButton, -80f, Vector3.zero, 1f);
    } else {
      gpm.GarbageCollect(this);
    }
    // yield break only ends the iterator; all the work above runs on the first step.
    yield break;
  }  
}

public class DivertToCratesScript : IQuestScript {
  public IEnumerator Execute() {
    GlassPaneManager gpm = GameManager.GlassPaneManager;
    gpm.BlockInput(this);

    IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
    // Holds the left button of the completion frame. Tapping it completes divert_to_crate_view,
    // which makes buy_crate available.
    GameObject buyCratesButton = questService.GetAvailableWidget("mission_complete_frame_left");
    if(buyCratesButton != null) {
      GameManager.GlassPaneManager.HoistClickTarget(this, buyCratesButton, true, true, delegate(GameObject go) {
        questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "mission_complete_frame_left");
      });
      gpm.HighlightUI(this, buyCratesButton, -80f, Vector3.zero, 1f);
    } else {
      gpm.GarbageCollect(this);
    }
    yield break;
  }
}

public class FirstMissionViewScript : IQuestScript {
  public IEnumerator Execute() {
    GlassPaneManager gpm = GameManager.GlassPaneManager;
    gpm.BlockInput(this);

    // Focus index 0 is used here; SecondOperationLaunchScript uses 1.
    MissionSceneManager.Instance.FocusOnEventLaunch(0);

    // Only this first text is awaited. The second bubble and the LandOfNo call are not yielded, so
    // execution reaches the button hoist without pausing again.
    yield return TextFXManager.WaitForBubbleText(
      "OB_1ST_EVENT_LAUNCH_1",
      "Card_c3po_Tier1",
      2f, 3f);

    TextFXManager.BubbleText(
      "OB_1ST_EVENT_LAUNCH_2",
      "Card_c3po_Tier1",
      2f, 5f);

    gpm.LandOfNo(this,
      "OB_1ST_EVENT_LAUNCH_LON",
      "Card_c3po_Tier1",
      1f, 3f);

    IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
    GameObject button = questService.GetAvailableWidget("ev1010_easy_button");
    if(button != null) {
      gpm.HoistClickTarget(this, button, true, true, delegate(GameObject go) {
        questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "ev1010_easy_button");
      });
      gpm.HighlightUI(this, button, -80f, Vector3.zero, 1f);
    } else {
      gpm.GarbageCollect(this);
    }
  }
}

public class FirstSpecialEventLaunchScript : IQuestScript {
  public IEnumerator Execute() {
    // Shows text only and toggles no condition, matching first_special_mission_view, which has no
    // completion criterion.
    yield return TextFXManager.WaitForBubbleText("OB_FIRST_SPECIAL_LAUNCH", "Card_c3po_Tier1", 1f, 3f);
    yield break;
  }
}

public class FirstSpecialWorldSelectScript : IQuestScript {
  public IEnumerator Execute() {
    // Forces the UI state to the special world select context.
    yield return null;
    // yield return null resumes on the next frame. One frame passes before the UI-state event is
    // queued and another after it, so input blocking and the widget lookup run at least a frame
    // after queuing.
    GameManager.EventManager.QueueEvent(
      new ChangeUIStateEvent(new MissionWorldSelectSpecialContext(), true));
    yield return null;
    
    GlassPaneManager gpm = GameManager.GlassPaneManager;
    gpm.BlockInput(this);

    yield return TextFXManager.WaitForBubbleText(
      "OB_FIRST_SPECIAL_WORLD",
      "Card_c3po_Tier1", 1f, 3f);

    // Show the widget
    IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
    GameObject missionButton = questService.GetAvailableWidget("mission_button_special_level02");
    if(missionButton != null) {
      gpm.HoistClickTarget(this, missionButton, true, true, delegate(GameObject go) {
        questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "mission_button_special_level02");
        // Unlike most scripts, this callback also calls GarbageCollect(this) right after the
        // toggle, so the pane owner is released on the tap itself.
        gpm.GarbageCollect(this);
      });
      gpm.HighlightUI(this, missionButton, -80f, Vector3.zero, 1f);
    } else {
      gpm.GarbageCollect(this);
    }
  }
}

public class FirstWorldSelectScript : IQuestScript {
  public IEnumerator Execute() {
    GlassPaneManager gpm = GameManager.GlassPaneManager;
    gpm.BlockInput(this);

    gpm.LandOfNo(this,
      "OB_WORLD_SELECT_LON",
      "Card_c3po_Tier1",
      1f, 3f);

    TextFXManager.BubbleText(
      "OB_WORLD_SELECT_1",
      "Card_c3po_Tier1",
      2f, 3f);

    // A fixed 3.5 second WaitForSeconds separates the two bubbles instead of waiting on the first
    // bubble to complete.
    yield return new WaitForSeconds(3.5f);

    TextFXManager.BubbleText(
      "OB_WORLD_SELECT_2",
      "Card_c3po_Tier1",
      2f, 3f);

    // Set speed to default
    BattleSpeedSettings.SetDefault();

    IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
    GameObject missionButton = questService.GetAvailableWidget("mission_button_devastatorp1");
    if(missionButton != null) {
      gpm.HoistClickTarget(this, missionButton, true, true, delegate(GameObject go) {
        questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "mission_button_devastatorp1");
        // As in FirstSpecialWorldSelectScript, the tap both completes first_world_view and calls
        // GarbageCollect for this owner.
        gpm.GarbageCollect(this);
      });
      gpm.HighlightUI(this, missionButton, -80f, Vector3.zero, 1f);
    } else {
      gpm.GarbageCollect(this);
    }
  }
}

/// <summary>
/// Each helper script shows one bubble and returns. None of them blocks input, hoists a widget or
/// toggles a condition.
/// </summary>
public class HelperChooseScript : IQuestScript {
  public IEnumerator Execute() {
    TextFXManager.BubbleText("OB_HELPER_CHOOSE", "Card_c3po_Tier1", 2f, 3f);
    yield break;
  }
}

public class HelperIntroScript : IQuestScript {
  public IEnumerator Execute() {
    TextFXManager.BubbleText("OB_HELPER_INTRO", "Card_c3po_Tier1", 2f, 3f);
    yield break;
  }
}

/// <summary>
/// The WidgetInteraction on button_launch_team that completes helper_launch is not toggled by this
/// script.
/// </summary>
public class HelperLaunchScript : IQuestScript {
  public IEnumerator Execute() {
    TextFXManager.BubbleText("OB_HELPER_LAUNCH", "Card_c3po_Tier1", 2f, 3f);
    yield break;
  }
}

public class HighlightSpecialEventsScript : IQuestScript {
  public IEnumerator Execute() {
    GlassPaneManager gpm = GameManager.GlassPaneManager;
    gpm.BlockInput(this);

    yield return TextFXManager.WaitForBubbleText(
      "OB_HIGHLIGHT_SPECIAL_MISSION",
      "Card_c3po_Tier1", 1f, 3f);

    // Show the widget
    IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
    // The prompt is awaited before mission_button, the completion key of highlight_special_events,
    // is looked up.
    GameObject specialEventsMenuButton = questService.GetAvailableWidget("mission_button");
    if(specialEventsMenuButton != null) {
      GameManager.GlassPaneManager.HoistClickTarget(this, specialEventsMenuButton, true, true, delegate(GameObject go) {
        questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "mission_button");
      });
      gpm.HighlightUI(this, specialEventsMenuButton, -80f, Vector3.zero, 1f);
    } else {
      gpm.GarbageCollect(this);
    }
  }  
}

/// <summary>
/// Shows no text and goes straight to hoisting the right-hand completion frame button, whose tap
/// completes prompt_continue.
/// </summary>
public class PromptContinueScript : IQuestScript {
  public IEnumerator Execute() {
    GlassPaneManager gpm = GameManager.GlassPaneManager;
    gpm.BlockInput(this);

    IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
    GameObject editButton = questService.GetAvailableWidget("mission_complete_frame_right");
    if(editButton != null)
    {
      gpm.HoistClickTarget(this, editButton, true, true, delegate(GameObject go) {
        questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "mission_complete_frame_right");
      });
      gpm.HighlightUI(this, editButton, -80f, Vector3.zero, 1f);
    } else {
      gpm.GarbageCollect(this);
    }
    yield break;
  }
}

public class PromptEvolutionScript : IQuestScript {
  public IEnumerator Execute() {
    GlassPaneManager gpm = GameManager.GlassPaneManager;
    gpm.BlockInput(this);

    TextFXManager.BubbleText(
      "OB_RETURN_EDIT",
      "Card_c3po_Tier1", 2f, 3f);
    
    IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
    GameObject editButton = questService.GetAvailableWidget("edit_team_button");
    if(editButton != null)
    {
      gpm.HoistClickTarget(this, editButton, true, true, delegate(GameObject go) {
        questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "edit_team_button");
      });
      gpm.HighlightUI(this, editButton, -80f, Vector3.zero, 1f);
    } else {
      gpm.GarbageCollect(this);
    }  
    yield break;
  }  
}

public class PromptTrainingScript : IQuestScript {

  public IEnumerator Execute() {
    GlassPaneManager gpm = GameManager.GlassPaneManager;
    gpm.BlockInput(this);

    gpm.LandOfNo(this,
      "OB_PROMPT_TRAINING_LON",
      "Card_c3po_Tier1",
      1f, 3f);

    // highlight return to training frame
    IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
    // Uses the same widget and toggle key as BackToTrainingScript, because both quests complete on
    // the center button of the completion frame.
    GameObject editButton = questService.GetAvailableWidget("mission_complete_frame_center");
    if(editButton != null)
    {
      gpm.HoistClickTarget(this, editButton, true, true, delegate(GameObject go) {
        questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "mission_complete_frame_center");
      });
      gpm.HighlightUI(this, editButton, -80f, Vector3.zero, 1f);
    } else {
      gpm.GarbageCollect(this);
    }
    yield break;
  }
}

public class SecondOperationLaunchScript : IQuestScript {
  public IEnumerator Execute() {
    GlassPaneManager gpm = GameManager.GlassPaneManager;
    gpm.BlockInput(this);
    
    // move camera to the 2nd set of missions
    MissionSceneManager.Instance.FocusOnEventLaunch(1);

    // Reuses the LandOfNo text key from FirstMissionViewScript.
    gpm.LandOfNo(this,
      "OB_1ST_EVENT_LAUNCH_LON",
      "Card_c3po_Tier1",
      1f, 3f);

    IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
    GameObject button = questService.GetAvailableWidget("ev1011_easy_button");
    if(button != null) {
      gpm.HoistClickTarget(this, button, true, true, delegate(GameObject go) {
        questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "ev1011_easy_button");
      });
      gpm.HighlightUI(this, button, -80f, Vector3.zero, 1f);
    } else {
      gpm.GarbageCollect(this);
    }
    yield break;
  }
}

public class SpeedUpBattleScript : IQuestScript {
  public IEnumerator Execute() {
    // Runs when ev1016 is complete. FirstWorldSelectScript is the script that calls SetDefault.
    BattleSpeedSettings.SetFaster();
    yield break;
  }
}

public class TapBuyCratesScript : IQuestScript {
  public IEnumerator Execute() {
    GlassPaneManager gpm = GameManager.GlassPaneManager;
    gpm.BlockInput(this);

    IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
    // Tapping store_button_buy completes tap_buy_crate, which makes prompt_evolution available.
    GameObject buyNowButton = questService.GetAvailableWidget("store_button_buy");
    if(buyNowButton != null)
    {
      gpm.HoistClickTarget(this, buyNowButton, true, true, delegate(GameObject go) {
        questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "store_button_buy");
      });  
      gpm.HighlightUI(this, buyNowButton, -80f, new Vector3(0f, 0.75f, 0f), 1);// staggered adjust the depth so the quest arrow does not show behind the newly purchased crates
    } else {
      gpm.GarbageCollect(this);
    }
    yield break;
  }
}

public class TrainingHintScript : IQuestScript {
  public IEnumerator Execute() {
    // Because the text is awaited, Execute finishes only after the hint text does.
    yield return TextFXManager.WaitForBubbleText(
      "OB_TRAINING_HINT",
      "Card_c3po_Tier1", 1f, 4f);
  }
}

public class TrainingTapConsumeScript : IQuestScript {
  public IEnumerator Execute() {
    // Check for crates in training frame first
    IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
    // For example, with 0 materials the count is below 1. The consume_button condition is toggled
    // at once, which completes training_tap_consume with no prompt, and the iterator ends before
    // any input is blocked.
    if(CrewSceneManager.Instance.TrainingFrame.CountMaterials() < 1) {
      questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "consume_button");
      yield break;
    }

    // prompt for a crate to consume
    GlassPaneManager gpm = GameManager.GlassPaneManager;
    gpm.BlockInput(this);
    // The first two bubbles are awaited in turn with different speaker cards; the third is shown
    // without waiting.
    yield return TextFXManager.WaitForBubbleText(
      "OB_TRAINING_TAP_CONSUME_1",
      "Card_c3po_Tier1", 2f, 3f);

    // prompt carbonite info
    yield return TextFXManager.WaitForBubbleText(
      "OB_TRAINING_TAP_CONSUME_2",
      "Card_HanSolo_Tier01", 2f, 3f);

    // prompt consume card
    TextFXManager.BubbleText(
      "OB_TRAINING_TAP_CONSUME_3",
      "Card_c3po_Tier1", 2f, 3f);

    // LandOfNo reuses the key of the first consume bubble.
    gpm.LandOfNo(this,
      "OB_TRAINING_TAP_CONSUME_1",
      "Card_c3po_Tier1",
      1f, 3f);

    GameObject consumeButton = questService.GetAvailableWidget("consume_button");
    if(consumeButton != null) {
      GameManager.GlassPaneManager.HoistClickTarget(this, consumeButton, true, true, delegate(GameObject go) {
        questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "consume_button");
      });
      gpm.HighlightUI(this, consumeButton, -80f, Vector3.zero, 1f);
    } else {
      gpm.GarbageCollect(this);
    }
  }
}

public class TrainingTapHanScript : IQuestScript {
  public IEnumerator Execute() {
    GlassPaneManager gpm = GameManager.GlassPaneManager;
    gpm.BlockInput(this);
    // tap han card
    TextFXManager.BubbleText(
      "OB_TRAINING_TAP_HAN",
      "Card_c3po_Tier1", 2f, 3f);

    gpm.LandOfNo(this,
      "OB_TRAINING_TAP_HAN",
      "Card_c3po_Tier1",
      1f, 3f);

    IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
    // Tapping the crew card completes training_tap_han, which makes training_tap_train available.
    GameObject hanCard = questService.GetAvailableWidget("crew_han01");
    if(hanCard != null) {
      gpm.HoistClickTarget(this, hanCard, true, true, delegate(GameObject go) {
        questService.ToggleQuestCondition(QuestConditionType.WidgetInteraction, "crew_han01");
      });
      gpm.HighlightUI(this, hanCard, -80f, Vector3.zero, 1f);
    } else {
      gpm.GarbageCollect(this);
    }
    yield break;
  }
}
