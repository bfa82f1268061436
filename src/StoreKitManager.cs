/*
 * A MonoBehaviour with no fields or methods, so attaching it adds no behaviour.
 */
using UnityEngine;
using LitJson;

public class StoreKitManager : MonoBehaviour 
{
}
