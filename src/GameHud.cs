/*
 * Runs the in-game HUD. Each frame it hides every element, then shows again only those the current
 * HudState calls for, so callers only need to switch state with ChangeToState. Team and per-player
 * scores come in through the SetNew methods and count up on screen from the last value shown to
 * the new one. The HUD also moves the game forward: it ends the countdown after five seconds and
 * ends the match from the closing screen.
 */
using UnityEngine;

public class GameHud : BaseGuiScreen
{
    public enum HudState {
        None,
        Outside,
        WaitingForJoining,
        WaitingForBets,
        WaitingForTeaming,
        Countdown,
        During,
        Closing,
        MatchEnd
    }
    private HudState hudState;

    /// <summary>
    /// Time.time when the current state began. Every timed element (countdown, team prompt,
    /// instructions, closing delay) is measured from it.
    /// </summary>
    private float timeForCurrentHudState;
    public void ChangeToState(HudState newState)
    {
        timeForCurrentHudState = Time.time;
        hudState = newState;
    }

    /// <summary>
    /// Each team score keeps the value last shown (stored), the latest value (actual) and the time
    /// it was set. Update counts between the two over timeToEach.
    /// </summary>
    private int storedScore1;
    private int actualScore1;
    private float timeScoreSet1;

    private int storedScore2;
    private int actualScore2;
    private float timeScoreSet2;

    /// <summary>
    /// All four player scores share one timestamp, so setting any one player's score restarts the
    /// count-up for all four.
    /// </summary>
    private float timePlayerScoresSet;
    private int storedPlayerScore1;
    private int actualPlayerScore1;
    private int storedPlayerScore2;
    private int actualPlayerScore2;
    private int storedPlayerScore3;
    private int actualPlayerScore3;
    private int storedPlayerScore4;
    private int actualPlayerScore4;

    private void Awake()
    {
        ChangeToState(HudState.None);

        // Seeds player scores from the existing models. Stored values start at zero, so these
        // scores count up from zero when first shown.
        foreach (PlayerModel model in PlayerModel.All()) {
            SetNewPlayerScore(model.playerNum, model.points);
        }
    }

    public void SetNewScore1(int newScore)
    {
        actualScore1 = newScore;
        timeScoreSet1 = Time.time;
    }

    public void SetNewScore2(int newScore)
    {
        actualScore2 = newScore;
        timeScoreSet2 = Time.time;
    }

    public void SetNewPlayerScore(int playerNum, int newScore)
    {
        // Player numbers other than 1 to 4 change no score, but the shared timestamp is still
        // reset.
        if (playerNum == 1) { actualPlayerScore1 = newScore; }
        else if (playerNum == 2) { actualPlayerScore2 = newScore; }
        else if (playerNum == 3) { actualPlayerScore3 = newScore; }
        else if (playerNum == 4) { actualPlayerScore4 = newScore; }
        timePlayerScoresSet = Time.time;
    }

    public GUIText join;
    public GUIText betX;
    public GUIText betB;
    public GUIText chooseATeam;
    public GUIText countdown;
    public GUIText equalTeams;
    public GUIText instructions;

    public GUITexture controls;

    public GUIText team1Label;
    public GUIText team2Label;

    public GUIText team1Score;
    public GUIText team2Score;

    public GUIText winningTeam;

    public GUIText p1ScoreLabel;
    public GUIText p2ScoreLabel;
    public GUIText p3ScoreLabel;
    public GUIText p4ScoreLabel;

