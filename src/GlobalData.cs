using UnityEngine;
using System.Collections.Generic;


public static class GlobalData 
{
	public static Dictionary<string, Player> players;
	public static string serverIP;

    /// <summary>
    /// Players must be keyed by these ids, filled from p1 with no gaps, because index lookups go
    /// through this array.
    /// </summary>
    public static string[] playerIds = new string[] { "p1", "p2", "p3", "p4", "p5" };
    public static bool initialized = false;
	public enum Tags
    {
        WeaponHandler,
        InputHandler,
        HealthHandler,
        MinionHandler,
        HouseGenerator,
        ItemSpawner,
        StateManager,
        NetworkInit,
        MultiplayerCamera,
        Player,
        ItemHandler,
        Monster,
        MusicHandler,
        DataPackage,
        SceneHandler,
        AudioHandler,
        DebugHandler,
        GuiHandler,
		NetworkRoot,
    }
	
	public static GameObject monsterPrefab;
	
	public static float masterVolume;
	public static bool mute;

    /// <summary>
    /// These are defaults until SetGameValues runs.
    /// </summary>
    public static int monsterHealth = 16;
    public static int playerHealth = 16;
    public static float monsterSpeed = 5;
    public static float playerSpeed = 5;
	
	public static int numberOfInvestigators = 4;
	public static string winner = "Nobody";
	
	
	public static int numberOfEvilArtifacts = 3;
	public static int artifactHealthPerInvestigator = 15;

    public static void InitializeGlobalData()
    {
        Debug.Log("Global Data Initialized");
        // players is null until this runs; calling it again drops all added players.
        players = new Dictionary<string, Player>();
        initialized = true;
    }

    public static void SetGameValues(int monsterHealth, int playerHealth, float monsterSpeed, float playerSpeed)
    {
        GlobalData.monsterHealth = monsterHealth;
        GlobalData.playerHealth = playerHealth;
        GlobalData.monsterSpeed = monsterSpeed;
        GlobalData.playerSpeed = playerSpeed;
    }

    //adds a player to the array of players in the player dictionary should only be used at the start
	public static void AddPlayers(Player[] players)
    {
		for( int i =0; i < players.Length; i ++ )
		{
			AddToPlayersDict(players[i]); 
		}
    }


        

    public static void AddToPlayersDict(Player player)
    {
        // A repeated id overwrites the earlier player instead of throwing.
        players[player.GetPlayerId()] = player;
        Debug.Log(player.gameObject.name + " was added to the global data class");
    }

    //gets the players as an array of gameobjects
    public static Player[] GetPlayers()
    {
        // With N players, p1 to pN must all exist or the lookup throws KeyNotFoundException.
        Player[] playerArray = new Player[(players.Count)];
        for (int i = 0; i < players.Count; i++)
            playerArray[i] = players[playerIds[i]];
        return playerArray;
    }

    //gets every player but the last
	public static Player[] GetInvestigators()
	{
		// The monster is always the last player, e.g. p5 of 5. With no players the array size is
		// -1 and this throws.
		Player[] inv = new Player[(players.Count)-1];
        for (int i = 0; i < (players.Count)-1; i++)
        	inv[i] = GetPlayerObjFromIndex(i);
        	
        return inv;
		
	}
	
    //gets the last player
    public static Player GetMonster()
    {
        return GetPlayerObjFromIndex((players.Count) - 1);
    }

    //gets a player id string from an index
    public static string GetPlayerIdFromIndex(int index)
    {
        return playerIds[index];
    }

    //returns player object from the player dictionary using the id string
    public static Player GetPlayerObjFromId(string id)
    {
        return players[id];
    }

    //returns a player object from the player dictionary using an index
	public static Player GetPlayerObjFromIndex(int index)
    {
        return players[playerIds[index]];
    }
    
    public static bool PlayerIndexExists(int index)
    {
    	// The index must be below both the id count and the player count.
    	if(index <= playerIds.Length-1 && index <= players.Count-1)
    	return true;
    	
    	return false;
    }

	
	//Returns the game GameObject of a specific tag
	public static GameObject Get(Tags tag)
    {
        // The enum name must match a Unity tag exactly; the result is null when no active object
        // carries it.
        return GameObject.FindGameObjectWithTag(tag.ToString());
    }
	
	//sets the winner
	public static void SetWinner(string newWinner)
	{
		winner = newWinner;
	}
	
	public static void SetNumberOfInvestigators(int num)
	{
		// Clamped to 1 to 4.
		num = Mathf.Clamp(num,1,4);
		numberOfInvestigators = num;
	}

    public static void SetMonster(GameObject monster)
    {
        monsterPrefab = monster;
    }

	public static GameObject GetMonsterPrefab()
    {
        return monsterPrefab;
    }
	
	public static int GetStartingArtifactHealth()
	{
		// For example, 4 investigators * 15 = 60.
		return numberOfInvestigators * artifactHealthPerInvestigator;
	}
}
