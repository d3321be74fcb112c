/*
 * The gem that players carry to score. While it is owned, it pulses in scale, and at the end of
 * each pulse it scores its worth for the owner's team, then raises its worth by one. This repeats
 * until the match is over. HitByPlayerBehaviour decides whether a player can pick it up. Dropping
 * it resets its worth and starts a short window in which it is translucent and cannot be taken.
 * The gem is a child of a physics container whose collider and rigidbody are switched off while it
 * is carried.
 */
using UnityEngine;

public class Goal : MonoBehaviour 
{
    private float startTime;
    public Player owner;
    private float scoreStartTime;
    private float unownedStartTime;
    public bool canScore;
    public int worth;
    public bool worthIsBlocked;

    private void Start()
    {
        startTime = Time.time;
        unownedStartTime = startTime;
        owner = null;
        canScore = true;
        worth = Constants.POINTS_INITIAL_GEM_WORTH;
        worthIsBlocked = false;
    }

    private void Update()
    {
        // The gem rocks back and forth about the z axis every frame, whether or not it is owned.
        float diff = Mathf.Sin((Time.time - startTime) * Constants.GEM_ROCK_SPEED);
        transform.eulerAngles = Vector3.back * diff * Constants.GEM_ROCK_MAX_ANGLE;

        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

        if (owner != null && canScore)
        {
            const float TIME_PRE_RISE = 1F;
            const float TIME_RISE = 6.8F;
            const float TIME_FALL = 0.2F;
            const float TIME_HOLD = 0F;

            // Stage ends add up: the gem holds at normal scale for 1 s, grows until 7.8 s, shrinks
            // until 8.0 s, then scores. Because TIME_HOLD is 0, scoring happens as soon as the
            // shrink ends.
            const float TIME_STAGE_1 = TIME_PRE_RISE;
            const float TIME_STAGE_2 = TIME_STAGE_1 + TIME_RISE;
            const float TIME_STAGE_3 = TIME_STAGE_2 + TIME_FALL;
            const float TIME_STAGE_4 = TIME_STAGE_3 + TIME_HOLD;

            float timeSinceOwned = Time.time - scoreStartTime;
            if (timeSinceOwned <= TIME_STAGE_1) /* PRE RISE */
            {
                transform.localScale = Vector3.one * Constants.GEM_OWNED_NORMAL_SCALE;
            }
            else if (timeSinceOwned <= TIME_STAGE_2) /* RISE */
            {
                float percentageOfRise = (timeSinceOwned - TIME_STAGE_1) / TIME_RISE;
                transform.localScale = Vector3.one * (Constants.GEM_OWNED_NORMAL_SCALE + 0.8F * percentageOfRise);
            }
            else if (timeSinceOwned < TIME_STAGE_3) /* FALL */
            {
                float percentageOfFall = (timeSinceOwned - TIME_STAGE_2) / (TIME_STAGE_3 - TIME_STAGE_2);
                transform.localScale = Vector3.one * (Constants.GEM_OWNED_PULSE_SCALE - 0.8F * percentageOfFall);
            }
            else if (timeSinceOwned >= TIME_STAGE_4) /* SCORE */
            {
                Score();
                scoreStartTime = Time.time; // reset to consecutively score again

                GameState gameState = Helpers.GetGameState();
                if (gameState.IsMatchOver())
                {
                    gameState.CloseMatch();
                }
            }
        }

        if (owner == null)
        {
            transform.localScale = Vector3.one * Constants.GEM_UNOWNED_SCALE;
            Color color = spriteRenderer.color;
            if (Time.time - unownedStartTime <= Constants.GEM_TIME_UNOWNABLE_AFTER_DROP)
            {
                color.a = 0.5F;
                spriteRenderer.color = color;
            }
            else {
                color.a = 1F;
            }
            spriteRenderer.color = color;
        }
    }

    private void Score()
    {
        // Worth is added before it is raised, so consecutive scores while held are worth the
        // initial worth, then one more, then two more, and so on.
        owner.teamState.Score(worth);
        worth++;
    }

    public void HitByPlayerBehaviour(Player player) {
        if (!player.CanGetGoal()) {
            return;
        }

        if (owner != null) { //can't take goal if already owned
            return;
        }
        if (Time.time - unownedStartTime <= Constants.GEM_TIME_UNOWNABLE_AFTER_DROP) { //or if was dropped less than a second ago
            return;
        }

        GetComponent<SpriteRenderer>().color = player.teamState.RepresentativeColor();
        owner = player;
        scoreStartTime = Time.time;
        owner.GetGoal(this);
        owner.LimitMovement(Constants.MOVEMENT_ALLOWED_CARRYING_GEM);
        // The container's collider and physics are switched off so GoalMovement can place it next
        // to the carrier each frame without collisions.
        transform.parent.collider.enabled = false;
        transform.parent.rigidbody.isKinematic = true;
    }

    public void DroppedByPlayerBehaviour(Vector3 dropVelocity)
    {
        // Needs a current owner. It restores the carrier's movement, frees the container's physics
        // and passes the drop velocity on to the container.
        GetComponent<SpriteRenderer>().color = Color.white;
        owner.UnlimitMovement(Constants.MOVEMENT_ALLOWED_CARRYING_GEM);
        owner = null;
        worth = Constants.POINTS_INITIAL_GEM_WORTH;
        unownedStartTime = Time.time;
        transform.parent.collider.enabled = true;
        transform.parent.rigidbody.isKinematic = false;
        transform.parent.GetComponent<GoalMovement>().MoveGoalFromDrop(dropVelocity);
    }

    public void GetBlown(Vector3 wind)
    {
        // A carried gem ignores wind; only a loose one is pushed.
        if (owner == null)
        {
            transform.parent.GetComponent<GoalMovement>().MoveGoalFromWind(wind);
        }
    }
}
