/*
 * Instruction that runs a screen wipe of a given duration through the coroutine service, using
 * either a random style or the style passed in.
 */
using Cytera.Core;
using Cytera.ExportedCode;

public class StartTransitionWipe : AbstractInstruction
{
	private readonly float _time;
	private readonly bool _random;
	private readonly TransitionUtil.WipeStyle _style;

	public StartTransitionWipe(float time)
	{
		_time = time;
		_random = true;
	}

	public StartTransitionWipe(float time, TransitionUtil.WipeStyle style)
	{
		_time = time;
		_random = false;
		_style = style;
	}

	public override void Execute()
	{
		// State is set to RUNNING here and is not changed anywhere in this class.
		state = ActivityScriptSequencer.SequenceState.RUNNING;

		ICoroutineService service = ServiceLocator.GetService<ICoroutineService>();
		if (_random)
		{
			service.ProcessWork(TransitionUtil.DoRandomTransition(_time));
		}
		else
		{
			service.ProcessWork(TransitionUtil.DoTransition(_style, _time));
		}
	}
}
