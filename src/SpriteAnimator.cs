/*
 * Drives frame-by-frame sprite animation: Play picks an animation by name and shows its first
 * sprite, and Update advances frames by speed-scaled time, writing each sprite to the object's
 * SpriteRenderer. The frame index is stored on the SpriteAnimation object itself, so Play resets
 * it there.
 */
using UnityEngine;

public class SpriteAnimator : MonoBehaviour {

    public SpriteAnimation[] animations;
    private SpriteAnimation currentAnimation;
    private string currentAnimationName;
    public float speed = 1.0f;

    public bool isPlaying {
        get { return _isPlaying; }
        private set { _isPlaying = value; }
    }

    private bool _isPlaying;

    public float timer {
        get { return _timer; }
        private set { _timer = value; }
    }

    private float _timer;

    public void SetAnimations(SpriteAnimation[] newAnimations) {
        animations = newAnimations;
        // Replays the current name within the new set, restarting at frame 0; if that name is
        // missing, the previous animation stays current.
        Play(currentAnimationName);
    }

    public void Play(string name) {
        SpriteAnimation _animation = GetAnimation(name);

        if (_animation != null) {
            currentAnimationName = name;
            currentAnimation = _animation;
            currentAnimation.frame = 0;
            isPlaying = true;
            timer = 0.0f;
            SetCurrentFrame();
        }
    }

    public void SetAnimation(string name) {
        // Repeated calls with the playing name leave it running instead of restarting it.
        if (currentAnimationName != name) {
            Play(name);
        }
    }

    public SpriteAnimation GetAnimation(string name) {
        foreach (SpriteAnimation anim in animations) {
            // The first entry with a matching name wins; no match returns null, which Play
            // ignores.
            if (anim.name == name) {
                return anim;
            }
        }

        return null;
    }

    private void SetCurrentFrame() {
        if (currentAnimation != null) {
            GetComponent<SpriteRenderer>().sprite = currentAnimation.sprites[currentAnimation.frame];
        }
    }

    void Update() {
        if (isPlaying && currentAnimation != null) {
            timer += Time.deltaTime * speed;
            // Leftover time carries over, and one update can skip several frames: with delay 0.1
            // and 0.25 seconds elapsed, two frames advance and 0.05 remains. A delay of 0 (unset)
            // holds the current sprite.
            while (currentAnimation.delay > 0 && timer > currentAnimation.delay) {
                currentAnimation.NextFrame();
                timer -= currentAnimation.delay;
            }

            SetCurrentFrame();
        }
    }
}
