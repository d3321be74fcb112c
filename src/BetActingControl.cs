/*
 * Gives the owning player their bet points once, on the first frame after
 * Constants.BET_ACTING_TIME_TO_GET_POINTS seconds have passed since this object woke. didAward
 * stops it from paying out again on later frames.
 */
using UnityEngine;

[RequireComponent(typeof(ObjectLabel))]
public class BetActingControl : MonoBehaviour 
{
    private float awakeTime;
    public Player owner;

    private bool didAward;

    void Awake()
    {
        awakeTime = Time.time;
    }

    public Vector3 defaultOffset() {
        return new Vector3(0F, 0.9F, 0F);
    }

    void Update() {
        float timeSinceAwake = Time.time - awakeTime;

        if (!didAward && timeSinceAwake > Constants.BET_ACTING_TIME_TO_GET_POINTS) {
            didAward = true;
            owner.AwardSelfPointsForBet();
        }
    }
}
