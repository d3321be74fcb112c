/*
 * Moves a match through fixed phases: idle out-of-match, start, joining, optional betting,
 * teaming, countdown, play, closing and end, then straight back to a fresh start. Outside callers
 * report events through the public notifier methods. Those methods only record a pending phase in
 * matchStateToMoveToNextFrame. Update applies that phase on the next frame through SetMatchState,
 * which runs the phase's side effects on the HUD, camera, level, players and spawn listener. Three
 * TeamState objects, rebuilt for each match, hold the player counts that the phase checks read.
 */
using UnityEngine;

public class GameState : MonoBehaviour
{
    /// <summary>
    /// All three are replaced by new instances whenever ResetGameStateForNewMatch runs, so a
    /// reference kept from an earlier match no longer tracks the current counts.
    /// </summary>
    public TeamState teamNeutral;
    public TeamState teamRed;
    public TeamState teamBlue;

    enum MatchState
    {
        None,
        
        OutOfMatch,

        MatchStart,
        WaitingForJoining,
        WaitingForBets,
        WaitingForTeaming,
        Countdown,
        During,

        Closing,

        MatchEnd,
    };

    MatchState matchState;
    /// <summary>
    /// Holds a queued transition, and None means nothing is queued. Several requests in one frame
    /// overwrite one another, so only the last one is applied.
    /// </summary>
    MatchState matchStateToMoveToNextFrame;

    void Awake()
    {
        // This call runs at once instead of being queued, so the first reset and unload happen
        // before the first Update.
        SetMatchState(MatchState.OutOfMatch);
    }

    void ResetGameStateForNewMatch()
    {
        teamNeutral = new TeamState(TeamState.TeamColor.Neutral, "NEUTRAL");
        teamRed = new TeamState(TeamState.TeamColor.Red, "RED");
        teamBlue = new TeamState(TeamState.TeamColor.Blue, "BLUE");
    }

    public bool IsMatchOver()
    {
        return teamRed.WinsMatch() || teamBlue.WinsMatch();
    }

    public TeamState WinningTeam()
    {
        // Red is checked first, so red is returned if both teams meet the win condition, and blue
        // is returned whenever red has not won.
        if (teamRed.WinsMatch())
        {
            return teamRed;
        }
        else
        {
            return teamBlue;
        }
    }

    public int NumPlayers()
    {
        // The count includes neutral players who have not yet joined a side.
        return teamRed.NumPlayers() + teamBlue.NumPlayers() + teamNeutral.NumPlayers();
    }

