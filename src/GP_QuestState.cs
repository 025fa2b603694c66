/*
 * Quest states are numbered 1 to 6, and no member holds 0, so default(GP_QuestState) matches none
 * of them.
 */
using UnityEngine;

public enum GP_QuestState
{
    STATE_UPCOMING = 1,
    STATE_OPEN = 2,
    STATE_ACCEPTED = 3,
    STATE_COMPLETED = 4,
    STATE_EXPIRED = 5,
    STATE_FAILED = 6,
}
