/*
 * A generic MonoBehaviour base, parameterised by its own subclass, that declares no members.
 */
using UnityEngine;

public class TrackedObject<T> : MonoBehaviour where T : TrackedObject<T>
{
}
