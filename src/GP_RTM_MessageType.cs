/*
 * Real-time message delivery modes are reliable at 0 and unreliable at 1.
 */
using UnityEngine;

public enum GP_RTM_MessageType
{
    Reliable = 0,
    Unreliable = 1
}
