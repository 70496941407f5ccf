/*
 * Drives gameplay components frame by frame through Engine.Frame and checks the rules moving,
 * fighting and health rest on: wave stuns, zombie and ghost chasing, NPC death, touch damage,
 * blunted weapons, shot spread, the lantern, health bounds, button edges, pad fallback, turning,
 * stuns, camera shake, scream timing and gamepad facing. Helpers build players that have the child
 * objects Player.Init needs. GlobalData is static, so each test that needs players calls
 * InitializeGlobalData before it adds its own. Tests that touch networked components run inside
 * Online.AsServer, and each test destroys what it built so the next one starts from an empty
 * scene.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

/// <summary>The rules that moving, fighting and health rest on, run in this process.</summary>
[Collection("engine")]
public class PlayRuleTests
{
    /// <summary>
    /// Sets only the id and the starting health; the player gets no children and Init is not
    /// called, which is enough for the health and input tests.
    /// </summary>
    static Player NewPlayer(string id, int startingHealth)
    {
        Player player = new GameObject(id).AddComponent<Player>();
        player.id = id;
        player.startingHealth = startingHealth;
        return player;
    }

    /// <summary>A player with the children Player.Init looks up, so weapons can be handed to it.</summary>
    static Player Armed(string id, string tag)
    {
        // Every armed player starts with 16 health.
        Player player = NewPlayer(id, 16);
        player.tag = tag;
        GameObject flashlight = new GameObject("flashlight");
        flashlight.transform.parent = player.transform;
        new GameObject("weaponpivot").transform.parent = flashlight.transform;
        GameObject legs = new GameObject("Legs");
        legs.transform.parent = player.transform;
        legs.AddComponent<spriteSheetAnimation>();
        player.gameObject.AddComponent<spriteSheetAnimation>();
        player.gameObject.AddComponent<Rigidbody>();
        player.gameObject.AddComponent<CapsuleCollider>();
        // Init runs last, after the flashlight, weaponpivot and Legs children and the components
        // it looks up have been added.
        player.Init();
        return player;
    }

    /// <summary>Moves mover off, then onto target, so the frame's physics step reports the trigger as the engine does.</summary>
    static void Touch(Component mover, Component target)
    {
        // Moving the mover far away for one frame first ensures the next physics step sees a new
        // overlap, not one that already existed.
        mover.transform.position = new Vector3(-50f, 0f, -50f);
        Engine.Frame(0.016f);
        mover.transform.position = target.transform.position;
        Engine.Frame(0.016f);
    }

    /// <summary>
    /// Receives the WeaponHit messages sent to a player, counts them and keeps the entityID of the
    /// last attacker.
    /// </summary>
    class HitCounter : MonoBehaviour
    {
        public int hits;
        public string attacker;
        void WeaponHit(Hashtable hitInfo) { hits++; attacker = (string)hitInfo["entityID"]; }
    }

    [Fact]
    public void AWaveStunsTheFirstInvestigatorItMeetsAndNoOther() => Online.AsServer(() =>
    {
        GameObject handler = new GameObject("HealthHandler");
        handler.AddComponent<NetworkView>();
        // The health handler is set up before any player exists, because the stun and the damage
        // go through it.
        handler.AddComponent<HealthHandler>().Init();
        Player first = Armed("p1", "Player"), second = Armed("p2", "Player"), monster = Armed("p3", "Monster");
        // The monster stays at the origin, with the first investigator at z 3 and the second at z
        // 6, so a wave moving north meets them in that order.
        first.transform.position = new Vector3(0f, 0f, 3f);
        second.transform.position = new Vector3(0f, 0f, 6f);
        GlobalData.InitializeGlobalData();
        GlobalData.AddPlayers(new[] { first, second, monster });
        foreach (Player p in new[] { first, second })
        {
            // The indicators start inactive, so an active one proves that player was stunned.
            p.stunnedIndicator = new GameObject("StunnedIndicator");
            p.stunnedIndicator.SetActive(false);
        }
        WaveStun weapon = new GameObject("bansheeWave").AddComponent<WaveStun>();
        // The weapon belongs to the monster, which is why the hit is expected to carry the
        // monster's id, p3.
        weapon.setInfo(monster.gameObject);
        Wave wave = new GameObject("Wave").AddComponent<Wave>();
        wave.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        wave.speed = 5f;
        wave.Init(weapon, 10f);
        HitCounter firstHits = first.gameObject.AddComponent<HitCounter>(), secondHits = second.gameObject.AddComponent<HitCounter>();
        // The wave travels north through the monster, then the first investigator, then the second.
        for (int i = 0; i < 100; i++) Engine.Frame(0.016f);
        Assert.True(first.stunnedIndicator.activeSelf);
        // The second investigator is expected to be neither stunned nor hit, because the wave is
        // spent on the first one.
        Assert.False(second.stunnedIndicator.activeSelf);
        Assert.Equal("p3", firstHits.attacker);
        Assert.Equal(0, secondHits.hits);
        foreach (GameObject go in new[] { handler, first.gameObject, second.gameObject, monster.gameObject, weapon.gameObject, wave.gameObject }) Object.DestroyImmediate(go);
    });

    /// <summary>Three investigators and the monster; the first two where given, the others far off.</summary>
    static Player[] FourPlayers(Vector3 first, Vector3 second)
    {
        // p3 is placed at (-20, 0, 0) and the monster at (0, 0, -20), farther from the origin than
        // any position the tests pass for p1 and p2.
        Player[] players = { Armed("p1", "Player"), Armed("p2", "Player"), Armed("p3", "Player"), Armed("p4", "Monster") };
        players[0].transform.position = first;
        players[1].transform.position = second;
        players[2].transform.position = new Vector3(-20f, 0f, 0f);
        players[3].transform.position = new Vector3(0f, 0f, -20f);
        return players;
    }

    static GameObject NewZombie()
    {
        // The zombie starts at the origin, so its distance to each player is that player's
        // distance from the origin.
        GameObject zombie = new GameObject("Zombie");
        zombie.AddComponent<CapsuleCollider>();
        zombie.AddComponent<Rigidbody>();
        zombie.AddComponent<ZombieAI>();
        return zombie;
    }

    [Fact]
    public void AZombieWakesAtFourPlayersAndWalksAtTheNearestOneItSees()
    {
        Player[] players = FourPlayers(new Vector3(0f, 0f, 8f), new Vector3(3f, 0f, 0f));
        GlobalData.InitializeGlobalData();
        // Only three players are registered at first, and the zombie must not move while that is
        // so.
        GlobalData.AddPlayers(new[] { players[0], players[1], players[2] });
        GameObject zombie = NewZombie();
        for (int i = 0; i < 10; i++) Engine.Frame(0.05f);
        Assert.Equal(Vector3.zero, zombie.transform.position);
        // Adding the monster as a fourth player wakes the zombie. p2, 3 away, is nearer than p1, 8
        // away, so the zombie is expected to head along +x and end within 2.8 of p2.
        GlobalData.AddToPlayersDict(players[3]);
        for (int i = 0; i < 10; i++) Engine.Frame(0.05f);
        Assert.True(zombie.transform.position.x > 0.1f && Vector3.Distance(zombie.transform.position, players[1].transform.position) < 2.8f, "walks at p2: " + zombie.transform.position);
        Object.DestroyImmediate(zombie);
        foreach (Player p in players) Object.DestroyImmediate(p.gameObject);
    }

    [Fact]
    public void ANpcBleedsAtEachHitAndDiesAtTheFifth() => Online.AsServer(() =>
    {
        GameObject npc = new GameObject("NPC");
        npc.AddComponent<NetworkView>();
        // The splat object is the template the NPC copies at each hit; the test later counts the
        // copies by their "(Clone)" name.
        npc.AddComponent<BasicNPC>().splater = new GameObject("Splat");
        Hashtable hit = new Hashtable { ["rotation"] = Quaternion.identity };
        // Four hits are taken without the NPC dying.
        for (int i = 0; i < 4; i++) npc.BroadcastMessage("WeaponHit", hit, SendMessageOptions.DontRequireReceiver);
        Engine.Frame(0.016f);
        // The == comparison is used because it reports a destroyed UnityEngine.Object as null.
        Assert.False(npc == null);
        npc.BroadcastMessage("WeaponHit", hit, SendMessageOptions.DontRequireReceiver);
        // Two frames pass before the check, so the destruction set off by the fifth hit has been
        // carried out.
        Engine.Frame(0.016f);
        Engine.Frame(0.016f);
        Assert.True(npc == null);
        var splats = Engine.AllObjects().Where(g => g.name == "Splat(Clone)").ToList();
        // Five splats, one for each hit including the fatal one.
        Assert.Equal(5, splats.Count);
        splats.ForEach(Object.DestroyImmediate);
        Object.DestroyImmediate(GameObject.Find("Splat"));
    });

    [Fact]
    public void AGhostsTouchHitsOnceEveryFifteenFramesInTheMonstersName()
    {
        // The investigator and the ghost both stand at the origin, so they overlap from the first
        // frame; the monster stands 20 away.
        Player investigator = Armed("p1", "Player");
        Player monster = Armed("p2", "Monster");
        monster.transform.position = new Vector3(20f, 0f, 0f);
        GlobalData.InitializeGlobalData();
        GlobalData.AddPlayers(new[] { investigator, monster });
        HitCounter counter = investigator.gameObject.AddComponent<HitCounter>();
        GameObject ghost = new GameObject("Ghost");
        ghost.AddComponent<BoxCollider>();
        ghost.AddComponent<Rigidbody>();
        ghost.AddComponent<DealDamage>();
        for (int i = 0; i < 3; i++) Engine.Frame(0.016f);
        Assert.Equal(1, counter.hits);
        // The hit's entityID resolves to the monster, so the ghost's damage counts as done by the
        // monster.
        Assert.Same(monster, GlobalData.GetPlayerObjFromId(counter.attacker));
        // After 16 frames in all there is still only one hit; by frame 19 there is a second, about
        // fifteen frames after the first.
        for (int i = 0; i < 13; i++) Engine.Frame(0.016f);
        Assert.Equal(1, counter.hits);
        for (int i = 0; i < 3; i++) Engine.Frame(0.016f);
        Assert.Equal(2, counter.hits);
        Object.DestroyImmediate(ghost);
        Object.DestroyImmediate(investigator.gameObject);
        Object.DestroyImmediate(monster.gameObject);
    }

    [Fact]
    public void ABluntedWeaponHitsNothingUntilItIsSharpAgain()
    {
        Player monster = Armed("p5", "Monster");
        Player investigator = Armed("p1", "Player");
        investigator.transform.position = new Vector3(10f, 0f, 0f);
        HitCounter counter = investigator.gameObject.AddComponent<HitCounter>();
        Projectile wave = new GameObject("wave").AddComponent<Projectile>();
        wave.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        wave.setInfo(monster.gameObject);
        // While blunted, touching the investigator must not count as a hit.
        wave.Blunted(true);
        Touch(wave, investigator);
        Assert.Equal(0, counter.hits);
        wave.Blunted(false);
        // Once sharp again, the wave must still skip its own owner and hit only the investigator.
        Touch(wave, monster);
        Assert.Equal(0, counter.hits);
        Touch(wave, investigator);
        Assert.Equal(1, counter.hits);
        Object.DestroyImmediate(monster.gameObject);
        Object.DestroyImmediate(investigator.gameObject);
    }

    [Fact]
    public void ShotSpreadWidensWithMovementAndIsCappedAtSixtyDegrees()
    {
        Player holder = Armed("p1", "Player");
        // The holder's movementSpeed is the full speed against which its velocity is compared
        // below.
        holder.movementSpeed = 5f;
        Ranged shotgun = new GameObject("shotgun").AddComponent<Ranged>();
        shotgun.setInfo(holder.gameObject);
        shotgun.shotSpreadAngleWhenStill = 30f;
        shotgun.shotSpreadMovementPenalty = 10f;
        // Standing still, the maximum spread is half the still angle: 30 / 2 = 15.
        Assert.Equal(15f, shotgun.GetMaxSpreadAngle());
        holder.rigidbody.velocity = new Vector3(5f, 0f, 0f);
        // Moving at the full movementSpeed adds the 10-degree penalty: (30 + 10) / 2 = 20.
        Assert.Equal(20f, shotgun.GetMaxSpreadAngle());
        float angle = shotgun.applyShotSpread(90f);
        // A shot aimed at 90 degrees may turn by up to the 20-degree maximum either way, giving 70
        // to 110.
        Assert.InRange(angle, 70f, 110f);
        shotgun.shotSpreadAngleWhenStill = 200f;
        // A still angle of 200 would give 100, so the maximum is capped at 60.
        Assert.Equal(60f, shotgun.GetMaxSpreadAngle());
        Object.DestroyImmediate(holder.gameObject);
        Object.DestroyImmediate(shotgun.gameObject);
    }

    [Fact]
    public void InspectWidensTheLanternWhileHeldThenShrinksBack()
    {
        GameObject changeling = new GameObject("Changeling");
        // InspectAbility finds the lantern through a child named footlight2, so the name must
        // match.
        GameObject footlight = new GameObject("footlight2");
        footlight.transform.parent = changeling.transform;
        Light lantern = footlight.AddComponent<Light>();
        lantern.range = 4f;
        InspectAbility inspect = changeling.AddComponent<InspectAbility>();
        // UseAbility is called once every frame to keep it held: 100 frames of 0.05 s, 5 s in all,
        // during which the range grows from 4 to about 6.
        for (int i = 0; i < 100; i++)
        {
            inspect.UseAbility();
            Engine.Frame(0.05f);
        }
        Assert.InRange(lantern.range, 5.99f, 6.1f);
        // Once it is no longer called, 2 s is enough for the range to shrink back to exactly 4.
        for (int i = 0; i < 40; i++) Engine.Frame(0.05f);
        Assert.Equal(4f, lantern.range);
        Object.DestroyImmediate(changeling);
    }

    [Fact]
    public void HealthChangesStayBetweenZeroAndStartingHealth() => Online.AsServer(() =>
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
    });

    [Fact]
    public void ButtonEdgesHoldForTheWholeFrameThenClear()
    {
        KeyboardController keys = new GameObject("keys").AddComponent<KeyboardController>();
        Input.Press(KeyCode.Space);
        Assert.True(keys.AButtonDown);
        // Reading the edge twice in the same frame gives true both times; it clears only when the
        // frame advances.
        Assert.True(keys.AButtonDown);
        Engine.Frame(0.016f);
        Assert.False(keys.AButtonDown);
        Assert.True(keys.AButton);
        Input.Release(KeyCode.Space);
        Engine.Frame(0.016f);
        // After the release and one frame, the release edge is set and the held state has cleared.
        Assert.True(keys.AButtonUp);
        Assert.False(keys.AButton);
        Object.DestroyImmediate(keys.gameObject);
    }

    [Fact]
    public void InvestigatorsWithoutAPadFallBackToTheKeyboard()
    {
        // The pad is connected before the control schemes are set up, and the last line of the
        // test disconnects it again.
        GamePad.Connect(1);
        GlobalData.InitializeGlobalData();
        GlobalData.AddPlayers(new[] { NewPlayer("p1", 16), NewPlayer("p2", 16), NewPlayer("p3", 20) });
        GameObject handler = new GameObject("InputHandler");
        handler.AddComponent<InputHandler>().SetupControlSchemes();
        // The pad's RT and the F key are pressed together: p1 follows the pad, p2, which has no
        // pad, follows the keyboard.
        GamePad.SetButton(1, "RT", true);
        Input.Press(KeyCode.F);
        Engine.Frame(0.016f);
        Assert.True(InputHandler.ShootIsPressed("p1"));
        Assert.True(InputHandler.ShootIsPressed("p2"));
        GamePad.SetButton(1, "RT", false);
        Engine.Frame(0.016f);
        Assert.False(InputHandler.ShootIsPressed("p1"));
        // Releasing RT stops only p1, which shows p2 was reading the F key and not the pad.
        Assert.True(InputHandler.ShootIsPressed("p2"));
        Input.Release(KeyCode.F);
        GamePad.Connect(0);
        Object.DestroyImmediate(handler);
    }

    /// <summary>An investigator this peer controls, on pad 1, with the interaction prompt its update reads, and a monster.</summary>
    static (Player, GameObject[]) LocalInvestigator()
    {
        GamePad.Connect(1);
        Player player = Armed("p1", "Player"), monster = Armed("p2", "Monster");
        GameObject prompt = new GameObject("prompt");
        prompt.transform.parent = player.transform;
        prompt.AddComponent<LineRenderer>();
        prompt.AddComponent<InteractionPrompt>();
        // Init is called again after the prompt child is added, because the player's update reads
        // that prompt.
        player.Init();
        // Network control makes this peer drive the player, so the stick input is applied to it.
        player.AssignNetworkControl(true);
        GlobalData.InitializeGlobalData();
        GlobalData.AddPlayers(new[] { player, monster });
        GameObject handler = new GameObject("InputHandler");
        handler.AddComponent<InputHandler>().SetupControlSchemes();
        // Every object made is returned, so Clear can destroy them once the test ends.
        return (player, new[] { player.gameObject, monster.gameObject, handler });
    }

    static void Clear(GameObject[] objects)
    {
        // The stick and the pad connection are reset before anything is destroyed, so the next
        // test reads no input from this one.
        GamePad.SetStick(1, false, 0f, 0f);
        GamePad.Connect(0);
        foreach (GameObject go in objects) Object.DestroyImmediate(go);
    }

    [Fact]
    public void TurningSlowlyAcrossNorthAddsNoDizziness() => Online.AsServer(() =>
    {
        var (player, objects) = LocalInvestigator();
        // The stick points just west of north and then just east of it. The turn crosses the 0/360
        // seam and should count as a few degrees, not as nearly a full circle, so the facing ends
        // at 2 to 4 degrees and dizziness stays below 0.01.
        GamePad.SetStick(1, false, -0.05f, 1f);
        Engine.Frame(0.016f);
        Engine.Frame(0.016f);
        GamePad.SetStick(1, false, 0.05f, 1f);
        Engine.Frame(0.016f);
        Engine.Frame(0.016f);
        Assert.InRange(player.transform.eulerAngles.y, 2f, 4f);
        Assert.True(player.GetDizziness() < 0.01f, "dizziness " + player.GetDizziness());
        Clear(objects);
    });

    [Fact]
    public void AStunnedPlayerWithSecondSightStandsStill() => Online.AsServer(() =>
    {
        var (player, objects) = LocalInvestigator();
        player.secondSight = true;
        player.stunnedIndicator = new GameObject("StunnedIndicator");
        // A player with second sight who is stunned must have any velocity it gets cleared by the
        // next frame.
        player.Stun(5f);
        player.rigidbody.velocity = new Vector3(5f, 0f, 0f);
        Engine.Frame(0.016f);
        Assert.Equal(Vector3.zero, player.rigidbody.velocity);
        Clear(objects);
        Object.DestroyImmediate(player.stunnedIndicator);
    });

    [Fact]
    public void AGhostChasesAPlayerWhoLooksTheSameWayAcrossNorth() => Online.AsServer(() =>
    {
        GameObject handler = new GameObject("HealthHandler");
        handler.AddComponent<NetworkView>();
        handler.AddComponent<HealthHandler>().Init();
        Player investigator = Armed("p1", "Player"), monster = Armed("p2", "Monster");
        // The investigator stands 5 north of the ghost and faces 355 degrees, and the ghost faces
        // 5 degrees, so the two look the same way across north, 10 degrees apart; the monster
        // stands far to the south.
        investigator.transform.position = new Vector3(0f, 0f, 5f);
        investigator.transform.rotation = Quaternion.Euler(0f, 355f, 0f);
        monster.transform.position = new Vector3(0f, 0f, -50f);
        GlobalData.InitializeGlobalData();
        GlobalData.AddPlayers(new[] { investigator, monster });
        HealthHandler.playerHealths[investigator] = 16;
        HealthHandler.playerHealths[monster] = 20;
        GameObject ghost = new GameObject("Ghost");
        ghost.AddComponent<NetworkView>();
        ghost.AddComponent<MeshRenderer>();
        ghost.AddComponent<spriteSheetAnimation>();
        ghost.transform.rotation = Quaternion.Euler(0f, 5f, 0f);
        ghost.AddComponent<GhostAI>().Init();
        for (int i = 0; i < 30; i++) Engine.Frame(0.05f);
        // After 30 frames of 0.05 s, the ghost must have moved more than 0.3 north, toward the
        // investigator.
        Assert.True(ghost.transform.position.z > 0.3f, "chases: " + ghost.transform.position);
        foreach (GameObject go in new[] { handler, investigator.gameObject, monster.gameObject, ghost }) Object.DestroyImmediate(go);
    });

    [Fact]
    public void AZombieWalksAtAFartherPlayerItSeesWhenTheFirstIsHidden()
    {
        // p1, 3 away, is nearer than p2, 4 away, and all four players are registered, so the
        // zombie is awake.
        Player[] players = FourPlayers(new Vector3(3f, 0f, 0f), new Vector3(0f, 0f, 4f));
        GameObject wall = new GameObject("Wall");
        wall.AddComponent<BoxCollider>();
        // The wall stands between the zombie and p1, so only p2 is in sight, and the zombie is
        // expected to move north toward it.
        wall.transform.position = new Vector3(1.5f, 0f, 0f);
        GlobalData.InitializeGlobalData();
        GlobalData.AddPlayers(players);
        GameObject zombie = NewZombie();
        for (int i = 0; i < 10; i++) Engine.Frame(0.05f);
        Assert.True(zombie.transform.position.z > 0.1f, "walks at p2: " + zombie.transform.position);
        Object.DestroyImmediate(zombie);
        Object.DestroyImmediate(wall);
        foreach (Player p in players) Object.DestroyImmediate(p.gameObject);
    }

    [Fact]
    public void ACameraShakeAfterAnEndedOneLastsItsWholeLength()
    {
        MultiplayerCamera cam = new GameObject("MultiplayerCamera").AddComponent<MultiplayerCamera>();
        cam.ShakeStart(1f, 2f);
        // 150 frames of 0.02 s, 3 s in all, run longer than either argument given to ShakeStart,
        // so the first shake has ended.
        for (int i = 0; i < 150; i++) { Engine.Frame(0.02f); cam.ShakeEffect(); }
        cam.ShakeStart(1f, 2f);
        for (int i = 0; i < 75; i++) { Engine.Frame(0.02f); cam.ShakeEffect(); }
        Vector3 before = cam.transform.position;
        Engine.Frame(0.02f);
        cam.ShakeEffect();
        // 1.52 s into the second shake, the camera still moves, so the second shake runs its full
        // length and is not cut short by the end of the first.
        Assert.NotEqual(before, cam.transform.position);
        Object.DestroyImmediate(cam.gameObject);
    }

    [Fact]
    public void APeerEndsTheScreamOnTheServersLastSendThoughItsFramesAreShorter()
    {
        GameObject banshee = new GameObject("Banshee");
        banshee.AddComponent<AudioSource>();
        Scream scream = banshee.AddComponent<Scream>();
        // The component is disabled so that its own updates do not run; only the RPC handler acts
        // on the scream.
        scream.enabled = false;
        scream.damageCone = new GameObject("DamageCone").transform;
        scream.chargeTemplate = new GameObject("ScreamTemplate").transform;
        scream.cooldownMax = 6f;
        scream.firing = true;
        // The engine hands each of the server's sends to the RPC here; the server's frames were slow, so 0.8 s of linger lies between its last three.
        foreach (float scale in new[] { 1.2f, 2.5f, 3.8f }) { Engine.Frame(0.016f); banshee.BroadcastMessage("GrowAttackConeInternal", scale, SendMessageOptions.DontRequireReceiver); }
        Assert.False(scream.firing);
        // After the last send the scream stops firing, and its cooldown starts at the full
        // cooldownMax of 6.
        Assert.Equal(6f, scream.GetCooldown());
        foreach (Transform t in new[] { banshee.transform, scream.damageCone, scream.chargeTemplate }) Object.DestroyImmediate(t.gameObject);
    }

    [Fact]
    public void AGamepadInputKeepsItsFacingOnceBothSticksAreReleased()
    {
        GameObject body = new GameObject("body");
        body.transform.position = new Vector3(5f, 0f, 5f);
        body.AddComponent<Rigidbody>();
        body.AddComponent<spriteSheetAnimation>();
        GameObject legs = new GameObject("legs");
        legs.AddComponent<spriteSheetAnimation>();
        body.AddComponent<gamepadInput>().legs = legs;
        // A look axis of 1 turns the body to face 90 degrees.
        Input.SetAxis("HorizontalLook_p1", 1f);
        Engine.Frame(0.016f);
        Assert.InRange(body.transform.eulerAngles.y, 89f, 91f);
        Input.SetAxis("HorizontalLook_p1", 0f);
        Engine.Frame(0.016f);
        // With both sticks released, the body keeps its last facing and does not snap back to 0.
        Assert.InRange(body.transform.eulerAngles.y, 89f, 91f);
        Object.DestroyImmediate(body);
        Object.DestroyImmediate(legs);
    }
}
