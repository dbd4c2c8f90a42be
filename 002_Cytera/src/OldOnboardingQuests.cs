/*
 * Builds the onboarding quest chain in code and registers each quest with the given quest service.
 * Every quest gets one or more availability conditions, an onAvailable script to run and one
 * completion condition. Several later quests are gated on earlier ones through QuestComplete or
 * MissionComplete conditions. The widget ids used as completion conditions match the ids that the
 * launch, select and victory scripts pass to ToggleQuestCondition when their hoisted target is
 * clicked, so the two must be renamed together.
 */
using Cytera.Core;
using UnityEngine;

public class OldOnboardingQuests {

	public OldOnboardingQuests () {
	}

	/// <summary>
	/// Creates new Quest and script instances on every call, so calling it twice passes a second
	/// set of quests with the same ids to RegisterQuests; it keeps no state of its own.
	/// </summary>
	public static void AddHardcodedQuests(IQuestService questService)
	{
		//FIRST WORLD SCREEN

		//SELECT BUCKET 'First Mission' BUTTON
		Quest first_world_view = new Quest("first_world_view");
		// The quest opens on the WorldSelect widget but completes on a tap of a different widget,
		// mission_button_devastator.
		first_world_view.AddAvailableCriteria(QuestConditionType.WidgetAvailable,"WorldSelect");
		first_world_view.onAvailable = new FirstWorldSelectScript();
		first_world_view.AddCompleteCriteria (QuestConditionType.WidgetInteraction, "mission_button_devastator");
		questService.RegisterQuests(first_world_view);
		
		// FIRST MISSION SELECT
		//SELECT EVENT
		Quest first_mission_select = new Quest("first_mission_select");
		first_mission_select.AddAvailableCriteria(QuestConditionType.WidgetAvailable,"event_button_ev1010");
		first_mission_select.onAvailable = new FirstEventSelectScript();
		// Completes on the same id that FirstEventSelectScript toggles from its click callback, so
		// a tap on the hoisted event button finishes this quest.
		first_mission_select.AddCompleteCriteria (QuestConditionType.WidgetInteraction, "event_button_ev1010");
		questService.RegisterQuests(first_mission_select);

		//FIRST MISSION ENCOUNTER VIEW
		//LAUNCH MISSION EVENT
		Quest first_mission_view = new Quest("first_mission_view");
		// One widget id is used both to start and to end the quest: the widget must appear to
		// start it and must be tapped to end it. FirstEventLaunchScript toggles this same id when
		// the hoisted button is clicked.
		first_mission_view.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"ev1010_easy_button");
		first_mission_view.onAvailable = new FirstEventLaunchScript();
		first_mission_view.AddCompleteCriteria (QuestConditionType.WidgetInteraction, "ev1010_easy_button");
		questService.RegisterQuests(first_mission_view);

		//FIRST ENCOUNTER QUEST
		Quest first_encounter = new Quest("first_encounter");
		// This quest is driven by a battle rather than a widget: the script starts when the
		// flagged battle first_battle is available, and the quest closes when that same flag
		// reports complete.
		first_encounter.AddAvailableCriteria (QuestConditionType.FlaggedBattleAvailable,"first_battle");
		first_encounter.onAvailable = new FirstEncounterScript();
		first_encounter.AddCompleteCriteria (QuestConditionType.FlaggedBattleComplete, "first_battle");
		questService.RegisterQuests(first_encounter);

