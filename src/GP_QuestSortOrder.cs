/*
 * Quest list sort orders are recently updated first at 0 and ending soon first at 1.
 */
using UnityEngine;

public enum GP_QuestSortOrder
{
    SORT_ORDER_RECENTLY_UPDATED_FIRST = 0,
    SORT_ORDER_ENDING_SOON_FIRST = 1,
}
