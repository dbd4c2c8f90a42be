/*
 * Declares an empty MonoBehaviour that can be attached to a GameObject but adds no behaviour of
 * its own.
 */
using UnityEngine;


public class StoreKitEventListener : MonoBehaviour
{

}
