using UnityEngine;

#if !FINAL
public class RunPVPGenerator : InitDependentMonoBehavior
{
	public int TestLevel = 5;
	public int TestELO = 1200;

	protected override void DoStart()
	{
		PVPOpponentGenerator.GenerateFakeSquad(TestLevel);
	}
}

#endif
