/*
 * An empty component; all it can do is mark the objects it is added to.
 */
using UnityEngine;

public class PooledGameObject : MonoBehaviour
{
}
