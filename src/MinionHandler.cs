/*
 * While activated, spawns a ghost prefab every MonsterSpawnInterval seconds until numMonstersLimit
 * spawns have been made. SpawnMonster picks a free floor cell and allocates a network view id. An
 * RPC to all peers then creates the ghost on each peer, gives every copy that id and calls its
 * Init.
 */
using UnityEngine;

public class MinionHandler : MonoBehaviour {
    public bool activated = false;
    public GameObject ghostPrefab;
    private HouseGenerator generator;
    private int monsterQuantity;
    private float monsterSpawnCounter;
    public int numMonstersLimit = 10;
    public float MonsterSpawnInterval = 15;
	
    public void Init(HouseGenerator generator)
    {
        Debug.Log("Minion Handler Init");
        this.generator = generator;
    }
   
	void Update () {
        if (activated)
        {
            monsterSpawnCounter += Time.deltaTime;
            if (monsterQuantity < numMonstersLimit && monsterSpawnCounter > MonsterSpawnInterval)
            {
                SpawnMonster();
                // The timer restarts only after a spawn; with an interval of 15, a ghost appears
                // once more than 15 seconds have built up.
                monsterSpawnCounter = 0;
            }
        }
    }
    
    private void SpawnMonster() {
        Vector2 loc = generator.selectRandomUnobstructedFloor(15, 15, 49, 49);
        // The grid's y becomes world z in SpawnMonsterInternal, which places the ghost at height
        // 0.5.
        Vector3 spawnPoint = new Vector3(loc.x, loc.y, 0);
        NetworkViewID viewId = Network.AllocateViewID();
        networkView.RPC("SpawnMonsterInternal", RPCMode.All, spawnPoint, viewId);
        monsterQuantity++;
    }

    [RPC]
    private void SpawnMonsterInternal(Vector3 loc, NetworkViewID viewId)
    {
        GameObject monster = (GameObject)GameObject.Instantiate(ghostPrefab,
                           new Vector3(loc.x, 0.5f, loc.y), Quaternion.identity);
        Minion minion = monster.GetComponent<Minion>();
        minion.AssignViewId(viewId);
        minion.Init();
    }

    public void Activate()
    {
        activated = true;
    }

    public void Disable()
    {
        activated = false;
    }
}
