/*
 * A label that floats up from its player and fades, then destroys its own object once timeLimit
 * seconds have passed. timeLimit is public, so it can be changed after Awake sets the standard
 * value.
 */
using UnityEngine;

[RequireComponent(typeof(ObjectLabel))]
public class RiseFromPlayerAndFadeControl : MonoBehaviour 
{
    private float awakeTime;
    public float timeLimit;

    void Awake()
    {
        awakeTime = Time.time;
        timeLimit = Constants.RISE_FROM_PLAYER_TIME_LIMIT_STANDARD;
    }

    public Vector3 defaultOffset() {
        return new Vector3(0F, Constants.RISE_FROM_PLAYER_OFFSET_Y_START, 0F);
    }

    void Update()
    {
        float timeSinceAwake = Time.time - awakeTime;
        // Progress goes from 0 to just past 1. Over that range the offset rises 0.6 units and
        // alpha falls from 1 to 0.1; halfway, the label is 0.3 units up with alpha 0.55.
        float percentageDone = timeSinceAwake / timeLimit;

        float newYPos = Constants.RISE_FROM_PLAYER_OFFSET_Y_START + (0.6F)*percentageDone;
        Vector3 newOffset = new Vector3(0, newYPos, 0);
        GetComponent<ObjectLabel>().offset = newOffset;

        Color existingColor = guiText.color;
        float newAlpha = 1 - (0.9F*percentageDone);
        existingColor.a = newAlpha;
        guiText.color = existingColor;

        if (timeSinceAwake > timeLimit)
        {
            DestroyObject(gameObject);
        }
    }
}
