/// <summary>
/// Holds the shared tuning numbers and name strings that the game's scripts read, grouped by
/// subject: scene tags, sorting layers, animator parameters and state names, movement, wind, camera
/// shake, gem, attack, rise-from-player and betting values. Every member is a compile-time const
/// except FeatureFlag, which maps a flag name to a fixed bool. GameState asks FeatureFlag which
/// match-flow branches to take, and Helpers and GameState pass the TAG_ strings to Unity's tag
/// searches. A value changed here changes for every reader at once, and a renamed tag must also
/// exist under that exact name in the project's tag settings.
/// </summary>
public static class Constants
{
    public const int     POINTS_INITIAL_GEM_WORTH                          = 1;
    public const int     POINTS_TO_WIN_MATCH                               = 5;

    public static bool FeatureFlag(string s)
    {
        // Any name not listed falls through to the final return false, so a misspelled flag reads
        // as disabled and raises no error. With these values GameState needs only one neutral
        // player to leave the joining phase, skips the betting phase, and enforces team balance in
        // PlayerDidGetTeamed.
        switch(s)
        {
            case "FLAG_NEED_TWO_TO_BET":
                return false;
            case "FLAG_EQUAL_TEAM_ENFORCE":
                return true;
            case "FLAG_ENABLE_BETTING":
                return false;
        }
        return false;
    }

    /// <summary>
    /// These strings go to GameObject.FindWithTag and FindGameObjectsWithTag, which match by exact
    /// string, and Unity throws when asked for a tag that is not defined in the project. Helpers
    /// reads the Kamisama, Spawner, GameState and InteractionResolver components all from the one
    /// object carrying TAG_KAMISAMA.
    /// </summary>
    public const string TAG_KAMISAMA                                       = "Kamisama";
    public const string TAG_GUI_SYSTEM                                     = "GUISystem";
    public const string TAG_MAIN_CAMERA                                    = "MainCamera";
    public const string TAG_BACKGROUND_CAMERA                              = "BackgroundCamera";
    /// <summary>
    /// GameState collects every Player-tagged object to lock, freeze or destroy players and expects
    /// each one to carry a Player component. Attack-tagged objects are destroyed together with
    /// players when a match unloads.
    /// </summary>
    public const string TAG_PLAYER                                         = "Player";
    public const string TAG_ATTACK                                         = "Attack";
    public const string TAG_ATTACK_CHECKER                                 = "AttackChecker";
    /// <summary>
    /// UnloadLevelBasics destroys only the first object FindWithTag returns for this tag.
    /// </summary>
    public const string TAG_LEVEL                                          = "Level";

    /// <summary>
    /// Helpers.GameObjectIsPlatformy accepts exactly these three tags. InvisibleWall and the tags
    /// after it are not in that set.
    /// </summary>
    public const string TAG_GROUND                                         = "Ground";
    public const string TAG_PLATFORM_NORMAL                                = "PlatformNormal";
    public const string TAG_PLATFORM_ONE_WAY                               = "PlatformOneWay";
    public const string TAG_INVISIBLE_WALL                                 = "InvisibleWall";
    /// <summary>
    /// GameState destroys the StartGate object when the match enters the During phase.
    /// </summary>
    public const string TAG_START_GATE                                     = "StartGate";
    public const string TAG_GOAL                                           = "Goal";
    /// <summary>
    /// Helpers.GetGoal searches for RealGoal, not Goal, so only an object with this tag is treated
    /// as the scoring goal.
    /// </summary>
    public const string TAG_REAL_GOAL                                      = "RealGoal";
    /// <summary>
    /// LoadLevelBasics gives TeamArea1 to the blue team and TeamArea2 to the red team, so the area
    /// numbers do not follow the red-then-blue order used elsewhere.
    /// </summary>
    public const string TAG_TEAM_AREA_1                                    = "TeamArea1";
    public const string TAG_TEAM_AREA_2                                    = "TeamArea2";

    /// <summary>
    /// Sorting layers are matched by name, so each of these must equal a layer name in the project
    /// exactly.
    /// </summary>
    public const string SORTING_LAYER_PLAYERS                              = "Players";
    public const string SORTING_LAYER_CHARGING                             = "Charging";
    public const string SORTING_LAYER_ATTACKS                              = "Attacks";

    /// <summary>
    /// Animator parameters and state names are matched by exact string, including case.
    /// </summary>
    public const string ANIM_PARAM_X_SPEED_ABS                             = "xSpeedAbs";
    public const string ANIM_PARAM_Y_SPEED                                 = "ySpeed";
    public const string ANIM_PARAM_FLOATING                                = "floating";
    public const string ANIM_PARAM_JUMPING_LIKE                            = "jumpingLike";
    public const string ANIM_PARAM_IS_HIT                                  = "isHit";
    public const string ANIM_PARAM_DOING_BURST                             = "doingBurst";
    public const string ANIM_PARAM_DOING_TACKLE                            = "doingTackle";
    public const string ANIM_PARAM_DOING_SPIKE                             = "doingSpike";
    public const string ANIM_PARAM_DOING_UPPERCUT                          = "doingUppercut";

