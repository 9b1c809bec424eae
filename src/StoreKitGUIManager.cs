/*
 * Component deriving from MonoBehaviourGUI that adds no members of its own.
 */
using UnityEngine;
using Prime31;


public class StoreKitGUIManager : MonoBehaviourGUI
{
}
