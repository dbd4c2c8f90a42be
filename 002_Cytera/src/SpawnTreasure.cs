/*
 * Scripted instruction that drops a treasure at the next spawn point for its tag and waits for it
 * to be collected. Execute completes at once when the spawn point has no reward; otherwise it
 * plays the appear sound, announces the drop and spawns the reward prefab. Update collects it on a
 * touch, a click, or after DefaultDelay seconds. AnimationDone then removes the object and
 * announces the collection.
 */
using Cytera.Core;
using Cytera.ExportedCode;
using UnityEngine;

public class SpawnTreasure : AbstractInstruction
{
	public const float DefaultDelay = 5f;
	public const float TreasureCollectionDelay = 1f;

	public readonly string TreasureTag;

	private readonly AbstractActivityScript script;
	private readonly AudioClip appearSFX;
	private readonly AudioClip pickupSFX;

	private string rewardName;
	private float start;
	private LevelDataTreasureSpawnPoint spawnPoint;
	private LoopDropTreasureComponent treasureComponent;

	public SpawnTreasure(string treasureTag, AbstractActivityScript script, string appearSFX, string pickupSFX)
	{
		this.script = script;
		TreasureTag = treasureTag;

		if (appearSFX != null)
		{
			// Sound clips are loaded once, when the instruction is built; a null name leaves that
			// sound off.
			this.appearSFX = Resources.Load(appearSFX) as AudioClip;
		}
		if (pickupSFX != null)
		{
			this.pickupSFX = Resources.Load(pickupSFX) as AudioClip;
		}
	}

	public override void Execute()
	{
		spawnPoint = script.LevelDataContainer.GetNextTreasure(TreasureTag);

		rewardName = spawnPoint.RewardName;

		if (string.IsNullOrEmpty(rewardName))
		{
			state = ActivityScriptSequencer.SequenceState.COMPLETED;
		}
		else
		{
			state = ActivityScriptSequencer.SequenceState.RUNNING;
			start = Time.time;

			if (appearSFX != null)
			{
				PlaySFX.PlayAudioSFX(appearSFX.name, appearSFX, false, 1f);
			}

			BattleHelper.BattleEventManager.QueueEvent(new LootDroppedTreasureEvent(TreasureTag, rewardName));

			treasureComponent = ((GameObject) Object.Instantiate(Resources.Load(spawnPoint.GetRewardPrefab())))
				.GetComponent<LoopDropTreasureComponent>();
		}
	}

	public override void Update()
	{
		bool wasTouched = Input.touches.Length > 0 || Input.GetMouseButtonDown(0);

		// Example: if Execute ran at time 10 and nothing was touched, collection happens on the
		// first frame at or after time 15.
		if (wasTouched || Time.time - start >= DefaultDelay)
		{
			// State becomes COMPLETED before the collect animation ends.
			// LootCollectedTreasureEvent is queued later, from AnimationDone, after the
			// TreasureCollectionDelay tap.
			state = ActivityScriptSequencer.SequenceState.COMPLETED;
			treasureComponent.Tap(TreasureCollectionDelay, AnimationDone);

			if (pickupSFX != null)
			{
				PlaySFX.PlayAudioSFX(pickupSFX.name, pickupSFX, false, 1f);
			}
		}
	}

	private void AnimationDone()
	{
		Object.Destroy(treasureComponent.gameObject);
		BattleHelper.BattleEventManager.QueueEvent(new LootCollectedTreasureEvent(TreasureTag, rewardName));
	}

}