    public const string ANIMATION_PLAYER_IDLE                              = "Idle";
    public const string ANIMATION_PLAYER_MOVING                            = "Moving";
    public const string ANIMATION_PLAYER_JUMPING                           = "Jumping";
    public const string ANIMATION_PLAYER_FLOATING                          = "Floating";
    public const string ANIMATION_PLAYER_FALLING                           = "Falling";
    public const string ANIMATION_PLAYER_GETHIT                            = "GetHit";
    public const string ANIMATION_PLAYER_BURST                             = "Burst";
    public const string ANIMATION_PLAYER_TACKLE                            = "Tackle";
    public const string ANIMATION_PLAYER_SPIKE                             = "Spike";
    public const string ANIMATION_PLAYER_UPPERCUT                          = "Uppercut";

    /// <summary>
    /// Each in-air value is lower than its grounded counterpart, 80 against 120 for friction and
    /// acceleration. Each deceleration is twice the matching acceleration: 240 against 120 on the
    /// ground and 160 against 80 in the air.
    /// </summary>
    public const float MOVEMENT_FRICTION                                   = 120f;
    public const float MOVEMENT_FRICTION_IN_AIR                            = 80f;
    public const float MOVEMENT_FRICTION_Y_IN_AIR                          = 60f;
    public const float MOVEMENT_GRAVITY                                    = 30f;
    public const float MOVEMENT_X_ACCELERATION                             = 120f;
    public const float MOVEMENT_X_ACCELERATION_IN_AIR                      = 80f;
    public const float MOVEMENT_X_DECELERATION                             = 240f;
    public const float MOVEMENT_X_DECELERATION_IN_AIR                      = 160f;
    public const float MOVEMENT_MAX_SPEED_X                                = 12f;
    /// <summary>
    /// Fast fall at 22 is set above terminal velocity at 18, and jump-down at 15 is set below it.
    /// </summary>
    public const float MOVEMENT_TERMINAL_VELOCITY                          = 18f;
    public const float MOVEMENT_JUMP_DOWN_VELOCITY                         = 15f;
    public const float MOVEMENT_FAST_FALL_VELOCITY                         = 22f;
    public const float MOVEMENT_Y_START_JUMP_VELOCITY                      = 20f;
    public const float MOVEMENT_X_START_WALLJUMP_VELOCITY                  = 25f;
    public const float MOVEMENT_Y_FLOAT_VELOCITY                           = 4f;
    public const float MOVEMENT_Y_END_JUMP_VELOCITY                        = 0.2f;
    public const float MOVEMENT_HEIGHT_CAN_BE_ABOVE_GROUND_TO_JUMP         = 0.25f;
    public const float MOVEMENT_WIDTH_CAN_BE_FROM_WALL_TO_JUMP             = 0.5f;
    public const float MOVEMENT_ALLOWED_CARRYING_GEM                       = 0.9f;
    public const float MOVEMENT_GOAL_FRICTION                              = 40f;
    public const float MOVEMENT_GOAL_FRICTION_IN_AIR                       = 20f;

    public const float WIND_INITIAL_BLOWBACK                               = 6f;
    public const float WIND_FINAL_BLOWBACK                                 = 50f;

    public const float CAMERA_SHAKE_FACTOR                                 = 0.1f;
    public const float CAMERA_SHAKE_TIME                                   = 0.1f;

    public const float GEM_TIME_NORMAL_SCALE                               = 1f;
    public const float GEM_TIME_PULSE_SCALE                                = 7.8f;
    public const float GEM_TIME_FOR_SCORE                                  = 8f;
    public const float GEM_ROCK_SPEED                                      = 20f;
    public const float GEM_ROCK_MAX_ANGLE                                  = 15f;
    /// <summary>
    /// The owned-normal and owned-worthless scales are both 0.2, while the unowned and owned-pulse
    /// scales are both 1.
    /// </summary>
    public const float GEM_UNOWNED_SCALE                                   = 1f;
    public const float GEM_OWNED_NORMAL_SCALE                              = 0.2f;
    public const float GEM_OWNED_PULSE_SCALE                               = 1f;
    public const float GEM_OWNED_WORTHLESS_SCALE                           = 0.2f;
    public const float GEM_KNOCKUP_FACTOR                                  = 0.6f;
    public const float GEM_DROP_SPEED                                      = 15f;
    public const float GEM_TIME_UNOWNABLE_AFTER_DROP                       = 0.8f;

