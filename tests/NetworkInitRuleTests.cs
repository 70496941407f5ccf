/*
 * Checks NetworkInit's monster choice, the length of its player list and its spawn-position table,
 * and that UnityInitNetwork's server starts and stops. The first two tests run inside
 * Online.AsServer and read or change the static GlobalData, so a test that changes the
 * investigator count sets it back before it ends.
 */
using UnityEngine;
using Xunit;

/// <summary>NetworkInit's checks, run in this process as a server with no clients (RPCs to All run on this peer).</summary>
[Collection("engine")]
public class NetworkInitRuleTests
{
    /// <summary>
    /// Gives two monster prefabs, so indices 0 and 1 are the only valid ones, and five player
    /// slots, which the list-length test shrinks.
    /// </summary>
    static NetworkInit NewNetworkInit()
    {
        GameObject go = new GameObject("NetworkInit");
        go.AddComponent<NetworkView>();
        NetworkInit init = go.AddComponent<NetworkInit>();
        init.monsterPrefabs = new[] { new GameObject("Monster_New").transform, new GameObject("Banshee").transform };
        init.players = new Player[5];
        return init;
    }

    [Fact]
    public void MonsterIndexOutOfRangeIsIgnored() => Online.AsServer(() =>
    {
        NetworkInit init = NewNetworkInit();
        init.SetMonster(1);
        Assert.Equal("Banshee", GlobalData.GetMonsterPrefab().name);
        // Index 2 is one past the end and -1 is below zero; both are expected to leave Banshee
        // chosen.
        init.SetMonster(2);
        init.SetMonster(-1);
        Assert.Equal("Banshee", GlobalData.GetMonsterPrefab().name);
    });

    [Fact]
    public void PlayersListLengthSetsTheInvestigatorCountWithinBounds() => Online.AsServer(() =>
    {
        NetworkInit init = NewNetworkInit();
        // A list of 3 is expected to give 2 investigators, so one slot of the list is not counted
        // as an investigator.
        init.AdjustLengthOfPlayersList(3);
        Assert.Equal(3, init.players.Length);
        Assert.Equal(2, GlobalData.numberOfInvestigators);
        // Lengths 0 and 6 lie outside what is accepted and must leave the length at 3.
        init.AdjustLengthOfPlayersList(0);
        init.AdjustLengthOfPlayersList(6);
        Assert.Equal(3, init.players.Length);
        // GlobalData is static and outlives this test, so the count it changed is set back to 4.
        GlobalData.SetNumberOfInvestigators(4);
    });

    [Fact]
    public void MonsterSpawnPositionTakesTheLastKey()
    {
        NetworkInit init = NewNetworkInit();
        Vector3[] players = { new Vector3(1, 0, 1), new Vector3(2, 0, 2), new Vector3(3, 0, 3), new Vector3(4, 0, 4), new Vector3(5, 0, 5) };
        // Five player positions and a monster position are given; p1 gets the first player's, and
        // p5, the last key, gets the monster's (9, 0, 9) instead of the fifth player's.
        init.setLocalSpawnPositions(players, new Vector3(9, 0, 9));
        Assert.Equal(new Vector3(1, 0, 1), init.spawnLocations["p1"]);
        Assert.Equal(new Vector3(9, 0, 9), init.spawnLocations["p5"]);
    }

    [Fact]
    public void DestroyingTheServerStopsIt()
    {
        UnityInitNetwork network = new GameObject("UnityInitNetwork").AddComponent<UnityInitNetwork>();
        network.Init(null);
        network.CreateServer();
        Assert.True(Network.isServer);
        network.DestroyServer();
        Assert.False(Network.isServer);
        // Disconnecting and destroying the object leave no server running for the next test in the
        // collection.
        Network.Disconnect();
        Object.DestroyImmediate(network.gameObject);
    }
}
