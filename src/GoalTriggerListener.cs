/*
 * While something overlaps the gem, any player is passed to the interaction resolver instead of
 * being handled here. A GoalWorth zone with hasWorth set overwrites the gem's worth on every frame
 * of overlap.
 */
using UnityEngine;

public class GoalTriggerListener : MonoBehaviour
{
    void OnTriggerStay(Collider collidingObj)
    {
        Goal goal = GetComponent<Goal>();

        Player player = collidingObj.GetComponent<Player>();
        if (player != null)
        {
            InteractionResolver res = Helpers.GetInteractionResolver();
            res.RecordPlayerToGoalCollision(player, goal);
        }

        GoalWorth goalWorth = collidingObj.GetComponent<GoalWorth>();
        if (goalWorth != null && goalWorth.hasWorth) {
            goal.worth = goalWorth.worth;
        }
    }
}
