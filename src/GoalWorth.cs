/*
 * Data read by GoalTriggerListener; worth applies only when hasWorth is set.
 */
using UnityEngine;

public class GoalWorth : MonoBehaviour
{
    public bool hasWorth;
    public int worth;
}
