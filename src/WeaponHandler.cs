/*
 * Keeps one network-synchronised list of weapon instances and hands them to players, pickups and
 * the GUI. Public static entry points send RPCs to every peer through the NetworkView captured in
 * Init. The matching Internal handlers find weapons by their position in allWeapons, so every peer
 * must build that list in the same order. Init must run first, since it fills the prefab table and
 * the screen positions OnGUI uses. Giving a weapon disables its pickup and attaches it to a
 * player, and a swap drops the held weapon where the pickup lay.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponHandler : MonoBehaviour {
	
	/// <summary>
	/// Static, so shared by every instance; a weapon's index here is what RPCs pass to identify it.
	/// </summary>
	private static List <Weapon> allWeapons;
	/// <summary>
	/// Maps weapon id to prefab and is filled by Init from both inspector arrays.
	/// </summary>
	private static Dictionary<string, Weapon> prefabDict;
	public Weapon[] weaponPrefabs; //store weapon prefabs from unity inspector
	public Weapon[] monsterWeaponPrefabs; //store weapon prefabs from unity inspector
	/// <summary>
	/// Holds only ids from weaponPrefabs, in array order, so random spawns never pick a monster
	/// weapon.
	/// </summary>
	private static string[] weaponPrefabIds; //ids used to check which kind of weapon pickup to spawn
	
	public int ammoHeight = 30;
	/// <summary>
	/// Keyed by player id, p1 to p5; OnGUI draws the swap ability icon at these points.
	/// </summary>
	public Dictionary <string, Vector2> ammoPositions;
	public Dictionary <string, Vector2> abilityPositions;
	
	// Texture references used for GUI
	public Texture batIcon;
	public Texture pistolIcon;
	public Texture saberIcon;
	public Texture shotgunIcon;
	public Texture machinegunIcon;
	public Texture batIconBW;
	public Texture pistolIconBW;
	public Texture saberIconBW;
	public Texture shotgunIconBW;
	public Texture machinegunIconBW;
	
	public Texture secondSight;
	public Texture secondSightBW;
	public Texture inscribeCross;
	public Texture inscribeCrossBW;
	public Texture detect;
	public Texture detectBW;
	public Texture photoFlash;
	public Texture photoflashBW;
	
	public Texture wolfCharge;
	public Texture wolfChargeBW;
	public Texture wolfHowl;
	public Texture wolfHowlBW;
	
	public Texture bansheePhase;
	public Texture bansheePhaseBW;
	public Texture bansheeScream;
	public Texture bansheeScreamBW;
	
	public Texture draculaHypno;
	public Texture draculaHypnoBW;
	public Texture draculaDark;
	public Texture draculaDarkBW;
	
	public Texture2D abilityTexture;
	
	// GUI Vars
	public int iconWidth;
	public int ammoWidth;
	public GUIStyle myGUIStyle;
	public GUIStyle myGUIWhite;
	
	private static NetworkView networking;
	private static Dictionary<string,int> ch;
		
	/// <summary>
	/// Must run before any static method here, because it creates the static collections and
	/// captures the NetworkView they send through.
	/// </summary>
	public void Init(){
		allWeapons = new List<Weapon>();
		prefabDict = new Dictionary<string, Weapon>();
		
		weaponPrefabIds = new string[weaponPrefabs.Length];
		
		//store one of every weapon type in the prefab dictionary
		for (int i = 0; i < weaponPrefabs.Length; ++i){
			Weapon weapon = weaponPrefabs[i];
			// A duplicate id keeps the later prefab in the table but appears twice in
			// weaponPrefabIds, doubling its random-spawn chance.
			prefabDict[weapon.id] = weapon;
			weaponPrefabIds[i] = weapon.id;			
		}
		
		// Monster prefabs are added afterwards, so one sharing an id with a weapon prefab replaces
		// it in the table.
		foreach(Weapon monsterWeapon in monsterWeaponPrefabs)
		{
			prefabDict[monsterWeapon.id] = monsterWeapon;	
		}
		
		networking = networkView;
		
		GuiInit ();
	}
	
	// This happens after Init()
	void GuiInit(){
		// Example with a 1000x800 screen and iconWidth 64: offset is 96, p1 ammo sits at (196,
		// 122), p1 ability at (100, 122), p2 ability at (740, 122) and p3 rows at y 614.
		int width = Screen.width;
		int height = Screen.height;
		int offset = Mathf.RoundToInt(iconWidth * 1.5f);
		int ammoOffset = 42; //the number at the end of the icons
		
		ammoPositions = new Dictionary<string, Vector2>();
		ammoPositions.Add("p1", new Vector2(Mathf.RoundToInt(width * 0.1f) + offset, ammoOffset + Mathf.RoundToInt(height * 0.1f)));
		ammoPositions.Add("p2", new Vector2(width - iconWidth - Mathf.RoundToInt(width * 0.1f), ammoOffset + Mathf.RoundToInt(height * 0.1f)));
		ammoPositions.Add("p3", new Vector2(Mathf.RoundToInt(width * 0.1f) + offset, height - ammoOffset - iconWidth - Mathf.RoundToInt(height * 0.1f)));
		ammoPositions.Add("p4", new Vector2(width - iconWidth - Mathf.RoundToInt(width * 0.1f), height - ammoOffset - iconWidth - Mathf.RoundToInt(height * 0.1f)));
		// p5 reuses p1's position.
		ammoPositions.Add("p5", new Vector2(Mathf.RoundToInt(width * 0.1f) + offset, ammoOffset + Mathf.RoundToInt(height * 0.1f)));
		
		abilityPositions = new Dictionary<string, Vector2>();
		abilityPositions.Add("p1", new Vector2(Mathf.RoundToInt(width * 0.1f), ammoOffset + Mathf.RoundToInt(height * 0.1f)));
		abilityPositions.Add("p2", new Vector2(width - iconWidth - offset - Mathf.RoundToInt(width * 0.1f), ammoOffset + Mathf.RoundToInt(height * 0.1f)));
		abilityPositions.Add("p3", new Vector2(Mathf.RoundToInt(width * 0.1f), height - ammoOffset - iconWidth - Mathf.RoundToInt(height * 0.1f)));
		abilityPositions.Add("p4", new Vector2(width - iconWidth - offset - Mathf.RoundToInt(width * 0.1f), height - ammoOffset - iconWidth - Mathf.RoundToInt(height * 0.1f)));
		abilityPositions.Add("p5", new Vector2(Mathf.RoundToInt(width * 0.1f), ammoOffset + Mathf.RoundToInt(height * 0.1f)));
	}
	
	//gives the pistol and the bat to all the investigators and
	//the starting weapon to the monster
	public void GiveStartingWeapons () {
		// Each investigator gets a PlayerAbilityGui, a handgun as current weapon and a baseball
		// bat as secondary; each create RPC is sent before the give RPC that uses its index.
		foreach(Player player in GlobalData.GetInvestigators()){
			PlayerAbilityGui ability = player.gameObject.AddComponent<PlayerAbilityGui>();
			ability.player = player;
			ability.abilityTexture = this.abilityTexture;
			
			int weaponIndex = CreateWeapon("handgun");
			GivePlayerWeapon (player.GetPlayerId(), weaponIndex);
			
			int secondaryWeaponIndex = CreateWeapon("baseballBat");
			GivePlayerSecondaryWeapon (player.GetPlayerId(), secondaryWeaponIndex);
		}

		int monsterWeaponIndex = GetMonsterWeapon();
		GivePlayerWeapon (GlobalData.GetMonster().GetPlayerId (), monsterWeaponIndex);	
	}
	
	private static int GetMonsterWeapon () {
		return CreateWeapon(GlobalData.GetMonster().GetStartingWeaponName());
	}
	
	//gets the index of the newly created weapon
	private static int CreateWeapon(string weaponId){
		// The count before the create RPC is the slot CreateWeaponInternal fills. If the id is
		// unknown, nothing is appended and that slot goes to the next weapon created.
		int index = allWeapons.Count;
		networking.RPC("CreateWeaponInternal", RPCMode.All, weaponId);
		return index;
	}	
	
	[RPC]
	// Weapon added by reference
	void CreateWeaponInternal(string weaponId){
		Weapon prefab;
		// A null or unknown id leaves the list unchanged.
		if(weaponId == null || !prefabDict.TryGetValue(weaponId, out prefab))
			return;
		// Clones the prefab's GameObject, initialises the copy and appends it at the index
		// CreateWeapon returned.
		Weapon newWeapon = ((GameObject)Object.Instantiate(prefab.gameObject)).GetComponent<Weapon>();
		newWeapon.Init();
		allWeapons.Add (newWeapon);
	}
	
	//passes the player id of the player the weapon will belong to
	//and the index of the weapon to grant them
	private static void GivePlayerWeapon(string playerId, int weaponIndex){
		networking.RPC("GivePlayerWeaponInternal", RPCMode.All, playerId, weaponIndex);
	}
	
	[RPC]
	private void GivePlayerWeaponInternal(string playerId, int weaponIndex){
		// Out-of-range indices and unknown player ids are dropped on this peer without effect.
		if(!IsWeaponIndex(weaponIndex))
			return;
		Player player = GlobalData.GetPlayerObjFromId(playerId);
		if(player == null)
			return;
		GivePlayerWeapon(player, allWeapons[weaponIndex]);
	}
	
	private static bool IsWeaponIndex(int weaponIndex){
		// Also covers Init not having run, when the list is still null.
		return allWeapons != null && weaponIndex >= 0 && weaponIndex < allWeapons.Count;
	}
	
	private static void GivePlayerWeapon(string playerId, string weaponId){
		// Hands over the prefab from prefabDict itself, not a new instance, and the indexer throws
		// KeyNotFoundException for an unknown id.
		GivePlayerWeapon(GlobalData.GetPlayerObjFromId(playerId), prefabDict[weaponId]);
	}	
	
	private static void GivePlayerWeapon(Player player, Weapon weapon){
		// The pickup is disabled before the weapon is attached and activated. The handgun is then
		// made invisible while held, and PlacePickupWeapon shows it again.
		weapon.DisablePickup();
		player.currentWeapon = weapon;
		player.UpdateWeaponHoldingPose();
		weapon.setInfo (player.gameObject);
		weapon.gameObject.SetActive (true);
		// Hide the pistol
		if(weapon.id=="handgun") 
			weapon.renderer.enabled = false;
	}
	
	//passes the player id of the player the weapon will belong to
	//and the index of the weapon to grant them
	private static void GivePlayerSecondaryWeapon(string playerId, int weaponIndex){
		networking.RPC("GivePlayerSecondaryWeaponInternal", RPCMode.All, playerId, weaponIndex);
	}
	
	[RPC]
	private void GivePlayerSecondaryWeaponInternal(string playerId, int weaponIndex){
		if(!IsWeaponIndex(weaponIndex))
			return;
		Player player = GlobalData.GetPlayerObjFromId(playerId);
		if(player == null)
			return;
		GivePlayerSecondaryWeapon(player, allWeapons[weaponIndex]);
	}
	
	private static void GivePlayerSecondaryWeapon(string playerId, string weaponId){
		GivePlayerSecondaryWeapon(GlobalData.GetPlayerObjFromId(playerId), prefabDict[weaponId]);
	}
	
	private static void GivePlayerSecondaryWeapon(Player player, Weapon weapon){
		// Unlike the primary path, it skips the pose update and leaves the weapon's GameObject
		// inactive.
		weapon.DisablePickup();
		player.secondaryWeapon = weapon;
		weapon.setInfo (player.gameObject);
		weapon.gameObject.SetActive (false);
	}
	
	[RPC]
	private static void PlacePickupWeapon(Transform transformIn, Weapon weapon){
		// Copies position and rotation component by component, then makes the weapon collectable
		// again.
		weapon.transform.position = new Vector3(transformIn.position.x,transformIn.position.y,transformIn.position.z);
		weapon.transform.rotation = new Quaternion(transformIn.rotation.x,transformIn.rotation.y,transformIn.rotation.z,transformIn.rotation.w);
		weapon.EnablePickup();
		if(weapon.id=="handgun") weapon.renderer.enabled = true;
	}

	public static void SwapRequest (Player player, Weapon pickup) {
		// Gives -1 for a weapon not in the list, which IsWeaponIndex rejects on every peer; the
		// RPC goes out only for a non-null, available pickup.
		int weaponIndex = allWeapons.IndexOf(pickup);
		if(pickup != null && pickup.IsAvailable()){
			networking.RPC("SwapRequestInternal", RPCMode.All, player.GetPlayerId(), weaponIndex);
		}
	}
	
	[RPC]
	public void SwapRequestInternal (string playerId, int pickupWeaponIndex) {
		if(!IsWeaponIndex(pickupWeaponIndex))
			return;
		Player player = GlobalData.GetPlayerObjFromId(playerId);
		if(player == null)
			return;
		PerformSwap(player, allWeapons[pickupWeaponIndex]);
	}
	
	public static void PerformSwap (Player player, Weapon pickup) {
		// The held weapon must be read before GivePlayerWeapon overwrites currentWeapon, so it can
		// be dropped at the pickup's transform.
		Weapon weapon = player.currentWeapon;
		
		PlacePickupWeapon(pickup.transform, weapon);
		
		GivePlayerWeapon(player, pickup);
	}
	
	public static void BluntWeaponRequest(bool blunt, Weapon weapon){
		// A weapon not in the list sends index -1, which BluntWeapon ignores; note the RPC takes
		// index first, then the flag.
		int weaponIndex = allWeapons.IndexOf(weapon); 
		networking.RPC("BluntWeaponRequestInternal", RPCMode.All, weaponIndex,blunt);
	}
	
	[RPC]
	public void BluntWeaponRequestInternal(int weaponIndex,bool blunt){
		BluntWeapon(weaponIndex,blunt);
	}
	
	private void BluntWeapon(int weaponIndex,bool blunt){
		if(!IsWeaponIndex(weaponIndex))
			return;
		allWeapons[weaponIndex].Blunted(blunt);
	}
	
	//creates a weapon using its prefab id at the given location
	public static void SpawnPickupWeapon(string weaponId, Vector3 location){
		// The create RPC is sent before the placement RPC, so if they are handled in send order
		// the weapon exists when SpawnPickupWeaponInternal looks it up.
		int weaponIndex = CreateWeapon(weaponId);
		
		networking.RPC("SpawnPickupWeaponInternal", RPCMode.All, weaponIndex, location);
	}
	
	[RPC]
	private void SpawnPickupWeaponInternal(int weaponIndex, Vector3 location){
		if(!IsWeaponIndex(weaponIndex))
			return;
		allWeapons[weaponIndex].transform.position = location;
		allWeapons[weaponIndex].EnablePickup();
	}
	
	public static void SpawnRandomPickupWeapon(Vector3 location){
		// Unity's integer Random.Range excludes its upper bound, so each id is equally likely; an
		// empty array makes this index throw.
		string weaponId = weaponPrefabIds[Random.Range(0, weaponPrefabIds.Length)];
		
		SpawnPickupWeapon(weaponId,location);
	}
	
	public static void AddWeapon(Weapon weapon){
		// Appends only on this peer with no RPC, so indices stay shared only if every peer adds
		// the same weapons in the same order.
		allWeapons.Add(weapon);
	}
	
	// various gui stuff down here:
	void OnGUI () {	
		if(Network.isServer) {
		} 
		else if(Network.isClient) { // display ability icon for the MONSTER
			// n is the last player's index, so icons appear only once at least two players exist.
			// Their id must be p1 to p5, or the dictionary lookups throw.
			int n = GlobalData.players.Count-1;
			if(n>0){
				// display ability
				Ability ability = GlobalData.GetPlayerObjFromIndex(n).specialAbility;
				DisplayAbilityIcon(abilityPositions[GlobalData.GetPlayerIdFromIndex(n)],ability, n);
				// display the swap/action ability icon
				ability = GlobalData.GetPlayerObjFromIndex(n).swapBehavior;
				DisplayAbilityIcon(ammoPositions[GlobalData.GetPlayerIdFromIndex(n)],ability, n);
			}
		}
	}
	
	void DisplayAmmo(Vector2 screenPosition, int ammoCount){
		string ammoCountString = string.Empty;
		// An ammo count of -1 is shown as "unlimited"; any other value is printed as a number.
		if (ammoCount == -1)
		{
			ammoCountString += "unlimited";	
		} else {
			ammoCountString += ammoCount;
		}
		GUI.Label(new Rect(screenPosition.x + 8, 
			screenPosition.y + 40,
			this.ammoWidth, this.ammoHeight), 
				  ammoCountString, myGUIStyle);
	}
	void DisplayCooldown(Vector3 screenPosition, float cooldown){
		// One decimal place, so a cooldown of 3.27 shows as "3.3".
		GUI.Label(new Rect(screenPosition.x, 
			screenPosition.y+16,
			64, 64), 
				  cooldown.ToString("F1"), myGUIWhite);
	}
	
	void DisplayWeaponIcon (Vector2 screenPosition, Weapon weapon, int playerIndex) {
		if (weapon.id == "baseballBat") {
			GUI.Box (new Rect (screenPosition.x, screenPosition.y, iconWidth, iconWidth),batIcon, myGUIStyle);
		} else if(weapon.name.Contains("saber")) {
			GUI.Box (new Rect (screenPosition.x, screenPosition.y, iconWidth, iconWidth),saberIcon, myGUIStyle);
		} else if (weapon.id == "handgun") {
			GUI.Box (new Rect (screenPosition.x, screenPosition.y, iconWidth, iconWidth),pistolIcon, myGUIStyle);
			DisplayAmmo(screenPosition, weapon.ammo);
		} else if (weapon.id == "shotgun") {
			GUI.Box (new Rect (screenPosition.x, screenPosition.y, iconWidth, iconWidth),shotgunIcon, myGUIStyle);
			DisplayAmmo(screenPosition, weapon.ammo);
		} else if (weapon.id == "tommyGun") {
			GUI.Box (new Rect (screenPosition.x, screenPosition.y, iconWidth, iconWidth),machinegunIcon, myGUIStyle);
			DisplayAmmo(screenPosition, weapon.ammo);
		}
	}
	
	void DisplayAbilityIcon (Vector2 screenPosition, Ability ability, int playerIndex) {
		float cooldown = ability.GetCooldown();
		// The black-and-white icon and remaining time show only while cooldown is above zero.
		if((cooldown) > 0){ // on cooldown, display black/white iteration
			GUI.Box (new Rect (screenPosition.x, screenPosition.y, iconWidth, iconWidth),
				GetAbilityIcon(ability.id, true), myGUIStyle);
			DisplayCooldown(screenPosition, cooldown);
		} else {
			GUI.Box (new Rect (screenPosition.x, screenPosition.y, iconWidth, iconWidth),
				GetAbilityIcon(ability.id, false), myGUIStyle);
		}
	}
	
	Texture GetAbilityIcon(string id, bool onCooldown){
		switch(id){
			case "secondSight": if(onCooldown) return secondSightBW; else return secondSight;
			case "inscribeCross": if(onCooldown) return inscribeCrossBW; else return inscribeCross;
			case "detect": if(onCooldown) return detectBW; else return detect;
			case "photoFlash": if(onCooldown) return photoflashBW; else return photoFlash;
			
			case "wolfCharge": if(onCooldown) return wolfChargeBW; else return wolfCharge;
			case "wolfHowl": if(onCooldown) return wolfHowlBW; else return wolfHowl;
			
			case "bansheePhase": if(onCooldown) return bansheePhaseBW; else return bansheePhase;
			case "bansheeScream": if(onCooldown) return bansheeScreamBW; else return bansheeScream;
			
			case "draculaHypno": if(onCooldown) return draculaHypnoBW; else return draculaHypno;
			case "draculaDark": if(onCooldown) return draculaDarkBW; else return draculaDark;
			// Any id without its own icon falls back to the pistol texture.
			default: return pistolIcon;
		}
	}
}
