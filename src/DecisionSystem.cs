/*
 * Keeps the FSMSystem handed to its constructor and does nothing else.
 */
using UnityEngine;

public class DecisionSystem:MonoBehaviour
{
    private FSMSystem fsmSys;
    public DecisionSystem(FSMSystem _fsmSys)
    {
        fsmSys = _fsmSys;
    }

}
