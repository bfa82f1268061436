/*
 * An empty MonoBehaviour with no fields, methods or Unity callbacks.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Debug = UnityEngine.Debug;

public class DebugMain : MonoBehaviour
{
}
