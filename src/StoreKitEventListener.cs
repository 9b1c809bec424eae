/*
 * Store event listener component holding only an assignable OK dialog prefab.
 */
using UnityEngine;
using Prime31;


public class StoreKitEventListener : MonoBehaviour
{

    public GameObject okDialogPrefab;

}
