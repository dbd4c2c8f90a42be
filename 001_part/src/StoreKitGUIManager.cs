/*
 * Declares a subclass of MonoBehaviourGUI, from the Prime31 namespace, that adds no members of its
 * own.
 */
using UnityEngine;
using Prime31;


public class StoreKitGUIManager : MonoBehaviourGUI
{

}
