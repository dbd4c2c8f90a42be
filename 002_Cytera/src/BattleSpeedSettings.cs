/*
 * Maps a battle-speed slider position to one of three presets of battle timing values and writes
 * them to PlayerPrefs. Each preset records the slider value under PLAYER_SETTINGS_BATTLE_SPEED,
 * sets the same ten delay keys, and calls PlayerPrefs.Save so the values are written to storage at
 * once.
 */
using UnityEngine;

class BattleSpeedSettings
{
	public static void SetBattleSpeedFromSliderValue(float sliderValue)
	{
		// These are exact float comparisons, so only 0, 0.5 and 1 pick their own preset. Any other
		// value, such as 0.3 or 0.75, falls through to SetFaster.
		if(0 == sliderValue)
		{
			SetDefault();
		}
		else if(0.5f == sliderValue)
		{
			SetFaster();
		}
		else if(1 == sliderValue)
		{
			SetFastest();
		}
		else
		{
			SetFaster();
		}
	}
	
	public static void SetDefault()
	{
		PlayerPrefs.SetFloat("PLAYER_SETTINGS_BATTLE_SPEED", 0);
		
		PlayerPrefs.SetFloat("BATTLE_TIMING_START_TURN", 0);
		PlayerPrefs.SetFloat("BATTLE_TIMING_START_TURN_AI", 0.5f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_CHARGE_DELAY", 0.25f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_CHARGE_DELAY_AI", 0.25f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_READY_DELAY", 0.75f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_READY_DELAY_AI", 0.5f);
		PlayerPrefs.SetFloat("TIMING_EFFECTS_CHECK_DELAY", 0.25f);
		PlayerPrefs.SetFloat("TIMING_EFFECTS_CHECK_DELAY_AI", 0.25f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_AI_CHOICE_DELAY", 0.5f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_MINIMUM_END_TURN", 0.5f);
		PlayerPrefs.Save();
	}
	
	public static void SetFaster()
	{
		// SetFaster differs from SetDefault only by shorter AI start-turn, ready (player and AI)
		// and AI-choice delays. The charge, effect-check and minimum end-turn values are the same
		// in both.
		PlayerPrefs.SetFloat("PLAYER_SETTINGS_BATTLE_SPEED", 0.5f);
		
		PlayerPrefs.SetFloat("BATTLE_TIMING_START_TURN", 0);
		PlayerPrefs.SetFloat("BATTLE_TIMING_START_TURN_AI", 0.25f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_CHARGE_DELAY", 0.25f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_CHARGE_DELAY_AI", 0.25f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_READY_DELAY", 0.25f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_READY_DELAY_AI", 0.25f);
		PlayerPrefs.SetFloat("TIMING_EFFECTS_CHECK_DELAY", 0.25f);
		PlayerPrefs.SetFloat("TIMING_EFFECTS_CHECK_DELAY_AI", 0.25f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_AI_CHOICE_DELAY", 0.25f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_MINIMUM_END_TURN", 0.5f);
		PlayerPrefs.Save();
	}
	
	public static void SetFastest()
	{
		PlayerPrefs.SetFloat("PLAYER_SETTINGS_BATTLE_SPEED", 1);
		
		// Fastest sets every delay to zero except the player start-turn and the minimum end-turn,
		// which both become 0.15. The player start-turn is therefore longer here than in the other
		// two presets.
		PlayerPrefs.SetFloat("BATTLE_TIMING_START_TURN", 0.15f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_START_TURN_AI", 0.0f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_CHARGE_DELAY", 0.0f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_CHARGE_DELAY_AI", 0.0f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_READY_DELAY", 0.0f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_READY_DELAY_AI", 0.0f);
		PlayerPrefs.SetFloat("TIMING_EFFECTS_CHECK_DELAY", 0.0f);
		PlayerPrefs.SetFloat("TIMING_EFFECTS_CHECK_DELAY_AI", 0.0f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_AI_CHOICE_DELAY", 0.0f);
		PlayerPrefs.SetFloat("BATTLE_TIMING_MINIMUM_END_TURN", 0.15f);
		PlayerPrefs.Save();
	}
}
