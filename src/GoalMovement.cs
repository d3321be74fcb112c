/*
 * Moves the gem's container. While the child Goal has an owner, the container is placed in front
 * of and above that owner every frame. Otherwise its velocity gets custom horizontal friction,
 * which differs in the air, plus gravity each frame.
 */
using UnityEngine;

public class GoalMovement : ObjectMovement
{
    public void MoveGoalFromDrop(Vector3 dropVelocity)
    {
        rigidbody.velocity = dropVelocity;
    }

    public void MoveGoalFromWind(Vector3 velocity)
    {
        rigidbody.velocity = velocity;
    }

    /// <summary>
    /// Returns true when the goal is slow and grounded.
    /// </summary>
    public bool IsAtRest() {
        return rigidbody.velocity.magnitude < 0.5F && !IsInTheAir();
    }

    private void Update()
    {
        Goal goal = transform.GetChild(0).GetComponent<Goal>();
        if (goal.owner != null)
        {
            Vector3 ownerPosition = goal.owner.transform.position;
            Vector3 ownerOffset = goal.owner.FacingVector()*0.8F + Vector3.up*0.5F;

            Vector3 positionToSet = ownerPosition + ownerOffset;
            transform.position = positionToSet;
        }
        else
        {

            bool isInTheAir = IsInTheAir();

            float newXVel = rigidbody.velocity.x;
            float newYVel = rigidbody.velocity.y;

            float horizSlowing = Constants.MOVEMENT_GOAL_FRICTION;
            if (isInTheAir)
            {
                horizSlowing = Constants.MOVEMENT_GOAL_FRICTION_IN_AIR;
            }
            // Friction moves the x velocity toward zero by no more than its own size, so it stops
            // rather than reversing. For example, x 0.3 with slowing 1 and dt 0.5 becomes 0.
            newXVel = newXVel + Mathf.Min(Mathf.Abs(newXVel), horizSlowing*Time.deltaTime) * (newXVel > 0 ? -1 : 1);
            newYVel -= Constants.MOVEMENT_GRAVITY*Time.deltaTime;
            // Once falling faster than terminal velocity, air friction slows the fall, but only
            // while airborne.
            if (newYVel < -Constants.MOVEMENT_TERMINAL_VELOCITY)
            {
                if (isInTheAir)
                {
                    newYVel = newYVel + Constants.MOVEMENT_FRICTION_Y_IN_AIR * Time.deltaTime;
                }
            }

            rigidbody.velocity = new Vector2(newXVel, newYVel);
        }
    }
}