    private void Update() {
        GameState gameState = Helpers.GetGameState();
        float timeToEach = 0.5F;
        float timeToEachPlayer = 2.0F;

        float timeInCurrentState = Time.time - timeForCurrentHudState;
        float timeElapsedPlayerScores = Time.time - timePlayerScoresSet;

        // After the count-up window ends, stored catches up to actual, so the next change counts
        // from the value now on screen.
        if (storedScore1 != actualScore1 && Time.time - timeScoreSet1 >= timeToEach)
        {
            storedScore1 = actualScore1;
        }

        if (storedScore2 != actualScore2 && Time.time - timeScoreSet2 >= timeToEach)
        {
            storedScore2 = actualScore2;
        }

        if (storedPlayerScore1 != actualPlayerScore1 && timeElapsedPlayerScores >= timeToEachPlayer)
        {
            storedPlayerScore1 = actualPlayerScore1;
        }
        if (storedPlayerScore2 != actualPlayerScore2 && timeElapsedPlayerScores >= timeToEachPlayer)
        {
            storedPlayerScore2 = actualPlayerScore2;
        }
        if (storedPlayerScore3 != actualPlayerScore3 && timeElapsedPlayerScores >= timeToEachPlayer)
        {
            storedPlayerScore3 = actualPlayerScore3;
        }
        if (storedPlayerScore4 != actualPlayerScore4 && timeElapsedPlayerScores >= timeToEachPlayer)
        {
            storedPlayerScore4 = actualPlayerScore4;
        }

        /* JOIN */
        ShowObject(join, false);
        ShowObject(equalTeams, false);
        // The join prompt appears in the three waiting states, and only while fewer than four
        // players have joined.
        if (hudState == HudState.WaitingForJoining || hudState == HudState.WaitingForBets || hudState == HudState.WaitingForTeaming)
        {
            if (gameState.NumPlayers() < 4)
            {
                ShowObject(join, true);
            }

            if (Constants.FeatureFlag("FLAG_EQUAL_TEAM_ENFORCE"))
            {
                ShowObject(equalTeams, true);
            }
        }

        /* Bet X / Bet B */
        ShowObject(betX, false);
        ShowObject(betB, false);
        if (hudState == HudState.WaitingForBets)
        {
            ShowObject(betX, true);
            ShowObject(betB, true);
        }

        /* CONTROLS */
        ShowObject(controls, false);
        if (hudState == HudState.WaitingForJoining ||
            hudState == HudState.WaitingForBets ||
            hudState == HudState.WaitingForTeaming ||
            hudState == HudState.Countdown)
        {
            ShowObject(controls, true);
        }

        /* CHOOSE A TEAM */
        ShowObject(chooseATeam, false);
        // The team prompt stays hidden for the first five seconds of team selection.
        if (hudState == HudState.WaitingForTeaming && timeInCurrentState > 5)
        {
            ShowObject(chooseATeam, true);
        }

        /* COUNTDOWN */
        ShowObject(countdown, false);
        if (hudState == HudState.Countdown)
        {
            // Counts down 5, 4, 3, 2, 1 as whole seconds pass. For example, 2.3 s in shows 3.
            int countdownNumber = 5 - (int)timeInCurrentState;
            countdown.text = "<b>" + countdownNumber.ToString() + "</b>";
            // Each digit pulses. During the first quarter second of every second the factor falls
            // from 1 to 0, shrinking the font from 144 to 48, and it then stays at 48. At 0.1 s
            // the factor is 1 - 0.4 = 0.6, giving size 48 + 57 = 105.
            float unitTime = timeInCurrentState % 1;
            if (unitTime > 0.25F)
            {
                unitTime = 0;
            }
            else
            {
                unitTime = 1 - unitTime*4;
            }
            countdown.fontSize = 48 + (int)(96 * unitTime);
            // At five seconds the game state is told the countdown is over, and no zero is shown.
            if (timeInCurrentState >= 5)
            {
                gameState.EndCountdown();
            }
            else
            {
                ShowObject(countdown, true);
            }
        }

        /* TEAMS */
        ShowObject(team1Label, false);
        ShowObject(team2Label, false);
        ShowObject(team1Score, false);
        ShowObject(team2Score, false);

        if (hudState == HudState.WaitingForJoining ||
            hudState == HudState.WaitingForTeaming ||
            hudState == HudState.Outside ||
            hudState == HudState.During ||
            hudState == HudState.Countdown)
        {
            ShowObject(team1Label, true);
            ShowObject(team2Label, true);

            // The score counts up linearly from stored to actual over timeToEach, then shows
            // actual. For example, stored 2, actual 6 and 0.25 s elapsed gives 2 + (int)(0.5 * 4)
            // = 4.
            int displayScore1 = actualScore1;
            float timeElapsed = Time.time - timeScoreSet1;
            if (timeElapsed < timeToEach)
            {
                displayScore1 = storedScore1 + (int)((timeElapsed / timeToEach) * (actualScore1 - storedScore1));
            }
            team1Score.text = "<b>" + displayScore1.ToString() + "</b>";
            ShowObject(team1Score, true);

            int displayScore2 = actualScore2;
            timeElapsed = Time.time - timeScoreSet2;
            if (timeElapsed < timeToEach)
            {
                displayScore2 = storedScore2 + (int)((timeElapsed / timeToEach) * (actualScore2 - storedScore2));
            }
            team2Score.text = "<b>" + displayScore2.ToString() + "</b>";
            ShowObject(team2Score, true);
        }

        /* INSTRUCTIONS */
        ShowObject(instructions, false);
        // Instructions are shown only during the first two seconds of play.
        if (hudState == HudState.During && timeInCurrentState <= 2)
        {
            ShowObject(instructions, true);
        }

        /* WINNING TEAM */
        ShowObject(winningTeam, false);
        ShowObject(p1ScoreLabel, false);
        ShowObject(p2ScoreLabel, false);
        ShowObject(p3ScoreLabel, false);
        ShowObject(p4ScoreLabel, false);
        if (hudState == HudState.Closing) {
            ShowObject(winningTeam, true);

            TeamState winningTeamState = gameState.WinningTeam();
            this.winningTeam.color = winningTeamState.RepresentativeColor();
            this.winningTeam.text = "<b>" + winningTeamState.shortName + " WINS!</b>";

            // Per-player tallies use the same count-up, but over two seconds instead of half a
            // second.
            if (Constants.FeatureFlag("FLAG_ENABLE_BETTING")) {
                int displayPlayerScore1 = actualPlayerScore1;
                if (timeElapsedPlayerScores < timeToEachPlayer)
                {
                    displayPlayerScore1 = storedPlayerScore1 + (int)((timeElapsedPlayerScores / timeToEachPlayer) * (actualPlayerScore1 - storedPlayerScore1));
                }
                p1ScoreLabel.text = "P1: " + displayPlayerScore1.ToString();
                ShowObject(p1ScoreLabel, true);

                int displayPlayerScore2 = actualPlayerScore2;
                if (timeElapsedPlayerScores < timeToEachPlayer)
                {
                    displayPlayerScore2 = storedPlayerScore2 + (int)((timeElapsedPlayerScores / timeToEachPlayer) * (actualPlayerScore2 - storedPlayerScore2));
                }
                p2ScoreLabel.text = "P2: " + displayPlayerScore2.ToString();
                ShowObject(p2ScoreLabel, true);

                int displayPlayerScore3 = actualPlayerScore3;
                if (timeElapsedPlayerScores < timeToEachPlayer)
                {
                    displayPlayerScore3 = storedPlayerScore3 + (int)((timeElapsedPlayerScores / timeToEachPlayer) * (actualPlayerScore3 - storedPlayerScore3));
                }
                p3ScoreLabel.text = "P3: " + displayPlayerScore3.ToString();
                ShowObject(p3ScoreLabel, true);

                int displayPlayerScore4 = actualPlayerScore4;
                if (timeElapsedPlayerScores < timeToEachPlayer)
                {
                    displayPlayerScore4 = storedPlayerScore4 + (int)((timeElapsedPlayerScores / timeToEachPlayer) * (actualPlayerScore4 - storedPlayerScore4));
                }
                p4ScoreLabel.text = "P4: " + displayPlayerScore4.ToString();
                ShowObject(p4ScoreLabel, true);
            }

            // Confirm ends the match only after five seconds on the closing screen. After ten
            // seconds the match ends regardless.
            if ((ConfirmIsPressed() && timeInCurrentState > 5) || timeInCurrentState > 10) { gameState.EndMatch(); }
        }
    }

    /// <summary>
    /// Reads the confirm flag from the GUI system's most recent input, from any source.
    /// </summary>
    private bool ConfirmIsPressed() {
        return Helpers.GetGUISystem().mostRecentInput.any.confirm;
    }
}
