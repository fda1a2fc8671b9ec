/*
 * Carries a pause status flag and a float continue time.
 */
using UnityEngine;



public struct PauseStateChange
{
    public bool status;
    public float continueTime;
}
