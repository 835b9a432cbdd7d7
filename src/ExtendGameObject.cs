/*
 * Holds group, type and main component that MyPhysics filters and casts on.
 */
using UnityEngine;

public class ExtendGameObject : MonoBehaviour
{
    public GROUPNAME groupName;

    public bool isVisble;
    public bool isAlive;

    public OBJECTTYPE objectType;

    public MonoBehaviour mainBehaviour;
}
