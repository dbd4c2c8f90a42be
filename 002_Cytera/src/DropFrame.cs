/*
 * A DropTarget subclass with no members of its own, so only its type tells it apart.
 */
using UnityEngine;

public class DropFrame : DropTarget 
{
}
