using UnityEngine;
using XInputDotNetPure;
using Xunit;

/// <summary>The rules that moving, fighting and health rest on, run offline in this process.</summary>
[Collection("engine")]
public class PlayRuleTests
{
    static Player NewPlayer(string id, int startingHealth)
    {
        Player player = new GameObject(id).AddComponent<Player>();
        player.id = id;
        player.startingHealth = startingHealth;
        return player;
    }

    [Fact]
    public void HealthChangesStayBetweenZeroAndStartingHealth()
    {
        GameObject handler = new GameObject("HealthHandler");
        handler.AddComponent<NetworkView>();
        handler.AddComponent<HealthHandler>().Init();
        Player investigator = NewPlayer("p1", 16);
        GlobalData.InitializeGlobalData();
        GlobalData.AddToPlayersDict(investigator);
        HealthHandler.playerHealths[investigator] = 16;
        HealthHandler.PlayerDamaged(investigator, 6);
        Assert.Equal(10, HealthHandler.GetHealth(investigator));
        HealthHandler.PlayerDamagedPercentage(investigator, 30);
        Assert.Equal(3, HealthHandler.GetHealth(investigator));
        HealthHandler.PlayerHeal(investigator, 40);
        Assert.Equal(16, HealthHandler.GetHealth(investigator));
    }

    [Fact]
    public void ButtonEdgesHoldForTheWholeFrameThenClear()
    {
        KeyboardController keys = new GameObject("keys").AddComponent<KeyboardController>();
        Input.Press(KeyCode.Space);
        Assert.True(keys.AButtonDown);
        Assert.True(keys.AButtonDown);
        Engine.Frame(0.016f);
        Assert.False(keys.AButtonDown);
        Assert.True(keys.AButton);
        Input.Release(KeyCode.Space);
        Engine.Frame(0.016f);
        Assert.True(keys.AButtonUp);
        Assert.False(keys.AButton);
        Object.DestroyImmediate(keys.gameObject);
    }

    [Fact]
    public void InvestigatorsWithoutAPadFallBackToTheKeyboard()
    {
        GamePad.Connect(1);
        GlobalData.InitializeGlobalData();
        GlobalData.AddPlayers(new[] { NewPlayer("p1", 16), NewPlayer("p2", 16), NewPlayer("p3", 20) });
        GameObject handler = new GameObject("InputHandler");
        handler.AddComponent<InputHandler>().SetupControlSchemes();
        GamePad.SetButton(1, "RT", true);
        Input.Press(KeyCode.F);
        Engine.Frame(0.016f);
        Assert.True(InputHandler.ShootIsPressed("p1"));
        Assert.True(InputHandler.ShootIsPressed("p2"));
        GamePad.SetButton(1, "RT", false);
        Engine.Frame(0.016f);
        Assert.False(InputHandler.ShootIsPressed("p1"));
        Assert.True(InputHandler.ShootIsPressed("p2"));
        Input.Release(KeyCode.F);
        GamePad.Connect(0);
        Object.DestroyImmediate(handler);
    }
}
