/*
 * Takes index 0 each time, so strings come out in the order they were added.
 */
using UnityEngine;

public class OrderedStringListContainer : IStringListContainer
{
	protected override int NextIndex()
	{
		return 0;
	}
}
