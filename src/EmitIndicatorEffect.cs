/*
 * Behaviour whose Start and Update are empty; it adds no logic of its own.
 */
using UnityEngine;

public class EmitIndicatorEffect : MonoBehaviour 
{

    void Start()
    {

    }

    void Update()
    {

    }
}
