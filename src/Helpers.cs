/*
 * Provides static lookups that find scene objects by tag and return a component from them, plus a
 * platform-tag test and a macOS check. Each call runs a new tag search with no caching, so its
 * result reflects the scene at the moment of the call.
 */
using UnityEngine;
using System.Collections.Generic;

public class Helpers : MonoBehaviour {

    public static bool GameObjectIsPlatformy(GameObject obj)
    {
        // The test uses exact tag equality against the three platform tags in Constants.
        return obj.tag == Constants.TAG_GROUND ||
               obj.tag == Constants.TAG_PLATFORM_NORMAL ||
               obj.tag == Constants.TAG_PLATFORM_ONE_WAY;
    }

    public static Goal GetGoal ()
    {
        // This is the only lookup here that handles a missing object, by returning null, and
        // InteractionResolver checks for that null before using a goal.
        GameObject GoalObj = GameObject.FindWithTag(Constants.TAG_REAL_GOAL);
        if (GoalObj != null)
        {
            Goal goal = GoalObj.GetComponent<Goal>();
            return goal;
        }
        else
        {
            return null;
        }
    }

    public static List<Player> GetPlayers()
    {
        // Each call allocates a new list, and an object tagged Player that has no Player component
        // adds a null entry.
        GameObject[] playerObjs = GameObject.FindGameObjectsWithTag(Constants.TAG_PLAYER);
        List<Player> players = new List<Player>();
        foreach (GameObject playerObj in playerObjs)
        {
            players.Add(playerObj.GetComponent<Player>());
        }
        return players;
    }

    public static TeamArea GetTeamArea1 ()
    {
        GameObject teamAreaObj = GameObject.FindWithTag (Constants.TAG_TEAM_AREA_1);
        // If no object has the tag, teamAreaObj is null and the GetComponent call throws a
        // NullReferenceException. The lookups below behave the same way.
        TeamArea teamArea = teamAreaObj.GetComponent<TeamArea>();
        return teamArea;
    }

    public static TeamArea GetTeamArea2 ()
    {
        GameObject teamAreaObj = GameObject.FindWithTag (Constants.TAG_TEAM_AREA_2);
        TeamArea teamArea = teamAreaObj.GetComponent<TeamArea>();
        return teamArea;
    }

    public static Kamisama GetKamisama ()
    {
        GameObject kamisamaObj = GameObject.FindWithTag(Constants.TAG_KAMISAMA);
        Kamisama kamisama = kamisamaObj.GetComponent<Kamisama>();
        return kamisama;
    }

    public static Spawner GetSpawner ()
    {
        // Spawner, GameState and InteractionResolver are all read from the same Kamisama-tagged
        // object.
        GameObject kamisamaObj = GameObject.FindWithTag(Constants.TAG_KAMISAMA);
        Spawner spawner = kamisamaObj.GetComponent<Spawner>();
        return spawner;
    }

    public static GameState GetGameState ()
    {
        GameObject kamisamaObj = GameObject.FindWithTag(Constants.TAG_KAMISAMA);
        GameState gameState = kamisamaObj.GetComponent<GameState>();
        return gameState;
    }

    public static InteractionResolver GetInteractionResolver ()
    {
        GameObject kamisamaObj = GameObject.FindWithTag(Constants.TAG_KAMISAMA);
        InteractionResolver interactionResolver = kamisamaObj.GetComponent<InteractionResolver>();
        return interactionResolver;
    }

    public static GUISystem GetGUISystem ()
    {
        GameObject guiSystemObj = GameObject.FindWithTag(Constants.TAG_GUI_SYSTEM);
        GUISystem guiSystem = guiSystemObj.GetComponent<GUISystem>();
        return guiSystem;
    }

    public static MainCameraControl GetCameraControl ()
    {
        GameObject cameraObj = GameObject.FindWithTag(Constants.TAG_MAIN_CAMERA);
        MainCameraControl cameraControl = cameraObj.GetComponent<MainCameraControl>();
        return cameraControl;
    }

    public static BackgroundCameraControl GetBackgroundCameraControl ()
    {
        GameObject cameraObj = GameObject.FindWithTag(Constants.TAG_BACKGROUND_CAMERA);
        BackgroundCameraControl cameraControl = cameraObj.GetComponent<BackgroundCameraControl>();
        return cameraControl;
    }

    public static bool IsOSX()
    {
        // The check is true in both the macOS editor and a standalone macOS build.
        return ( (Application.platform == RuntimePlatform.OSXEditor) ||
                 (Application.platform == RuntimePlatform.OSXPlayer) );
    }
}
