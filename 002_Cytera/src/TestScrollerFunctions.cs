/*
 * On start, sets up the scroller and centers it on index 0; FocusHan2 finds the prototype keyed
 * "Han Solo 2" and centers on it if it exists.
 */
using UnityEngine;
using System;
public class TestScrollerFunctions : InitDependentMonoBehavior {

	public EfficientScroller scroller;

	public TestPortraitDataProvider provider;

	protected override void DoStart()
	{
		scroller.SetupScroller();
		scroller.CenterOn(0);
	}

	public void FocusHan2()
	{
		CardPrototype prototype = provider.prototypes.Find(
			(CardPrototype c) => {
				return String.CompareOrdinal("Han Solo 2", c.cardNameKey) == 0;
			} );

		if (prototype != null)
		{
			scroller.CenterOn(prototype);
		}
	}
}