    void SetMatchState (MatchState newMatchState)
    {
        matchState = newMatchState;

        GUISystem guiSystem = Helpers.GetGUISystem();
        switch (matchState)
        {
            case MatchState.OutOfMatch:
                ResetGameStateForNewMatch ();
                UnloadLevelBasics();
                UnloadMainGameObjects();
                guiSystem.ShowNothing();
                GetComponent<PlayerSpawnController>().shouldListen = false;
                break;

            case MatchState.MatchStart:
                ResetGameStateForNewMatch ();
                // This must come after ResetGameStateForNewMatch, because LoadLevelBasics hands
                // the newly built teamBlue and teamRed to the team areas.
                LoadLevelBasics();
                LoadMainGameObjects();
                guiSystem.ShowInGameHud();
                guiSystem.GetHud().ChangeToState(GameHud.HudState.Outside);
                Helpers.GetCameraControl().SnapToAllPlayers();
                Helpers.GetCameraControl().FollowAllPlayers();
                // shouldListen is turned on only here and turned off in OutOfMatch and Closing.
                GetComponent<PlayerSpawnController>().shouldListen = true;
                // The joining phase is queued for the next frame rather than entered within this
                // call.
                this.matchStateToMoveToNextFrame = MatchState.WaitingForJoining;
                break;

            case MatchState.WaitingForJoining:
                guiSystem.GetHud().ChangeToState (GameHud.HudState.WaitingForJoining);
                break;

            case MatchState.WaitingForBets:
                guiSystem.GetHud().ChangeToState (GameHud.HudState.WaitingForBets);
                break;

            case MatchState.WaitingForTeaming:
                guiSystem.GetHud().ChangeToState (GameHud.HudState.WaitingForTeaming);
                break;

            case MatchState.Countdown:
                guiSystem.GetHud().ChangeToState (GameHud.HudState.Countdown);
                break;

            case MatchState.During:
                // This locks only the players present now, and PlayerDidSpawnIn locks anyone who
                // spawns later during play.
                foreach (Player playerToLock in Helpers.GetPlayers())
                {
                    playerToLock.canChangeTeam = false;
                }
                RemoveStartGate();
                guiSystem.GetHud().ChangeToState (GameHud.HudState.During);
                Helpers.GetCameraControl().FollowAllPlayersAndGoal();
                break;

            case MatchState.Closing: {
                FreezePlayers();
                foreach (Player playerToForce in Helpers.GetPlayers())
                {
                    playerToForce.StartActOnBetSequence();
                }
                // Helpers.GetGoal returns null when no RealGoal object exists, and this line
                // assumes one does.
                Helpers.GetGoal().canScore = false;
                guiSystem.GetHud().ChangeToState (GameHud.HudState.Closing);
                GetComponent<PlayerSpawnController>().shouldListen = false;
                break; }

            case MatchState.MatchEnd:
                UnloadMainGameObjects();
                UnloadLevelBasics();
                Helpers.GetCameraControl().BecomeStationary();
                guiSystem.GetHud().ChangeToState (GameHud.HudState.MatchEnd);
                // Because MatchEnd queues MatchStart, matches repeat without returning to
                // OutOfMatch.
                matchStateToMoveToNextFrame = MatchState.MatchStart;
                break;
        }
    }

    public void StartMatch()
    {
        this.matchStateToMoveToNextFrame = MatchState.MatchStart;
    }

    public void PlayerDidSpawnIn(Player player)
    {
        if (matchState == MatchState.During)
        {
            player.canChangeTeam = false;
        }
        if (matchState == MatchState.WaitingForJoining)
        {
            // With the flags as set, minNeeded stays 1 and betting is off, so the first neutral
            // spawn queues WaitingForTeaming.
            int minNeeded = 1;
            if (Constants.FeatureFlag("FLAG_NEED_TWO_TO_BET"))
            {
                minNeeded = 2;
            }
            int numNeutral = teamNeutral.NumPlayers();
            if (numNeutral >= minNeeded)
            {
                if (Constants.FeatureFlag("FLAG_ENABLE_BETTING"))
                {
                    this.matchStateToMoveToNextFrame = MatchState.WaitingForBets;
                }
                else
                {
                    this.matchStateToMoveToNextFrame = MatchState.WaitingForTeaming;
                }
            }
        }
        else if (matchState == MatchState.WaitingForTeaming || matchState == MatchState.Countdown)
        {
            if (Constants.FeatureFlag("FLAG_ENABLE_BETTING"))
            {
                this.matchStateToMoveToNextFrame = MatchState.WaitingForBets;
            }
            else
            {
                this.matchStateToMoveToNextFrame = MatchState.WaitingForTeaming;
            }
        }
    }
    public void PlayerDidBet()
    {
        if (matchState == MatchState.WaitingForBets)
        {
            // A single neutral player who still has needsToBet set blocks the move to teaming.
            bool allNeutralPlayersReady = true;
            foreach (Player player in teamNeutral.Players())
            {
                if (player.needsToBet)
                {
                    allNeutralPlayersReady = false;
                }
            }
            if (allNeutralPlayersReady)
            {
                this.matchStateToMoveToNextFrame = MatchState.WaitingForTeaming;
            }
        }
    }
    public void PlayerDidGetTeamed()
    {
        bool equal = true;
        if (Constants.FeatureFlag("FLAG_EQUAL_TEAM_ENFORCE"))
        {
            equal = teamRed.NumPlayers() == teamBlue.NumPlayers();
            // The absolute difference decides balance. For example, 3 red against 2 blue gives 1
            // and counts as equal, while 3 against 1 gives 2 and does not.
            int numOpen = Mathf.Abs(teamRed.NumPlayers() - teamBlue.NumPlayers());
            equal = (numOpen <= 1);
        }
        if (matchState == MatchState.WaitingForTeaming)
        {
            // Teaming is complete only when every player has left the neutral team.
            bool allNeutralPlayersReady = teamNeutral.NumPlayers() == 0; 
            if (equal)
            {
                if (allNeutralPlayersReady)
                {
                    this.matchStateToMoveToNextFrame = MatchState.Countdown;
                }
            }
        }
        else if (matchState == MatchState.Countdown)
        {
            // During countdown only balance is rechecked, and neutral players are not counted
            // here.
            if (!equal)
            {
                this.matchStateToMoveToNextFrame = MatchState.WaitingForTeaming;
            }
        }
    }

