/*
 * Always takes the front item, so NextItem yields items in insertion order.
 */
using UnityEngine;

public class OrderedObjectListContainer<T> : IObjectListContainer<T>
{
	protected override int NextIndex()
	{
		return 0;
	}
}
