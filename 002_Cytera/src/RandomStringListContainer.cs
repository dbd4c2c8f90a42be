/*
 * Draws a random index over the remaining strings, so the order varies from cycle to cycle.
 */
using System;
using UnityEngine;

public class RandomStringListContainer : IStringListContainer
{
	protected override int NextIndex()
	{
		return GameConstants.RANDOM.Next(_strings.Count);
	}
}
