/*
 * Holds a single public integer Status and has no behaviour.
 */
using UnityEngine;

public class TriggerGuideStatus
{
    public int Status;
}
