/*
 * Builds the onboarding tutorial as a set of Quest objects and registers each one with the quest
 * service passed to Add. Each quest gets availability criteria, such as mission progress, visible
 * widgets, earlier quests or a purchase, plus an onAvailable script instance, and most also get a
 * completion criterion. Quests chain through QuestComplete criteria, so a later step can become
 * available only after an earlier quest id has completed. Those ids must match the strings given
 * to the Quest constructors. The widget keys used for WidgetInteraction completion are the same
 * keys the scripts toggle from their click callbacks.
 */
using UnityEngine;
using Cytera.Core;

public class OnboardingQuests {
  /// <summary>
  /// Call once with the service that will evaluate the criteria. It builds and registers every
  /// quest in one pass and keeps no state of its own. A second call would construct new Quest
  /// objects with the same ids, and what happens to those duplicates is decided by RegisterQuests.
  /// </summary>
  public static void Add(IQuestService questService) {
    Quest onboardingViewWorlds = new Quest("first_world_view");
    // One widget key gates both availability and completion. The quest becomes available once the
    // mission button exists and completes when FirstWorldSelectScript's click callback toggles
    // WidgetInteraction for that same key.
    onboardingViewWorlds.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "mission_button_devastatorp1");
    onboardingViewWorlds.onAvailable = new FirstWorldSelectScript();
    onboardingViewWorlds.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "mission_button_devastatorp1");
    questService.RegisterQuests(onboardingViewWorlds);

    // This quest has no mission-progress criteria, so only the presence of the easy launch button
    // gates it.
    Quest onboardingViewFirstMission = new Quest("first_mission_view");
    onboardingViewFirstMission.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "ev1010_easy_button");
    onboardingViewFirstMission.onAvailable = new FirstMissionViewScript();
    onboardingViewFirstMission.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "ev1010_easy_button");
    questService.RegisterQuests(onboardingViewFirstMission);

    Quest promptContinue = new Quest("prompt_continue");
    // MissionComplete on ev1010 together with MissionNotComplete on ev1011 forms a window: the
    // quest is available after ev1010 is done and before ev1011 is. Both criteria pass the same
    // trailing argument 1.
    promptContinue.AddAvailableCriteria(QuestConditionType.MissionComplete, "ev1010", 1);
    promptContinue.AddAvailableCriteria(QuestConditionType.MissionNotComplete, "ev1011", 1);
    // All four availability criteria belong to one quest. The final frame and its right-hand
    // button must both be present, in addition to the mission window.
    promptContinue.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "MissionFinalFrame");
    promptContinue.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "mission_complete_frame_right");
    promptContinue.onAvailable = new PromptContinueScript();
    promptContinue.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "mission_complete_frame_right");
    questService.RegisterQuests(promptContinue);

    Quest onboardingSecondOpLaunch = new Quest("second_operation_launch");
    // This quest uses the same mission window as prompt_continue. The two differ only in the
    // widget they wait for, so which one can surface depends on whether the results frame or the
    // ev1011 launch button is available.
    onboardingSecondOpLaunch.AddAvailableCriteria(QuestConditionType.MissionComplete, "ev1010", 1);
    onboardingSecondOpLaunch.AddAvailableCriteria(QuestConditionType.MissionNotComplete, "ev1011", 1);
    onboardingSecondOpLaunch.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "ev1011_easy_button");
    onboardingSecondOpLaunch.onAvailable = new SecondOperationLaunchScript();
    onboardingSecondOpLaunch.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "ev1011_easy_button");
    questService.RegisterQuests(onboardingSecondOpLaunch);

    Quest onboardingTrainingMission = new Quest("prompt_training");
    // The window here runs after ev1016 and before ev1017. Completion is a tap on the center
    // button of the completion frame, and back_to_training completes on that same key under a
    // different mission gate.
    onboardingTrainingMission.AddAvailableCriteria(QuestConditionType.MissionComplete, "ev1016", 1);
    onboardingTrainingMission.AddAvailableCriteria(QuestConditionType.MissionNotComplete, "ev1017", 1);
    onboardingTrainingMission.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "mission_complete_frame_center");
    onboardingTrainingMission.onAvailable = new PromptTrainingScript();
    onboardingTrainingMission.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "mission_complete_frame_center");
    questService.RegisterQuests(onboardingTrainingMission);

    //
    // Training Script
    //
    Quest onboardingTrainingTapHan = new Quest("training_tap_han");
    // Each training step names the previous quest id, forming the chain prompt_training →
    // training_tap_han → training_tap_train → training_tap_part → training_tap_consume. If an id
    // changes in a constructor, the next step's QuestComplete criterion must change with it.
    onboardingTrainingTapHan.AddAvailableCriteria(QuestConditionType.QuestComplete, "prompt_training");
    onboardingTrainingTapHan.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "crew_han01");
    onboardingTrainingTapHan.onAvailable = new TrainingTapHanScript();
    onboardingTrainingTapHan.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "crew_han01");
    questService.RegisterQuests(onboardingTrainingTapHan);

    Quest onboardingTrainingTapTrain = new Quest("training_tap_train");
    onboardingTrainingTapTrain.AddAvailableCriteria(QuestConditionType.QuestComplete, "training_tap_han");
    onboardingTrainingTapTrain.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "button_train");
    onboardingTrainingTapTrain.onAvailable = new TrainingTapTrainScript();
    onboardingTrainingTapTrain.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "button_train");
    questService.RegisterQuests(onboardingTrainingTapTrain);

    Quest onboardingTrainingTapPart = new Quest("training_tap_part");
    onboardingTrainingTapPart.AddAvailableCriteria(QuestConditionType.QuestComplete, "training_tap_train");
    onboardingTrainingTapPart.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "train_card_holder");
    onboardingTrainingTapPart.onAvailable = new TrainingTapPartScript();
    // Availability watches the card holder widget, but completion waits for an interaction on a
    // different key, _part_0. Tapping the holder itself therefore does not satisfy this step.
    onboardingTrainingTapPart.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "_part_0");
    questService.RegisterQuests(onboardingTrainingTapPart);

    Quest onboardingTrainingTapConsume = new Quest("training_tap_consume");
    onboardingTrainingTapConsume.AddAvailableCriteria(QuestConditionType.QuestComplete, "training_tap_part");
    // TrainingTapConsumeScript toggles this completion condition directly when the training frame
    // holds no materials, so this step can complete without any tap.
    onboardingTrainingTapConsume.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "consume_button");
    onboardingTrainingTapConsume.onAvailable = new TrainingTapConsumeScript();
    onboardingTrainingTapConsume.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "consume_button");
    questService.RegisterQuests(onboardingTrainingTapConsume);

    //
    // Leftover Behaviors
    //
    Quest speedUpBattle = new Quest("speed_up_battle");
    // This quest has only a mission gate and no completion criterion. Its script changes the
    // battle speed once ev1016 is complete.
    speedUpBattle.AddAvailableCriteria(QuestConditionType.MissionComplete, "ev1016", 1);
    speedUpBattle.onAvailable = new SpeedUpBattleScript();
    questService.RegisterQuests(speedUpBattle);

    Quest backToTraining = new Quest("back_to_training");
    // This quest requires ev1017 to be complete together with the lost-mission frame and its
    // center button. Unlike prompt_training, it has no MissionNotComplete upper bound.
    backToTraining.AddAvailableCriteria(QuestConditionType.MissionComplete, "ev1017", 1);
    backToTraining.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "MissionLostFrame");
    backToTraining.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "mission_complete_frame_center");
    backToTraining.onAvailable = new BackToTrainingScript();
    backToTraining.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "mission_complete_frame_center");
    questService.RegisterQuests(backToTraining);

    Quest trainingHint = new Quest("training_hint");
    // This starts a second chain: back_to_training → training_hint → highlight_special_events →
    // first_special_world_view → first_special_mission_view. training_hint and
    // first_special_mission_view add no completion criteria.
    trainingHint.AddAvailableCriteria(QuestConditionType.QuestComplete, "back_to_training");
    trainingHint.onAvailable = new TrainingHintScript();
    questService.RegisterQuests(trainingHint);

    Quest onboardingHightlightSpecialMissions = new Quest("highlight_special_events");
    onboardingHightlightSpecialMissions.AddAvailableCriteria(QuestConditionType.QuestComplete, "training_hint");
    onboardingHightlightSpecialMissions.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "mission_button");
    onboardingHightlightSpecialMissions.onAvailable = new HighlightSpecialEventsScript();
    onboardingHightlightSpecialMissions.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "mission_button");
    questService.RegisterQuests(onboardingHightlightSpecialMissions);
    
    Quest onboardingViewSpecialMission2 = new Quest("first_special_world_view");
    onboardingViewSpecialMission2.AddAvailableCriteria(QuestConditionType.QuestComplete, "highlight_special_events");
    onboardingViewSpecialMission2.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "mission_button_special_level02");
    onboardingViewSpecialMission2.onAvailable = new FirstSpecialWorldSelectScript();
    onboardingViewSpecialMission2.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "mission_button_special_level02");
    questService.RegisterQuests(onboardingViewSpecialMission2);
  
    Quest onboardingViewFirstMission2 = new Quest("first_special_mission_view");
    onboardingViewFirstMission2.AddAvailableCriteria(QuestConditionType.QuestComplete, "first_special_world_view");
    onboardingViewFirstMission2.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "SP1_TRA_WEP_easy_button");
    onboardingViewFirstMission2.onAvailable = new FirstSpecialEventLaunchScript();
    questService.RegisterQuests(onboardingViewFirstMission2);
    
    Quest divertToCratesView = new Quest("divert_to_crate_view");
    // This quest is available between ev1017 and ev1018, on the final frame's left button, and
    // only while the purchase keyed firstPack has not been made. Completing it starts the chain
    // buy_crate → tap_buy_crate → prompt_evolution.
    divertToCratesView.AddAvailableCriteria(QuestConditionType.MissionComplete, "ev1017", 1);
    divertToCratesView.AddAvailableCriteria(QuestConditionType.MissionNotComplete, "ev1018", 1);
    divertToCratesView.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "MissionFinalFrame");
    divertToCratesView.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "mission_complete_frame_left");
    divertToCratesView.AddAvailableCriteria(QuestConditionType.PlayerHasNotPurchased, "firstPack");
    divertToCratesView.onAvailable = new DivertToCratesScript();
    divertToCratesView.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "mission_complete_frame_left");
    questService.RegisterQuests(divertToCratesView);
    
    Quest buyCrates = new Quest("buy_crate");
    buyCrates.AddAvailableCriteria(QuestConditionType.QuestComplete, "divert_to_crate_view");
    buyCrates.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "store_firstPack");
    buyCrates.onAvailable = new BuyCratesScript();
    buyCrates.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "store_firstPack");
    questService.RegisterQuests(buyCrates);
    
    Quest tapBuyCrates = new Quest("tap_buy_crate");
    tapBuyCrates.AddAvailableCriteria(QuestConditionType.QuestComplete, "buy_crate");
    tapBuyCrates.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "store_button_buy");
    tapBuyCrates.onAvailable = new TapBuyCratesScript();
    tapBuyCrates.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "store_button_buy");
    questService.RegisterQuests(tapBuyCrates);
    
    Quest promptEvolution = new Quest("prompt_evolution");
    promptEvolution.AddAvailableCriteria(QuestConditionType.QuestComplete, "tap_buy_crate");
    promptEvolution.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "edit_team_button");
    promptEvolution.onAvailable = new PromptEvolutionScript();
    promptEvolution.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "edit_team_button");
    questService.RegisterQuests(promptEvolution);
    
    Quest helperIntro = new Quest("helper_intro");
    // This quest is gated on ev1015 alone, not on a window up to the next ev mission. The KY_1010
    // not-complete criterion appears on all three helper quests, so none of them can become
    // available once that mission is complete.
    helperIntro.AddAvailableCriteria(QuestConditionType.MissionComplete, "ev1015", 1);
    helperIntro.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "KY_1010_easy_button");
    helperIntro.AddAvailableCriteria(QuestConditionType.MissionNotComplete, "KY_1010", 1);
    helperIntro.onAvailable = new HelperIntroScript();
    helperIntro.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "KY_1010_easy_button");
    questService.RegisterQuests(helperIntro);
    
    Quest helperChoose = new Quest("helper_choose");
    helperChoose.AddAvailableCriteria(QuestConditionType.QuestComplete, "helper_intro");
    helperChoose.AddAvailableCriteria(QuestConditionType.WidgetAvailable, "HelperChooserFrame");
    helperChoose.AddAvailableCriteria(QuestConditionType.MissionNotComplete, "KY_1010", 1);
    helperChoose.onAvailable = new HelperChooseScript();
    // Completion here needs the launch button only to become available, not to be tapped. That
    // completion is what makes helper_launch available.
    helperChoose.AddCompleteCriteria(QuestConditionType.WidgetAvailable, "button_launch_team");
    questService.RegisterQuests(helperChoose);
    
    Quest helpLaunch = new Quest("helper_launch");
    helpLaunch.AddAvailableCriteria(QuestConditionType.QuestComplete, "helper_choose");
    helpLaunch.AddAvailableCriteria(QuestConditionType.MissionNotComplete, "KY_1010", 1);
    helpLaunch.onAvailable = new HelperLaunchScript();
    // Shares its completion widget with helper_choose, but completes only once that button is
    // tapped.
    helpLaunch.AddCompleteCriteria(QuestConditionType.WidgetInteraction, "button_launch_team");
    questService.RegisterQuests(helpLaunch);
  }
}
