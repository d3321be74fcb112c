/*
 * Wind zone at a map edge that pushes players and the gem back while they stay inside its trigger.
 * The push direction comes from the sign of this zone's x position: a zone left of the origin
 * blows right, any other blows left. For a player, the gap between the zone's inner edge and the
 * far side of the player's renderer decides whether the player is moved directly or pushed with a
 * force.
 */
using UnityEngine;

public class EdgeOfMapTriggerListener : MonoBehaviour
{
    void OnTriggerStay(Collider objHit)
    {
        Player player = objHit.GetComponent<Player>();
        Goal goal = objHit.GetComponent<Goal>();

        float distance = 0F;
        Vector3 toBlowIn = Vector3.zero;

        if (player != null || goal != null)
        {
            Vector3 position = transform.position;
            if (position.x < 0)
            {
                float absX = collider.bounds.max.x;
                distance = Mathf.Abs(absX - objHit.renderer.bounds.min.x);
                toBlowIn = Vector3.right;
            }
            else
            {
                float absX = collider.bounds.min.x;
                distance = Mathf.Abs(absX - objHit.renderer.bounds.max.x);
                toBlowIn = Vector3.left;
            }
        }

        // Within 5 units of the inner edge, a player's movement is set to a speed above their own
        // maximum. Deeper in, they get a force angled toward the ground instead.
        if (player != null)
        {
            if (distance < 5)
            {
                const float JUST_OVER_MAX_SPEED = 6;

                Vector3 movement = toBlowIn*JUST_OVER_MAX_SPEED;
                player.GetComponent<PlayerMovement>().MovePlayerFromWind(movement);
            }
            else
            {
                Vector3 forceDirection = Vector3.RotateTowards(toBlowIn, Vector3.down, 0.3F, 0F);
                Vector3 force = forceDirection * Constants.WIND_FINAL_BLOWBACK;
                player.GetBlown(force);
            }
        }
        if (goal != null)
        {
            // The gem's push is angled upward, more steeply than a player's push is angled down.
            Vector3 forceDirection = Vector3.RotateTowards(toBlowIn, Vector3.up, 0.7F, 0F);
            Vector3 force = forceDirection * Constants.WIND_FINAL_BLOWBACK;
            goal.GetBlown(force);
        }
    }
}
