/*
 * Real-time package delivery types are reliable at 0 and unreliable at 1, the same values as
 * GP_RTM_MessageType.
 */
using UnityEngine;

public enum GP_RTM_PackageType
{
    RELIABLE = 0,
    UNRELIABLE = 1,
}
