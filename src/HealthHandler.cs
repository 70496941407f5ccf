/*
 * Tracks each player's health in a static dictionary and applies damage, healing, stun, slow and
 * revive through RPCs sent to every peer, so each peer applies the same change. Init must run
 * first: it creates the dictionary and captures the instance and network view that the static
 * methods rely on. RetrieveHealths then attaches the health GUIs and fills in starting healths.
 * Every health change is clamped between zero and the player's starting health. At zero the
 * monster's death hands the win to the investigators, while other deaths are counted until the
 * monster wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class HealthHandler : MonoBehaviour {
	
	/// <summary>
	/// Counts deaths of non-monster players only. Init resets it and each revive takes one off.
	/// </summary>
	private static int numDeaths = 0;

	/// <summary>
	/// Null until Init runs. Indexing a Player that has no entry throws KeyNotFoundException, so
	/// RetrieveHealths must fill it before damage or healing arrives.
	/// </summary>
	public static Dictionary<Player, int> playerHealths = null;

	private static bool activated = false;

	/// <summary>
	/// Captured in Init. The static senders below all go through it.
	/// </summary>
	private static NetworkView networking;

	public Texture heart, heartThreeQuarters, heartOneHalf, heartOneQuarter, heartEmpty;
	public int heartWidth = 60;
	public GUIStyle myGUIStyle;

	/// <summary>
	/// Keys run from "p1" to "p5". heartWidth*4 leaves room for four hearts, so with a width of
	/// 1920 and heartWidth 60, p2's x is 1920 - 192 - 240 = 1488.
	/// </summary>
	private Dictionary<string, Vector2> heartContainerPositions;

	/// <summary>
	/// Set in Init so the static RetrieveHealths can reach the instance method GuiStart.
	/// </summary>
	private static HealthHandler instance;

	public static bool hpBalancingMode;

	public void Init () {
		Debug.Log ("Health Handler Init");
		playerHealths = new Dictionary<Player, int> ();
		numDeaths = 0;
		instance = this;
		networking = networkView;
	}

	private void GuiStart () {

		foreach(Player player in GlobalData.GetPlayers()) {

			// AddComponent adds a new component on each call, so calling GuiStart twice gives a
			// player two health GUIs.
			PlayerHealthGui healthGui = player.gameObject.AddComponent<PlayerHealthGui>();
			healthGui.player = player; 
		}

		// Needs a MonsterHealthGui on this same GameObject.
		gameObject.GetComponent<MonsterHealthGui>().enabled = true;
		gameObject.GetComponent<MonsterHealthGui>().Init ();
	}

	private void GuiInit ()
	{
		// Positions are worked out from the screen size at the moment of the call.
		int xMax = Screen.width; 
		int yMax = Screen.height;

		heartContainerPositions = new Dictionary<string, Vector2>();
		heartContainerPositions.Add("p1", new Vector2(Mathf.RoundToInt(xMax * 0.1f), Mathf.RoundToInt(yMax * 0.1f)));
		heartContainerPositions.Add("p2", new Vector2(xMax - Mathf.RoundToInt(xMax * 0.1f) - heartWidth*4, Mathf.RoundToInt(yMax * 0.1f)));
		heartContainerPositions.Add("p3", new Vector2(Mathf.RoundToInt(xMax * 0.1f),  yMax - Mathf.RoundToInt(yMax * 0.1f)- heartWidth));
		heartContainerPositions.Add("p4", new Vector2(xMax - Mathf.RoundToInt(xMax * 0.1f) - heartWidth*4, yMax - Mathf.RoundToInt(yMax * 0.1f)- heartWidth));
		heartContainerPositions.Add("p5", new Vector2(Mathf.RoundToInt(xMax * 0.1f), Mathf.RoundToInt(yMax * 0.1f)));
	}

	public static void RetrieveHealths () {
		instance.GuiStart ();
		foreach(Player player in GlobalData.GetPlayers()) {
			playerHealths[player] = player.GetStartingHealth();
		}

		// Takes the last index as the monster, as drawMonsterHealthPercentage also does. Every
		// earlier index gets the host's player value.
		if (hpBalancingMode) {
			//set the heart containers manualy to a value set from host
			for (int i = 0; i < playerHealths.Count - 1; i++) {
				playerHealths[GlobalData.GetPlayerObjFromIndex(i)] = GlobalData.playerHealth;
			}
			playerHealths[GlobalData.GetPlayerObjFromIndex(playerHealths.Count - 1)] = GlobalData.monsterHealth;
		}
	
		activated = true;
	}

	public static void PlayerDamaged (Player player, int damage) {
		
		// RPCMode.All includes the sender, so the local health also changes through
		// PlayerDamagedInternal rather than directly.
		networking.RPC ("PlayerDamagedInternal", RPCMode.All, player.GetPlayerId (), damage);
	
	}

	public static void PlayerDamagedPercentage( Player player, int percentage) {
		// The percentage is the share of health that remains. With health 8 and percentage 25, the
		// damage is ceil(8 × 0.75) = 6, which leaves 2.
		int damage = Mathf.CeilToInt(GetHealth(player) * (1f - percentage/100f));
		Debug.Log("()()()()() Doing percentage damage " + damage);

		networking.RPC ("PlayerDamagedInternal", RPCMode.All, player.GetPlayerId (), damage);

	}

	[RPC]
	public void PlayerDamagedInternal (string playerId, int damage) {
		
		// Runs on every peer. The player is found by id, and damage is applied as a negative
		// change.
		HealthChange (GlobalData.GetPlayerObjFromId (playerId), -damage);
	
	}

	public static void PlayerHeal (Player player, int healAmount) {

		networking.RPC ("PlayerHealInternal", RPCMode.All, player.GetPlayerId (), healAmount);

	}

	[RPC]
	public void PlayerHealInternal (string playerId, int healAmount) {

		HealthChange (GlobalData.GetPlayerObjFromId (playerId), healAmount);
	
	}

	public static void PlayerStunned ( Player player, float duration){
		networking.RPC("PlayerStunnedInternal", RPCMode.All, player.GetPlayerId(), duration);
	}

	[RPC]
	public void PlayerStunnedInternal ( string playerId, float duration){
		GlobalData.GetPlayerObjFromId(playerId).Stun(duration);
	}

	public static void PlayerSlowed ( Player player, float duration, float speedMod){
		networking.RPC("PlayerSlowedInternal", RPCMode.All, player.GetPlayerId(), duration, speedMod);
	}

	[RPC]
	public void PlayerSlowedInternal ( string playerId, float duration, float speedMod){
		GlobalData.GetPlayerObjFromId(playerId).Slow(duration, speedMod);
	}

	private static void HealthChange (Player player, int change) {
		// With health 3 and damage 5, the result is Clamp(-2, 0, max) = 0, which leads to
		// PlayerDied. Healing can never go above the starting health.
		playerHealths[player] = Mathf.Clamp(playerHealths[player] + change, 0, player.GetStartingHealth());
		HealthCheck (player);
	}

	private static void HealthCheck (Player player) {
		if (playerHealths[player] <= 0) {
			PlayerDied(player);
		}
	}

	private static void PlayerDied (Player player) {

		if (player == GlobalData.GetMonster()) {
			GlobalData.SetWinner("The Investigators");
			EndGame();
		}
		else {
			player.Die();
			numDeaths++;
			// With four entries (three investigators and the monster), the monster wins once
			// numDeaths reaches 3. Revives lower the count again.
			if (numDeaths >= playerHealths.Count - 1) {
				GlobalData.SetWinner("The Monster");
				EndGame();
			}
		}
	}
	
	public static void PlayerRevived (Player player) {
		networking.RPC ("PlayerReviveInternal", RPCMode.All, player.GetPlayerId ());
	}
	
	[RPC]
	public void PlayerReviveInternal (string playerId) {
		Debug.Log("REVIVING " + playerId + " at time " + Time.time);
		GlobalData.GetPlayerObjFromId(playerId).Revive();
		// Lets a player who is revived and dies again count toward the monster's win once more.
		numDeaths--;
	}

	public static int GetHealth (Player player) {

		return playerHealths[player];
	}

	public static void ArtifactGameEnding () {
		// Kills the monster only if its current health is 100 or less.
		PlayerDamaged (GlobalData.GetMonster (), 100);
	}

	private static void EndGame() {
		// Needs a DramaticEnding component on the monster.
		GlobalData.GetMonster ().GetComponent<DramaticEnding> ().BeginingOfTheEnd ();
	}
	
	private void OnGUI () {
	}

	private void drawHeartMeter(Vector2 position, int hp) {

		int x = (int)position.x;

		// hp is counted in quarter hearts. With hp 10, two full hearts are drawn and then, since
		// 10 % 4 = 2, one half heart.
		for(int i=0 ; i<Mathf.Floor(hp/4); i++) {
			GUI.Box(new Rect(x,position.y,heartWidth,heartWidth), heart, myGUIStyle );
			x += heartWidth;
		}
		// A remainder of 0 draws nothing more.
		switch(hp%4) {
			case 3:
			GUI.Box(new Rect(x,position.y,heartWidth,heartWidth), heartThreeQuarters, myGUIStyle );
			x += heartWidth;
			break;
			case 2:
			GUI.Box(new Rect(x,position.y,heartWidth,heartWidth),heartOneHalf, myGUIStyle );
			x += heartWidth;
			break;
			case 1:
			GUI.Box(new Rect(x,position.y,heartWidth,heartWidth), heartOneQuarter, myGUIStyle );
			x += heartWidth;
			break;
		}
	}

	private void drawMonsterHealthPercentage() {
		//hp / max * 100 = %
		float percentage = (float) playerHealths[GlobalData.GetPlayerObjFromIndex(playerHealths.Count - 1)] / GlobalData.GetMonster().GetStartingHealth();
		percentage *= 100;

		GUI.Label(new Rect(Screen.width/2 - 150, 40, 300, 100), "Monster's Health", myGUIStyle);
		GUI.Label(new Rect(Screen.width/2 - 150, 70, 300, 100), percentage + "%", myGUIStyle);

		//draw number of evil artifacts left to destory
		GUI.Label(new Rect(Screen.width/2 - 150, 100, 300, 100), "Evil Artifacts: " + ItemHandler.CheckNumberOfEvilArtifactsRemaining(), myGUIStyle);
	}

}