		//FIRST VICTORY QUEST
		Quest first_mission_won = new Quest("first_mission_won");
		// Opens on MissionFinalFrame and closes on the right-hand completion frame button that
		// FirstMissionWonScript hoists and toggles.
		first_mission_won.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"MissionFinalFrame");
		first_mission_won.onAvailable = new FirstMissionWonScript();
		first_mission_won.AddCompleteCriteria (QuestConditionType.WidgetInteraction, "mission_complete_frame_right");
		questService.RegisterQuests(first_mission_won);

		//SECOND MISSION ENCOUNTER VIEW
		//LAUNCH MISSION EVENT
		Quest second_mission_view = new Quest("second_mission_view");
		second_mission_view.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"ev1016_easy_button");
		// This second availability criterion takes an object array holding a mission id and a
		// number instead of a single string, which ties this launch prompt to the ev1010 mission.
		second_mission_view.AddAvailableCriteria (QuestConditionType.MissionComplete, new object[] {"ev1010",1});	
		second_mission_view.onAvailable = new SecondEventLaunchScript();
		second_mission_view.AddCompleteCriteria (QuestConditionType.WidgetInteraction, "ev1016_easy_button");
		questService.RegisterQuests(second_mission_view);

		//POWER INTRODUCTION
		Quest introduce_powers = new Quest("introduce_powers");
		introduce_powers.AddAvailableCriteria (QuestConditionType.FlaggedBattleAvailable,"ev1016_intro_power");
		introduce_powers.onAvailable = new IntroducePowersScript();
		// Unlike the other flagged-battle quests, completion is tied to the ev1016 mission rather
		// than to the flag. That same condition is one of the criteria that make
		// third_mission_view available.
		introduce_powers.AddCompleteCriteria (QuestConditionType.MissionComplete, new object[] {"ev1016",1});
		questService.RegisterQuests(introduce_powers);

		//THIRD MISSION ENCOUNTER VIEW
		//LAUNCH MISSION EVENT
		Quest third_mission_view = new Quest("third_mission_view");
		third_mission_view.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"ev1011_easy_button");
		third_mission_view.AddAvailableCriteria (QuestConditionType.MissionComplete, new object[] {"ev1016",1});	
		third_mission_view.onAvailable = new ThirdEventLaunchScript();
		third_mission_view.AddCompleteCriteria (QuestConditionType.WidgetInteraction, "ev1011_easy_button");
		questService.RegisterQuests(third_mission_view);
		
		//THIRD CHEWIE INTRODUCTION
		Quest introduce_chewie = new Quest("introduce_chewie");
		introduce_chewie.AddAvailableCriteria (QuestConditionType.FlaggedBattleAvailable,"ev1011_intro_chewie");
		introduce_chewie.onAvailable = new IntroduceChewieScript();
		introduce_chewie.AddCompleteCriteria (QuestConditionType.FlaggedBattleComplete, "ev1011_intro_chewie");
		questService.RegisterQuests(introduce_chewie);

		//PACK OPEN SCREEN
		Quest introduce_crates = new Quest("introduce_crates");
		introduce_crates.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"MissionRewardsFrame");
		// String concatenation gives the id __reward0, so the quest also watches the first reward
		// widget alongside MissionRewardsFrame.
		introduce_crates.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"__reward"+0);
		introduce_crates.onAvailable = new IntroduceCratesScript();
		introduce_crates.AddCompleteCriteria (QuestConditionType.WidgetInteraction, "MissionRewardsFrame");
		questService.RegisterQuests(introduce_crates);

		//SUGGEST TRAINING
		Quest suggest_training = new Quest("suggest_training");
		// Gated on third_mission_view having completed. It completes when the centre frame widget
		// is removed, not when it is tapped.
		suggest_training.AddAvailableCriteria (QuestConditionType.QuestComplete,"third_mission_view");		
		suggest_training.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"mission_complete_frame_center");		
		suggest_training.onAvailable = new SuggestTrainingScript();
		suggest_training.AddCompleteCriteria (QuestConditionType.WidgetRemoved, "mission_complete_frame_center");
		questService.RegisterQuests(suggest_training);

		//RECOMMEND TRAINING WIN
		Quest recommend_training = new Quest("recommend_training");
		// This quest and prompt_training both watch mission_complete_frame_center. They differ in
		// the mission they require (ev1017 versus ev1016) and in the frame they require
		// (MissionFinalFrame versus MissionLostFrame).
		recommend_training.AddAvailableCriteria (QuestConditionType.MissionComplete, new object[] {"ev1017",1});
		recommend_training.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"MissionFinalFrame");
		recommend_training.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"mission_complete_frame_center");
		recommend_training.onAvailable = new RecommendTrainingScript();
		recommend_training.AddCompleteCriteria (QuestConditionType.WidgetRemoved, "mission_complete_frame_center");
		questService.RegisterQuests(recommend_training);

		//PROMPT TRAINING LOST
		Quest prompt_training = new Quest("prompt_training");
		prompt_training.AddAvailableCriteria (QuestConditionType.MissionComplete, new object[] {"ev1016",1});
		prompt_training.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"MissionLostFrame");		
		prompt_training.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"mission_complete_frame_center");
		prompt_training.onAvailable = new PromptTrainingScript();
		// Completes on a tap of the centre frame, whereas suggest_training and recommend_training
		// complete when that frame is removed.
		prompt_training.AddCompleteCriteria (QuestConditionType.WidgetInteraction, "mission_complete_frame_center");
		questService.RegisterQuests(prompt_training);
		
		//TUTORIAL TAP HAN
		Quest training_tap_han = new Quest("training_tap_han");
		// A single LogicalOr criterion groups the QuestComplete conditions of the three
		// training-prompt quests; the crew_han00 widget criterion is added separately.
		training_tap_han.AddAvailableCriteria(QuestConditionType.LogicalOr, 
		                                      new QuestCondition (QuestConditionType.QuestComplete, "prompt_training"), 
		                                      new QuestCondition (QuestConditionType.QuestComplete, "suggest_training"), 
		                                      new QuestCondition (QuestConditionType.QuestComplete, "recommend_training")
		                                      );
		training_tap_han.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"crew_han00");
		training_tap_han.onAvailable = new TrainingTapHanScript();
		training_tap_han.AddCompleteCriteria (QuestConditionType.WidgetInteraction, "crew_han00");
		questService.RegisterQuests(training_tap_han);
		
		//TUTORIAL TAP TRAIN
		Quest training_tap_train = new Quest("training_tap_train");
		// From here on, each training step is gated on the quest id of the step before it: han,
		// then train, then part, then consume.
		training_tap_train.AddAvailableCriteria (QuestConditionType.QuestComplete, "training_tap_han");
		training_tap_train.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"button_train");
		training_tap_train.onAvailable = new TrainingTapTrainScript();
		training_tap_train.AddCompleteCriteria (QuestConditionType.WidgetInteraction, "button_train");
		questService.RegisterQuests(training_tap_train);
		
		//TUTORIAL TAP PART
		Quest training_tap_part = new Quest("training_tap_part");
		training_tap_part.AddAvailableCriteria (QuestConditionType.QuestComplete, "training_tap_train");
		training_tap_part.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"train_card_holder");	
		training_tap_part.onAvailable = new TrainingTapPartScript();
		// Becomes available on train_card_holder but completes on a tap of the _part_3 widget id.
		training_tap_part.AddCompleteCriteria (QuestConditionType.WidgetInteraction, "_part_3");
		questService.RegisterQuests(training_tap_part);

		//TUTORIAL TAP CONSUME
		Quest training_tap_consume = new Quest("training_tap_consume");
		training_tap_consume.AddAvailableCriteria (QuestConditionType.QuestComplete, "training_tap_part");
		training_tap_consume.AddAvailableCriteria (QuestConditionType.WidgetAvailable,"consume_button");	
		training_tap_consume.onAvailable = new TrainingTapConsumeScript();
		training_tap_consume.AddCompleteCriteria (QuestConditionType.WidgetInteraction, "consume_button");
		questService.RegisterQuests(training_tap_consume);

		//FULL PARTY BATTLES
		Quest full_party_battle1 = new Quest("full_party_battle1");
		// Each of the three full party battles follows the first_encounter pattern, using one flag
		// id for both availability and completion and its own script instance.
		full_party_battle1.AddAvailableCriteria (QuestConditionType.FlaggedBattleAvailable,"full_party_battle1");
		full_party_battle1.onAvailable = new FirstFullPartyBattle();
		full_party_battle1.AddCompleteCriteria (QuestConditionType.FlaggedBattleComplete, "full_party_battle1");
		questService.RegisterQuests(full_party_battle1);

		Quest full_party_battle2 = new Quest("full_party_battle2");
		full_party_battle2.AddAvailableCriteria (QuestConditionType.FlaggedBattleAvailable,"full_party_battle2");
		full_party_battle2.onAvailable = new SecondFullPartyBattle();
		full_party_battle2.AddCompleteCriteria (QuestConditionType.FlaggedBattleComplete, "full_party_battle2");
		questService.RegisterQuests(full_party_battle2);

		Quest full_party_battle3 = new Quest("full_party_battle3");
		full_party_battle3.AddAvailableCriteria (QuestConditionType.FlaggedBattleAvailable,"full_party_battle3");
		full_party_battle3.onAvailable = new ThirdFullPartyBattle();
		full_party_battle3.AddCompleteCriteria (QuestConditionType.FlaggedBattleComplete, "full_party_battle3");
		questService.RegisterQuests(full_party_battle3);

		//FIRST T21 FIGHT
		Quest first_t21_battle = new Quest("first_t21_battle");
		// Uses the same flagged-battle pattern; a single string serves as the quest name, the
		// availability flag and the completion flag.
		first_t21_battle.AddAvailableCriteria (QuestConditionType.FlaggedBattleAvailable,"first_t21_battle");
		first_t21_battle.onAvailable = new FirstT21FightScript();
		first_t21_battle.AddCompleteCriteria (QuestConditionType.FlaggedBattleComplete, "first_t21_battle");
		questService.RegisterQuests(first_t21_battle);
	}
}