    public void EndCountdown()
    {
        this.matchStateToMoveToNextFrame = MatchState.During;
    }

    public void CloseMatch()
    {
        // Closing can start only from During, so a call in any other phase is ignored.
        if (this.matchState != MatchState.During)
        {
            return;
        }
        this.matchStateToMoveToNextFrame = MatchState.Closing;
    }

    public void EndMatch()
    {
        // Unlike CloseMatch, this call queues MatchEnd from any phase.
        this.matchStateToMoveToNextFrame = MatchState.MatchEnd;
    }

    /* Util */

    void LoadLevelBasics()
    {
        Spawner spawner = GetComponent<Spawner>();
        spawner.spawnLevel();
        // This must run after spawnLevel, because the team areas are looked up in the level that
        // call creates.
        Helpers.GetTeamArea1().owningTeam = this.teamBlue;
        Helpers.GetTeamArea2().owningTeam = this.teamRed;
    }

    void RemoveStartGate()
    {
        Destroy(GameObject.FindWithTag(Constants.TAG_START_GATE));
    }

    void LoadMainGameObjects()
    {}

    void UnloadLevelBasics()
    {
        Destroy(GameObject.FindWithTag(Constants.TAG_LEVEL));
    }

    void UnloadMainGameObjects()
    {
        // FindGameObjectsWithTag returns only active objects, and Destroy takes effect at the end
        // of the current frame, not immediately.
        GameObject[] players = GameObject.FindGameObjectsWithTag(Constants.TAG_PLAYER);
        foreach(GameObject player in players)
        {
            Destroy(player);
        }

        GameObject[] attacks = GameObject.FindGameObjectsWithTag(Constants.TAG_ATTACK);
        foreach(GameObject attack in attacks)
        {
            Destroy(attack);
        }
    }

    void FreezePlayers()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag(Constants.TAG_PLAYER);
        foreach(GameObject player in players)
        {
            // Each Player-tagged object is assumed to have a Player component.
            player.GetComponent<Player>().Frozen = true;
        }
    }

    void Update ()
    {
        // this is here for perfect timing to spawn a character on the correct frame,
        // because the player object observes count, thus counts on the previous frame, thus immediately sure everything is right
        if (this.matchStateToMoveToNextFrame != MatchState.None)
        {
            MatchState temp = this.matchStateToMoveToNextFrame;
            // The queue is cleared before SetMatchState runs, so phases such as MatchStart can
            // queue their own next phase without it being erased.
            this.matchStateToMoveToNextFrame = MatchState.None;
            SetMatchState(temp);
        }

        // On every frame of these phases, each neutral player who needs to bet and is not ready is
        // prompted through ReadyToBet until readyToBet becomes true.
        if (matchState == MatchState.WaitingForBets ||
            matchState == MatchState.WaitingForTeaming ||
            matchState == MatchState.Countdown ||
            matchState == MatchState.During
           )
        {
            foreach (Player player in teamNeutral.Players())
            {
                if (player.needsToBet && !player.readyToBet)
                {
                    player.ReadyToBet();
                }
            }
        }
    }
}
