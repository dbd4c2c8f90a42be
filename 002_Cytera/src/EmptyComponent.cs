/*
 * A MonoBehaviour with no fields or methods; it adds no behaviour of its own.
 */
using UnityEngine;

public class EmptyComponent : MonoBehaviour 
{

}