    public const float ATTACK_BASE_RADIUS                                  = 3f;
    public const float ATTACK_CHARGE_ADDITIONAL_RADIUS                     = 6f;
    public const float ATTACK_CHARGE_PARTICLES_BASE_SPEED                  = 5f;
    public const float ATTACK_CHARGE_PARTICLES_ADDITIONAL_SPEED            = 10f;
    public const float ATTACK_CHARGE_PARTICLES_BASE_SIZE                   = 0.3f;
    public const float ATTACK_CHARGE_PARTICLES_ADDITIONAL_SIZE             = 0.15f;
    public const float ATTACK_PARRY_KNOCKBACK_BASE_MULTIPLIER              = 10f;
    public const float ATTACK_PARRY_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER = 10f;

    /// <summary>
    /// The air-burst block repeats the burst values except for the knock-up multiplier, which is -5
    /// where burst has 5.
    /// </summary>
    public const float ATTACK_BURST_BASE_RADIUS                            = 8f;
    public const float ATTACK_BURST_KNOCKBACK_BASE_MULTIPLIER              = 45f;
    public const float ATTACK_BURST_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER = 12f;
    public const float ATTACK_BURST_KNOCKUP_MULTIPLIER                     = 5f;

    public const float ATTACK_AIRBURST_BASE_RADIUS                            = 8f;
    public const float ATTACK_AIRBURST_KNOCKBACK_BASE_MULTIPLIER              = 45f;
    public const float ATTACK_AIRBURST_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER = 12f;
    public const float ATTACK_AIRBURST_KNOCKUP_MULTIPLIER                     = -5f;

    public const float ATTACK_DASH_BASE_MOVEMENT_VELOCITY                  = 25f;
    public const float ATTACK_DASH_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER  = 10f;
    public const float ATTACK_DASH_KNOCKBACK_BASE_MULTIPLIER               = 75f;
    public const float ATTACK_DASH_KNOCKUP_MULTIPLIER                      = 5f;
    public const float ATTACK_DASH_MINIMUM_EFFECTIVENESS                   = 0.5f;


    /// <summary>
    /// The air-dash block matches the dash block value for value.
    /// </summary>
    public const float ATTACK_AIRDASH_BASE_MOVEMENT_VELOCITY                  = 25f;
    public const float ATTACK_AIRDASH_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER  = 10f;
    public const float ATTACK_AIRDASH_KNOCKBACK_BASE_MULTIPLIER               = 75f;
    public const float ATTACK_AIRDASH_KNOCKUP_MULTIPLIER                      = 5f;
    public const float ATTACK_AIRDASH_MINIMUM_EFFECTIVENESS                   = 0.5f;

    /// <summary>
    /// Uppercut has two movement velocities, 30 and 20. Neither uppercut nor spike defines a
    /// knock-up multiplier, unlike the dash and burst groups.
    /// </summary>
    public const float ATTACK_UPPERCUT_BASE_MOVEMENT_VELOCITY              = 30f;
    public const float ATTACK_UPPERCUT_MOVEMENT_VELOCITY                   = 20f;
    public const float ATTACK_UPPERCUT_KNOCKBACK_BASE_MULTIPLIER           = 55f;
    public const float ATTACK_UPPERCUT_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER
        = 10f;
    public const float ATTACK_UPPERCUT_MINIMUM_EFFECTIVENESS               = 0.5f;

    public const float ATTACK_SPIKE_BASE_MOVEMENT_VELOCITY                   = 30f;
    public const float ATTACK_SPIKE_KNOCKBACK_BASE_MULTIPLIER                = 55f;
    public const float ATTACK_SPIKE_KNOCKBACK_CHARGE_ADDITIONAL_MULTIPLIER   = 10f;
    public const float ATTACK_SPIKE_MINIMUM_EFFECTIVENESS                    = 0.5f;

    /// <summary>
    /// There are three time limits, 0.3, 1 and 2. The offset rises from 0.9 to 1.5 and the opacity
    /// falls from 1 to 0.1.
    /// </summary>
    public const float RISE_FROM_PLAYER_TIME_LIMIT_STANDARD                = 0.3f;
    public const float RISE_FROM_PLAYER_TIME_LIMIT_TEAM_CHANGE             = 1f;
    public const float RISE_FROM_PLAYER_TIME_LIMIT_PLAYER_SCORE            = 2f;
    public const float RISE_FROM_PLAYER_OFFSET_Y_START                     = 0.9f;
    public const float RISE_FROM_PLAYER_OFFSET_Y_END                       = 1.5f;
    public const float RISE_FROM_PLAYER_OPACITY_START                      = 1f;
    public const float RISE_FROM_PLAYER_OPACITY_END                        = 0.1f;

    public const float BET_ACTING_TIME_TO_GET_POINTS                       = 1.0f;
}
