/*
 * Keeps a registry of interactive items shared across the network. Static Spawn and action methods
 * on any peer send an RPC to the server through the NetworkView taken in Init. The matching
 * Internal handler instantiates the prefab found by its prefabId, gives it the next id and records
 * it in items, with evil artifacts also in evilArtifacts. Later interactions, disables and damage
 * travel as ids and are dropped when the id is unknown. Init must run first, since the
 * dictionaries and the NetworkView start null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemHandler : MonoBehaviour {

    // Set through inspector
    public GameObject[] itemPrefabsIn;
    public Texture2D artifactIcon;

    // Setup by code
    private ArtifactGui artifactDisplay;

    /// <summary>
    /// Static, so all instances share one registry; calling Init again replaces all three
    /// dictionaries and drops earlier entries.
    /// </summary>
    private static Dictionary<string, GameObject> itemPrefabsDict;
    public static Dictionary<int, InteractionObject> items;
    public static Dictionary<int, InteractionObject> evilArtifacts;
    /// <summary>
    /// Starts at 0 and Init does not reset it, so an id is never handed out twice.
    /// </summary>
    private static int nextId;
    private static NetworkView networking;

    public void Init() {
        PrefabDictInit();
        // This object's NetworkView becomes the channel for every static RPC call.
        networking = networkView;

    artifactDisplay = gameObject.AddComponent<ArtifactGui>();
    artifactDisplay.artifactTexture = artifactIcon;
    }

    private void PrefabDictInit() {
        items = new Dictionary<int, InteractionObject>();
        itemPrefabsDict = new Dictionary<string, GameObject>();
        evilArtifacts = new Dictionary<int, InteractionObject>();

        for(int i = 0; i < itemPrefabsIn.Length; i++) {
            // Key comes from the first InteractionObject in the prefab, inactive children
            // included; a prefab without one makes [0] throw, and a repeated prefabId keeps the
            // later prefab.
            InteractionObject io = itemPrefabsIn[i].GetComponentsInChildren<InteractionObject>(true)[0];
            itemPrefabsDict[io.prefabId] = itemPrefabsIn[i];
        }
    }

    //  ==================================
    //   Chest
    //  ==================================
    public static void SpawnChest(Vector3 position, Vector3 rotation) {    
        // A unit scale leaves the prefab's own scale unchanged, since InstantiateItem multiplies
        // by it.
        Spawn("Chest", position, rotation, new Vector3(1, 1, 1));
    }

    public static void SpawnChest(Vector3 position, Vector3 rotation, Vector3 localScale) {
        Spawn("Chest", position, rotation, localScale);
    }

    //  ==================================
    //   Fireplace
    //  ==================================
    public static void SpawnFireplace(Vector3 position, Vector3 rotation) {
        Spawn("Fireplace", position, rotation, new Vector3(1, 1, 1));
    }

    public static void SpawnFireplace(Vector3 position, Vector3 rotation, Vector3 localScale) {
        Spawn("Fireplace", position, rotation, localScale);
    }

    //  ==================================
    //   Health Pack
    //  ==================================
    public static void SpawnHealthPack(Vector3 position, Vector3 rotation) {
        Spawn("HealthPack", position, rotation, new Vector3(1, 1, 1));
    }

    public static void SpawnHealthPack(Vector3 position, Vector3 rotation, Vector3 localScale) {
        Spawn("HealthPack", position, rotation, localScale);
    }

    //  ==================================
    //   Health Pills
    //  ==================================
    public static void SpawnHealthPills(Vector3 position, Vector3 rotation) {
        Spawn("HealthPills", position, rotation, new Vector3(1, 1, 1));
    }

    public static void SpawnHealthPills(Vector3 position, Vector3 rotation, Vector3 localScale) {
        Spawn("HealthPills", position, rotation, localScale);
    }

    //  ==================================
    //   Evil Artifact
    //  ==================================
    public static void SpawnEvilArtifact(Vector3 position, Vector3 rotation) {
        SpawnEvilArtifact(position, rotation, new Vector3(1, 1, 1));
    }

    public static void SpawnEvilArtifact(Vector3 position, Vector3 rotation, Vector3 localScale) {
        // Goes to the server like Spawn, but to its own handler so the result is also recorded as
        // an evil artifact.
        networking.RPC("SpawnEvilArtifactInternal", RPCMode.Server, position, rotation, localScale);
    }

    // The server numbers every item, so items spawned from different peers never share an id.
    [RPC]
    private void SpawnEvilArtifactInternal(Vector3 position, Vector3 rotation, Vector3 localScale) {
        int id = nextId++;
        InteractionObject evilArtifact = InstantiateItem("EvilArtifact", position, rotation, localScale);
        AddItem(evilArtifact, id);
        // The same object sits under the same id in both dictionaries: interaction and damage find
        // it through items, while the remaining count comes from evilArtifacts.
        AddEvilArtifact(evilArtifact, id);
    }

    //  ==================================
    //   Piano
    //  ==================================
    public static void SpawnPiano(Vector3 position, Vector3 rotation) {
        Spawn("Piano", position, rotation, new Vector3(1, 1, 1));
    }

    public static void SpawnPiano(Vector3 position, Vector3 rotation, Vector3 localScale) {
        Spawn("Piano", position, rotation, localScale);
    }

    //  ==================================
    //   Downed Body
    //  ==================================
    public static void SpawnDownedPlayer(InteractionObject item, Vector3 position, Vector3 rotation, string playerId) {
        // RPC arguments are limited to simple values such as strings and vectors, so the item
        // travels as its prefab id.
        networking.RPC("SpawnDownedPlayerInternal", RPCMode.Server, item.prefabId, position, rotation, playerId);
    }

    [RPC]
    public void SpawnDownedPlayerInternal(string itemPrefabId, Vector3 position, Vector3 rotation, string playerId) {
        // The id is taken before the prefab check, so a rejected request still advances nextId;
        // ids stay unique but can skip numbers.
        int id = nextId++;
        if (!IsKnownPrefab(itemPrefabId)) {
            return;
        }
        // Unlike InstantiateItem, this reads InteractionObject from the root only and applies no
        // extra scale.
        GameObject item = Instantiate(itemPrefabsDict[itemPrefabId], position, Quaternion.Euler(rotation)) as GameObject;
        InteractionObject io = item.GetComponent<InteractionObject>();

        AddItem(io, id);

        GiveDownedBodyBackToPlayer(playerId, io);
    }

    //  ==================================
    //   Utility
    //  ==================================
    public static void Spawn(InteractionObject item, Vector3 position, Vector3 rotation) {
        Spawn(item.prefabId, position, rotation, new Vector3(1, 1, 1));
    }

    public static void Spawn(InteractionObject item, Vector3 position, Vector3 rotation, Vector3 scaleVector) {
        Spawn(item.prefabId, position, rotation, scaleVector);
    }

    /// <summary>
    /// Every spawn overload ends here; the server runs SpawnInternal with the same arguments.
    /// </summary>
    public static void Spawn(string itemPrefabId, Vector3 position, Vector3 rotation, Vector3 scaleVector) {
        networking.RPC("SpawnInternal", RPCMode.Server, itemPrefabId, position, rotation, scaleVector);
    }

    [RPC]
    public void SpawnInternal(string itemPrefabId, Vector3 position, Vector3 rotation, Vector3 scaleVector) {
        int id = nextId++;
        if (!IsKnownPrefab(itemPrefabId)) {
            return;
        }
        InteractionObject item = InstantiateItem(itemPrefabId, position, rotation, scaleVector);
        AddItem(item, id);
    }

    private static bool IsKnownPrefab(string itemPrefabId) {
        // A null id is rejected first, because Dictionary.ContainsKey throws on a null key.
        return itemPrefabId != null && itemPrefabsDict.ContainsKey(itemPrefabId);
    }

    public static void AddItem(InteractionObject item, int id) {
        // Storing the id on the item lets later calls send item.id; an existing entry under that
        // id is replaced.
        item.id = id;
        items[id] = item;
    }

    public static void AddEvilArtifact(InteractionObject item, int id) {
        item.id = id;
        evilArtifacts[id] = item;
    }

    public static InteractionObject InstantiateItem(string itemPrefabId, Vector3 position, Vector3 rotation, Vector3 scaleVector){
        // rotation holds Euler angles in degrees.
        GameObject item = Instantiate(itemPrefabsDict[itemPrefabId], position, Quaternion.Euler(rotation)) as GameObject;
        InteractionObject io = item.GetComponentsInChildren<InteractionObject>(true)[0];

        // Multiplies the found component's local scale by scaleVector per axis: (2, 1, 2) with (1,
        // 3, 1) gives (2, 3, 2). When that component is on a child, only the child is scaled.
        Vector3 newScale = io.transform.localScale;
        newScale.Scale(scaleVector);
        io.transform.localScale = newScale;

        return io;
    }

    private static void GiveDownedBodyBackToPlayer(string id, InteractionObject item) {
        GlobalData.GetPlayerObjFromId(id).SetupDownedBody(item as DownedPlayer);
    }

    public static void ItemInteractedWith(Player player, InteractionObject item) {
        // The player and item go as ids, and the server looks both up again.
        networking.RPC("ItemInteractedWithInternal", RPCMode.Server, player.GetPlayerId(), item.id);
    }

    [RPC]
    public void ItemInteractedWithInternal(string playerId, int itemId) {
        InteractionObject item;
        // An id the server never registered is dropped without effect.
        if (!items.TryGetValue(itemId, out item)) {
            return;
        }
        item.Interaction(GlobalData.GetPlayerObjFromId(playerId));
    }

    public static void ItemInteractedHeldWith(Player player, InteractionObject item) {
        networking.RPC("ItemInteractedHeldWithInternal", RPCMode.Server, player.GetPlayerId(), item.id);
    }

    [RPC]
    public void ItemInteractedHeldWithInternal(string playerId, int itemId) {
        InteractionObject item;
        if (!items.TryGetValue(itemId, out item)) {
            return;
        }
        item.InteractionHeld(GlobalData.GetPlayerObjFromId(playerId));
    }

    public static void ItemDisabled(InteractionObject item) {
        networking.RPC("ItemDisabledInternal", RPCMode.Server, item.id);
    }

    public static void EvilArtifactDisabled(InteractionObject item) {
        networking.RPC("EvilArtifactDisabledInternal", RPCMode.Server, item.id);
    }

    [RPC]
    public void ItemDisabledInternal(int itemId) {
        InteractionObject item;
        if (!items.TryGetValue(itemId, out item)) {
            return;
        }
        // Only disables; the entry stays in items, so later messages for this id still find it.
        item.Disable(true);
    }

    [RPC]
    public void EvilArtifactDisabledInternal(int itemId) {
        InteractionObject item;
        if (!items.TryGetValue(itemId, out item)) {
            return;
        }
        // The artifact is disabled and dropped from evilArtifacts but remains in items.
        item.Disable(true);
        CleanupEvilArtifact(itemId);
    }

    public static void CleanupEvilArtifact(int itemId) {
        // Remove does nothing for an absent id, and the count is read afterwards, so any call that
        // leaves evilArtifacts empty, even for an id already removed, calls ArtifactGameEnding.
        evilArtifacts.Remove(itemId);
        Debug.Log("REMOVING ARTIFACT WITH ID " + itemId + ". There are " + CheckNumberOfEvilArtifactsRemaining() + " remaining.");
        if (CheckNumberOfEvilArtifactsRemaining() < 1) {
            HealthHandler.ArtifactGameEnding();
        }
    }

    public static int CheckNumberOfEvilArtifactsRemaining() {
        return evilArtifacts.Count;
    }

    public static void HighlightEvilArtifacts() {
        // Only artifacts still in evilArtifacts are visited; cleaned-up ones are skipped.
        foreach(KeyValuePair<int, InteractionObject> pair in evilArtifacts) {
            Debug.Log("<<<<<<<HighlightEvilArtifacts " + pair.Key + " >>>>>>>");
            EvilArtifact e = pair.Value as EvilArtifact;
            e.Highlight();   
        }

    }

    public static void DamageEvilArtifact(InteractionObject item, int damageAmount) {
        networking.RPC("DamageEvilArtifactInternal", RPCMode.Server, item.id, damageAmount);
    }

    [RPC]
    private void DamageEvilArtifactInternal(int itemId, int damageAmount) {
        InteractionObject item;
        if (!items.TryGetValue(itemId, out item)) {
            return;
        }
        // The lookup uses items, and the cast yields null for any other item type, so damage aimed
        // at a non-artifact is ignored.
        EvilArtifact e = item as EvilArtifact;
        if (e == null) {
            return;
        }
        e.TakeDamage(damageAmount);
    }

    public static Vector3 GetClosestArtifactLocation(Vector3 position) {
        // With no artifact nearer than 1000 units, none at all included, Vector3.one is returned.
        // Artifacts at distances 12 and 30 give the one at 12; the strict test keeps the first
        // found on a tie.
        Vector3 closestArtifactLoc = Vector3.one;
        float closestArtifactDist = 1000f;
        foreach (KeyValuePair<int, InteractionObject> entry in evilArtifacts) {
            Vector3 artifactLoc = entry.Value.transform.position;
            float dist = Vector3.Distance(artifactLoc, position);
            if (dist < closestArtifactDist) {
                closestArtifactDist = dist;
                closestArtifactLoc = artifactLoc;
            }

        }
        return closestArtifactLoc;
    }

}
