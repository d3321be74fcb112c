/*
 * Trigger under a one-way platform. Players and gem containers inside it have collisions with the
 * parent platform turned off so they pass through. Collisions are turned back on when they leave
 * the trigger.
 */
using UnityEngine;

public class PlatformOneWayTriggerListener : MonoBehaviour
{
    void OnTriggerEnter(Collider thing)
    {
        if (thing.GetComponent<Player>() || thing.GetComponent<GoalMovement>())
        {
            Physics.IgnoreCollision(thing, transform.parent.collider, true); // ignore collision
        }
    }

    void OnTriggerStay(Collider thing)
    {
        if (thing.GetComponent<Player>() || thing.GetComponent<GoalMovement>())
        {
            Physics.IgnoreCollision(thing, transform.parent.collider, true); // ignore collision
        }
    }

    void OnTriggerExit(Collider thing)
    {
        if (thing.GetComponent<Player>() || thing.GetComponent<GoalMovement>())
        {
            Physics.IgnoreCollision(thing, transform.parent.collider, false); // restore collision
        }
    }
}
