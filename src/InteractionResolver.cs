/*
 * Collects the collisions reported during a frame and settles them together in LateUpdate, so the
 * result does not depend on the order in which objects report. Three small structs hold the
 * reported pairs, and the Record methods append them to per-frame collections. LateUpdate first
 * resolves action-against-action priority, then applies hits from surviving actions, then parries,
 * destructions and goal contacts, and finally clears every collection for the next frame.
 */
using UnityEngine;
using System.Collections.Generic;

struct ActionToActionCollision
{
    public Action action1;
    public Action action2;

    public ActionToActionCollision(Action a1, Action a2)
    {
        action1 = a1;
        action2 = a2;
    }
}
struct ActionToPlayerCollision
{
    public Action action;
    public Player player;

    public ActionToPlayerCollision(Action a, Player p)
    {
        action = a;
        player = p;
    }
}
struct PlayerToGoalCollision
{
    public Player player;
    public Goal goal;

    public PlayerToGoalCollision(Player p, Goal g)
    {
        player = p;
        goal = g;
    }
}

public class InteractionResolver : MonoBehaviour {

    List<ActionToActionCollision> actionToActionCollisions;
    List<ActionToPlayerCollision> actionToPlayerCollisions;
    List<PlayerToGoalCollision> playerToGoalCollisions;
    List<ActionToActionCollision> actionsToBeParriedIfMelee;
    /// <summary>
    /// This is a set, so an action marked by several collisions in one frame is destroyed only
    /// once.
    /// </summary>
    HashSet<Action> actionsToBeDestroyed;

    void Awake ()
    {
        actionToActionCollisions = new List<ActionToActionCollision>();
        actionToPlayerCollisions = new List<ActionToPlayerCollision>();
        playerToGoalCollisions = new List<PlayerToGoalCollision>();
        actionsToBeParriedIfMelee = new List<ActionToActionCollision>();
        actionsToBeDestroyed = new HashSet<Action>();
    }

    public void RecordAttackToAttackCollision (Action action1, Action action2)
    {
        ActionToActionCollision newCollision = new ActionToActionCollision(action1, action2);
        actionToActionCollisions.Add(newCollision);
    }

    public void RecordAttackToPlayerCollision (Action action, Player player)
    {
        ActionToPlayerCollision newCollision = new ActionToPlayerCollision(action, player);
        actionToPlayerCollisions.Add(newCollision);
    }

    public void RecordPlayerToGoalCollision (Player player, Goal goal)
    {
        PlayerToGoalCollision newCollision = new PlayerToGoalCollision(player, goal);
        playerToGoalCollisions.Add(newCollision);
    }

    public void RecordActionDestruction (Action action)
    {
        actionsToBeDestroyed.Add(action);
    }

    // I made this happen after updates so attacks would be instantiated already.
    // To make it run before updates, just change the name of the function to "FixedUpdate".
    void LateUpdate ()
    {
        foreach (ActionToActionCollision collision in actionToActionCollisions)
        {
            Action action1 = collision.action1;
            Action action2 = collision.action2;
            // Unity's overloaded == treats an already destroyed action as null, so such pairs are
            // skipped.
            if (action1 != null && action2 != null)
            {
                // Only action1 is ever marked in a pair. With priorities 2 and 2, action1 is
                // destroyed and a parry is queued. With 1 and 3, action1 is destroyed. With 3 and
                // 1, nothing happens in this pair.
                if (action1.priority == action2.priority)
                {
                    actionsToBeDestroyed.Add(action1);
                    actionsToBeParriedIfMelee.Add(collision);
                }
                else if (action1.priority < action2.priority)
                {
                    actionsToBeDestroyed.Add(action1);
                }
            }
        }

        foreach (ActionToPlayerCollision collision in actionToPlayerCollisions)
        {
            // Actions marked in the loop above or through RecordActionDestruction deal no hits
            // this frame.
            if (!actionsToBeDestroyed.Contains(collision.action))
            {
                collision.action.HitPlayerBehaviour(collision.player);
            }
        }

        foreach (ActionToActionCollision collision in actionsToBeParriedIfMelee)
        {
            // A parry applies only when action1 sits within 0.1 of its owner's position. A
            // distance of 0.05 parries and 0.5 does not. action1 is already marked for destruction
            // but still exists here, because Destroy has not run yet.
            Vector3 ownerPosition = collision.action1.owner.transform.position;
            Vector3 actionPosition = collision.action1.transform.position;
            float dist = Vector3.Distance(ownerPosition, actionPosition);
            bool close = dist < 0.1f;
            if (close)
            {
                collision.action1.ParryBehaviour(collision.action2);
            }
        }

        foreach (Action action in actionsToBeDestroyed)
        {
            // Destroy takes effect at the end of the frame, after the goal contacts below are
            // handled.
            Destroy(action.gameObject);
        }

        foreach (PlayerToGoalCollision collision in playerToGoalCollisions)
        {
            // The goal is checked for null, but the player is passed on as reported.
            if (collision.goal != null)
                collision.goal.HitByPlayerBehaviour (collision.player);
        }

        // Every collection is emptied on each LateUpdate, so a collision counts only in the frame
        // in which it was recorded.
        actionsToBeDestroyed.Clear();
        actionsToBeParriedIfMelee.Clear();
        actionToActionCollisions.Clear();
        actionToPlayerCollisions.Clear();
        playerToGoalCollisions.Clear();
    }
}
