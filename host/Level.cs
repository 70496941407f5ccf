// The match: level "NetworkedLevelGenerationTesting" with StateManager and every handler it finds by
// tag, and the prefabs the match spawns (tiles, items, weapons, effects, minions). The characters are
// in Characters.cs. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;

static partial class Scenes
{
    /// <summary>
    /// The entity names the level data places (Prefabs/Entities/&lt;name&gt;, LevelData/rooms.xml), and the
    /// item ids src names: "EvilArtifact" (HouseGenerator.instantiateEntity tests for it) and ItemHandler's
    /// spawn ids. Extend as the data grows.
    /// </summary>
    static readonly string[] entityNames = { "Bed", "Chest", "Clue", "EvilArtifact", "Fireplace", "HealthPack", "HealthPills", "Piano", "Table" };

    /// <summary>
    /// An entity with an InteractionObject is the item ItemHandler spawns by its prefabId (only the
    /// server spawns it); any other entity is plain furniture that each peer makes itself.
    /// </summary>
    static void RegisterEntity(string name)
    {
        GameObject item = Array.Find(Match.Items(), i => i.name == name || i.GetComponent<InteractionObject>().prefabId == name);
        Resources.Register("Prefabs/Entities/" + name, item ?? Match.Prefab(name, go => Add<MeshRenderer>(go), "Entities/" + name));
    }

    // ---- build index 2: the match ----

    static void Level()
    {
        foreach (string name in entityNames) RegisterEntity(name);

        GameObject state = Obj("StateManager", "StateManager");
        Add<NetworkView>(state);
        Add<StateManager>(state);

        // HouseGenerator and MapFileReader find the level by name and its holders by these paths.
        GameObject mainFloor = Obj("MainFloor", null, Obj("Level"));
        Obj("Tiles", null, mainFloor);
        Obj("Entities", null, mainFloor);

        GameObject house = Obj("HouseGenerator", "HouseGenerator");
        Add<NetworkView>(house);
        MapFileReader reader = Add<MapFileReader>(house);
        // The atlas is read as 10 tiles of 64 pixels a row; 11 rows reach the rug's index, 101.
        TileMaterialManager materials = Add<TileMaterialManager>(house, m =>
        {
            m.tileMap = new Texture2D(640, 704) { name = "tileMap" };
            m.mapFileReader = reader;
        });
        TileInstantiator instantiator = Add<TileInstantiator>(house, t => Match.FillTileSlots(t.prefabs));
        Add<HouseGenerator>(house, h =>
        {
            h.networking = true;
            h.wallPrefab = Match.Wall();
            h.doorPrefab = Match.Door();
            h.nullPrefab = Match.Null();
            h.floorPrefab = Match.Floor();
            h.invisibleWall = Match.InvisibleBorder();
            h.mapFileReader = reader;
            h.tileMaterialMgr = materials;
            h.tileInstantiator = instantiator;
            reader.houseGenerator = h;
        });

        GameObject items = Obj("ItemHandler", "ItemHandler");
        Add<NetworkView>(items);
        Add<ItemHandler>(items, i => i.itemPrefabsIn = Match.Items());

        GameObject spawner = Obj("ItemSpawner", "ItemSpawner");
        Add<NetworkView>(spawner);
        // Random pickups: the two extra guns, and the health kit, which ItemHandler spawns.
        Add<ItemSpawner>(spawner, s => s.items = new[] { Match.Shotgun().gameObject, Match.TommyGun().gameObject, Match.HealthKit() });

        GameObject weapons = Obj("WeaponHandler", "WeaponHandler");
        Add<NetworkView>(weapons);
        Add<WeaponHandler>(weapons, w =>
        {
            w.weaponPrefabs = new[] { Match.Handgun(), Match.BaseballBat(), Match.Shotgun(), Match.TommyGun() };
            w.monsterWeaponPrefabs = new[] { Match.Claws(), Match.BansheeWave(), Match.Saber() };
            w.iconWidth = 64;
            w.ammoWidth = 120;
        });

        Add<InputHandler>(Obj("InputHandler", "InputHandler"), i =>
        {
            // One slot for each of the four investigators and one for the monster.
            i.inputAxisNames = new string[5];
            i.isPlayerUsingMouse = new bool[5];
        });

        GameObject health = Obj("HealthHandler", "HealthHandler");
        Add<NetworkView>(health);
        // HealthHandler enables the monster's health bar once the players are known.
        Add<MonsterHealthGui>(health, m => m.enabled = false);
        Add<HealthHandler>(health);

        GameObject minions = Obj("MinionHandler", "MinionHandler");
        Add<NetworkView>(minions);
        Add<MinionHandler>(minions, m => m.ghostPrefab = Match.Ghost());

        GameObject music = Obj("MusicHandler", "MusicHandler");
        Add<AudioSource>(music, a => { a.clip = AudioClip.Blank("matchMusic"); a.loop = true; a.playOnAwake = false; });
        Add<MusicHandler>(music);

        MultiplayerCamera multiCam = MultiplayerCameraObject();

        GameObject splater = Obj("BloodSplater");
        GameObject plane = Obj("BloodPlane", null, splater);
        Add<MeshRenderer>(plane);
        Add<floorBloodSplater>(splater, f => { f.initilizaedCamera = multiCam; f.bloodSplaterPlane = plane; });

        GameObject leave = Obj("LeaveGame");
        Add<NetworkView>(leave);
        Add<LeaveGame>(leave, l => { l.leaveXPercent = 0.5f; l.leaveYPercent = 0.5f; l.leaveWidthPercent = 0.25f; });
        Add<PauseMenu>(Obj("PauseMenu"), p => p.gameOverMenu = "GameOver");

        // The enemy prototypes nothing spawns, on the grounds in the south-west corner: the zombie and
        // the rammer wake once four players are known and go for the investigators they can see; the
        // NPC bleeds from weapon hits and dies after five.
        Enemy("Zombie", 2.5f).AddComponent<ZombieAI>();
        Enemy("Rammer", 4.5f).AddComponent<RammerAI>();
        GameObject npc = Enemy("NPC", 6.5f);
        npc.tag = "NPC";
        Add<NetworkView>(npc);
        Add<BasicNPC>(npc, b => b.splater = Match.BloodSplat());
    }

    static GameObject Enemy(string name, float x)
    {
        GameObject go = Obj(name, "enemy");
        go.transform.position = new Vector3(x, 0.8f, 2.5f);
        Add<MeshRenderer>(go);
        Add<CapsuleCollider>(go);
        Add<Rigidbody>(go, r => r.useGravity = false);
        return go;
    }

    /// <summary>The top-down camera: it frames the players, shakes, flashes lightning with bloom, points guide arrows and plays the item sounds.</summary>
    static MultiplayerCamera MultiplayerCameraObject()
    {
        GameObject go = Obj("MultiplayerCamera", "MultiplayerCamera");
        go.transform.position = new Vector3(25f, 15f, 25f);
        go.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Camera cam = Add<Camera>(go, c => c.orthographicSize = 10f);
        Add<AudioListener>(go);
        Add<AudioSource>(go);
        Add<NetworkView>(go);
        Bloom bloom = Add<Bloom>(go);
        Add<GuideArrows>(go, g => { g.cam = cam; g.targetColors = new[] { Color.red }; g.arrow = Match.GuideArrow(); });
        Add<Lightning>(go, l =>
        {
            l.camera = cam;
            l.bloomEffect = bloom;
            l.lightningColor = Color.white;
            l.thunder = AudioClip.Blank("thunder");
            l.targetBloomIntensity = 3f;
            l.flashRateMin = 1f;
            l.flashRateMax = 3f;
            l.minTimeBetweenFlash = 30f;
            l.maxTimeBetweenFlash = 60f;
            l.buildupRate = 0.2f;
        });
        return Add<MultiplayerCamera>(go, m =>
        {
            m.mainCamera = cam;
            m.cameraPadding = 3f;
            m.shakeIntensityMax = 1f;
            m.etherealFilters = new MonoBehaviour[0];
            m.investigatorsMask = new LayerMask { value = ~0 };
            m.monstersMask = new LayerMask { value = ~0 };
        });
    }

    /// <summary>The prefabs the match spawns, each built once and shared by the scene and the characters.</summary>
    static class Match
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static GameObject Prefab(string name, Action<GameObject> build, string key = null)
        {
            if (!prefabs.TryGetValue(key ?? name, out GameObject prefab)) prefabs[key ?? name] = prefab = Engine.MakeAsset(name, build);
            return prefab;
        }

        // ---- layers: StabSubMelee moves a stab weapon between "Entities" and "BulletCasing" ----

        static int Layer(string name, int index)
        {
            if (LayerMask.NameToLayer(name) < 0) LayerMask.Define(index, name);
            return LayerMask.NameToLayer(name);
        }

        /// <summary>Characters, weapons and their parts; PhotoFlash's line of sight tests only the Default layer (walls and doors).</summary>
        public static int Entities { get { return Layer("Entities", 8); } }
        public static int BulletCasing { get { return Layer("BulletCasing", 9); } }

        public static void SetLayer(GameObject go, int layer)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = layer;
        }

        // ---- small shapes ----

        public static GameObject Hidden(string name, GameObject parent)
        {
            GameObject go = Obj(name, null, parent);
            go.SetActive(false);
            return go;
        }

        static Material Mat(string name) { return new Material((Shader)null) { name = name }; }

        /// <summary>A trigger child that reports the tagged objects inside it to an ability (EffectArea).</summary>
        public static Collider Area(GameObject parent, string name, Ability ability, Vector3 size, Vector3 center, params string[] targets)
        {
            GameObject area = Obj(name, null, parent);
            Add<EffectArea>(area, e => { e.parentScript = ability; e.targetTag = targets; });
            return Add<BoxCollider>(area, c => { c.isTrigger = true; c.size = size; c.center = center; });
        }

        /// <summary>A particle effect that removes itself once its system stops.</summary>
        static GameObject Effect(string name)
        {
            return Prefab(name, go => { Add<ParticleSystem>(go); Add<ParticleSystemKiller>(go); });
        }

        /// <summary>A particle effect that plays one of its sounds and removes itself after its lifetime (DestroyParticle).</summary>
        static GameObject SoundEffect(string name)
        {
            return Prefab(name, go =>
            {
                Add<ParticleSystem>(go);
                Add<AudioSource>(go);
                Add<DestroyParticle>(go, d => d.clips = new[] { AudioClip.Blank(name + "Sound") });
            });
        }

        // ---- tiles: HouseGenerator's prefabs and TileInstantiator's slots ----

        static GameObject TilePiece(string name, string tag, Vector3 size)
        {
            return Prefab(name, go =>
            {
                Add<MeshRenderer>(go);
                if (tag == null) return;
                go.tag = tag;
                Add<BoxCollider>(go, c => { c.size = size; c.center = new Vector3(0f, size.y / 2f, 0f); });
            });
        }

        // Weapons stop at (and are told nothing by) objects tagged Wall or Door.
        public static GameObject Wall() { return TilePiece("Wall", "Wall", new Vector3(1f, 3f, 1f)); }
        public static GameObject Door() { return TilePiece("Door", "Door", new Vector3(1f, 3f, 0.2f)); }
        public static GameObject Floor() { return TilePiece("Floor", null, Vector3.zero); }
        public static GameObject Null() { return TilePiece("Null", null, Vector3.zero); }
        static GameObject Rug() { return TilePiece("FloorRug", null, Vector3.zero); }

        /// <summary>HouseGenerator.instantiateBorderColliders scales it along each side of the map.</summary>
        public static GameObject InvisibleBorder()
        {
            return Prefab("InvisibleBorder", go => { go.tag = "Wall"; Add<BoxCollider>(go); });
        }

        /// <summary>
        /// By the material index HouseGenerator sends: 0 a buried wall (NONE), 1-15 the wall shapes of
        /// wallTileMappings (16-20 are walls too), 21-30 grass (never sent), 31-100 floors, 101 and up
        /// NONE tiles such as the rug. Index 3 is also what a door's floor is sent as.
        /// </summary>
        public static void FillTileSlots(GameObject[] slots)
        {
            for (int i = 0; i < slots.Length; i++)
                slots[i] = i == 0 ? Null() : i <= 20 ? Wall() : i <= 30 ? null : i <= 100 ? Floor() : Rug();
        }

        // ---- items: ItemHandler's prefabs, by prefabId ----

        public static GameObject[] Items()
        {
            return new[] { Chest(), Fireplace(), HealthKit(), HealthPills(), Piano(), Clue(), EvilArtifact(), DownedPlayer() };
        }

        /// <summary>An interaction object: a trigger the players walk into, and the art.</summary>
        static GameObject Item<T>(string name, string prefabId, Action<GameObject, T> init, params string[] tags) where T : InteractionObject
        {
            return Prefab(name, go =>
            {
                Add<MeshRenderer>(go);
                Add<BoxCollider>(go, c => { c.isTrigger = true; c.size = new Vector3(2f, 2f, 2f); });
                T item = Add<T>(go, i =>
                {
                    i.prefabId = prefabId;
                    i.isEnabled = true;
                    i.tagsThatCanInteract = tags.Length > 0 ? tags : new[] { "Player" };
                });
                init?.Invoke(go, item);
            });
        }

        static GameObject Chest() { return Item<Chest>("Chest", "Chest", (go, c) => Add<AudioSource>(go, a => { a.clip = AudioClip.Blank("chestOpen"); a.playOnAwake = false; })); }

        static GameObject Fireplace()
        {
            return Item<firePlace>("Fireplace", "Fireplace", (go, f) => f.firelight = Prefab("FireLight", light =>
            {
                Light2DRadial glow = Add<Light2DRadial>(light);
                Add<lightFlicker>(light, l => { l.glow = glow; l.r = 1f; l.g = 0.6f; l.a = 1f; });
            }));
        }

        /// <summary>Named HealthKit, which ItemSpawner tests for; ItemHandler knows it as HealthPack.</summary>
        public static GameObject HealthKit()
        {
            return Item<HealthKit>("HealthKit", "HealthPack", (go, h) => { h.hpValue = 8; Add<AttractMode>(go); });
        }

        static GameObject HealthPills()
        {
            return Item<HealthKit>("HealthPills", "HealthPills", (go, h) => { h.hpValue = 4; Add<AttractMode>(go); });
        }

        static GameObject Piano()
        {
            return Item<Piano>("Piano", "Piano", (go, p) =>
            {
                Add<AudioSource>(go);
                p.pianoSamples = new[] { AudioClip.Blank("pianoNote1"), AudioClip.Blank("pianoNote2"), AudioClip.Blank("pianoNote3") };
                p.ping = Ping();
            });
        }

        static GameObject Clue() { return Item<Clue>("Clue", "Clue", null); }

        /// <summary>
        /// The trigger is the artifact's range (investigators there are spared each other's fire; the
        /// monster draws health orbs); the body is what weapons hit: they pass hits to objects tagged NPC.
        /// </summary>
        static GameObject EvilArtifact()
        {
            return Prefab("EvilArtifact", go =>
            {
                MeshRenderer art = Add<MeshRenderer>(go);
                Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 3f; });
                EvilArtifact artifact = Add<EvilArtifact>(go, a =>
                {
                    a.prefabId = "EvilArtifact";
                    a.isEnabled = true;
                    a.tagsThatCanInteract = new[] { "Monster" };
                    a.cooldownMax = 1f;
                    a.mainRenderer = art;
                    a.highlightMaterial = Mat("highlightMaterial");
                    a.healthOrb = HealthOrb();
                    a.destructioEffect = SoundEffect("ArtifactExplosion");
                    a.debris = Prefab("Debris", d => Add<MeshRenderer>(d));
                });
                GameObject body = Obj("ArtifactBody", "NPC", go);
                Add<BoxCollider>(body, c => c.size = new Vector3(1f, 2f, 1f));
                Add<AudioSource>(body, a => { a.clip = AudioClip.Blank("artifactDestroyed"); a.playOnAwake = false; });
                GameObject circle = Hidden("ChargeCircle", body);
                Add<ObjectHP>(body, h => { h.hitEffect = SoundEffect("ArtifactHit"); h.chargeCircle = circle; h.evilArtifactScript = artifact; });
            });
        }

        public static GameObject DownedPlayer()
        {
            return Item<DownedPlayer>("DownedPlayer", "DownedPlayer", (go, d) => { d.cooldownMax = 3f; d.reviveEffect = Effect("ReviveEffect"); });
        }

        static GameObject HealthOrb()
        {
            return Prefab("HealthOrb", go =>
            {
                Add<MeshRenderer>(go);
                Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 0.25f; });
                Add<HealthOrb>(go, h => h.speed = 3f);
            });
        }

        public static GameObject Ping()
        {
            return Prefab("Ping", go => { Add<MeshRenderer>(go); Add<Ping>(go, p => { p.alphaFade = true; p.scaleCuttoff = 10f; }); });
        }

        // ---- weapons: WeaponHandler's prefabs, by id ----

        /// <summary>A weapon lying as a pickup or held: the art, the pickup trigger and sway, and its sound source.</summary>
        static Weapon WeaponPrefab<T>(string name, Action<GameObject, T> init) where T : Weapon
        {
            return Prefab(name, go =>
            {
                Add<MeshRenderer>(go);
                Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 0.75f; });
                AudioSource source = Add<AudioSource>(go);
                Add<WeaponPickup>(go);
                Add<AttractMode>(go);
                Add<T>(go, w => { w.id = name; w.audioSource = source; w.pickupMaterial = Mat("pickupMaterial"); init(go, w); });
                SetLayer(go, Entities);
            }).GetComponent<Weapon>();
        }

        /// <summary>Fires its projectiles by RPC from the origin, flashes its spread lines and ejects a shell.</summary>
        static Weapon Gun(string id, int ammo, int projectiles, float cooldown, float spread)
        {
            return WeaponPrefab<Ranged>(id, (go, r) =>
            {
                Add<NetworkView>(go);
                r.ammo = ammo;
                r.projectileNumber = projectiles;
                r.cooldownMax = cooldown;
                r.shotSpreadAngleWhenStill = spread;
                r.shotSpreadMovementPenalty = 10f;
                r.dizzinessPenalty = 20f;
                r.range = 40f;
                r.projectileType = Missile("Bullet", p => p.damage = 1);
                r.shell = Prefab("BulletShell", shell =>
                {
                    Add<MeshRenderer>(shell);
                    AudioSource sound = Add<AudioSource>(shell, a => { a.clip = AudioClip.Blank("shellSound"); a.playOnAwake = false; });
                    Add<bulletShell>(shell, b => b.shellSound = sound);
                    shell.layer = BulletCasing;
                });
                r.projectileOrigin = Obj("ProjectileOrigin", null, go);
                r.projectileOrigin.transform.localPosition = new Vector3(0f, 0f, 0.5f);
                GameObject lines = Obj("ShotSpread", null, go);
                LineRenderer line = Add<LineRenderer>(lines);
                r.shotSpread = Add<ShotSpreadVisualizer>(lines, s => { s.lines = line; s.weapon = r; s.radius = 3f; s.color = Color.white; });
            });
        }

        public static Weapon Handgun() { return Gun("handgun", 100, 1, 0.3f, 6f); }
        public static Weapon Shotgun() { return Gun("shotgun", 12, 5, 1f, 30f); }
        public static Weapon TommyGun() { return Gun("tommyGun", 90, 1, 0.1f, 12f); }

        /// <summary>A projectile: it moves itself and hits through its trigger; the body lets it meet walls too.</summary>
        static GameObject Missile(string name, Action<Projectile> init)
        {
            return Prefab(name, go =>
            {
                Add<MeshRenderer>(go);
                Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 0.1f; });
                Add<Rigidbody>(go, b => { b.isKinematic = true; b.useGravity = false; });
                // Ranged.fireProjectile sets the prefab's view id on clients.
                Add<NetworkView>(go);
                Add<Projectile>(go, init);
                SetLayer(go, Entities);
            });
        }

        /// <summary>A melee weapon swings (or stabs with) its blade, the trigger that reports hits to it.</summary>
        static Weapon Blade(string id, float arc, float backArc, float swingTime, float cooldown, int damage, bool stab, Action<Melee> init = null)
        {
            return WeaponPrefab<Melee>(id, (go, m) =>
            {
                m.swingArc = arc;
                m.backSwingArc = backArc;
                m.swingSpeed = swingTime;
                m.cooldownMax = cooldown;
                m.damage = damage;
                m.swingWeapon = !stab;
                GameObject blade = Obj("Blade", null, go);
                blade.transform.localPosition = new Vector3(0f, 0f, 0.75f);
                Add<MeshRenderer>(blade);
                Add<BoxCollider>(blade, c => { c.isTrigger = true; c.size = new Vector3(0.3f, 1f, 1.5f); });
                if (stab)
                {
                    // One box for each of the stab animation's four frames.
                    spriteSheetAnimation frames = Add<spriteSheetAnimation>(blade);
                    Add<StabSubMelee>(blade, s =>
                    {
                        s.parentScript = m;
                        s.stabAnimation = frames;
                        s.rotationLimit = 45f;
                        s.scaleForEachFrame = new[] { new Vector3(0.3f, 1f, 0.5f), new Vector3(0.3f, 1f, 1f), new Vector3(0.3f, 1f, 1.5f), new Vector3(0.3f, 1f, 1f) };
                        s.positionForEachFrame = new[] { new Vector3(0f, 0f, 0.25f), new Vector3(0f, 0f, 0.5f), new Vector3(0f, 0f, 0.75f), new Vector3(0f, 0f, 0.5f) };
                    });
                }
                else Add<SubMelee>(blade, s => s.parentScript = m);
                m.subMelee = blade;
                init?.Invoke(m);
            });
        }

        public static Weapon BaseballBat() { return Blade("baseballBat", 180f, 60f, 0.2f, 0.6f, 1, false); }

        /// <summary>The werewolf's (and the changeling's) claws.</summary>
        public static Weapon Claws() { return Blade("claws", 120f, 30f, 0.15f, 0.5f, 2, false); }

        /// <summary>Dracula's saber stabs, and its hits send health orbs back to him.</summary>
        public static Weapon Saber()
        {
            return Blade("saber", 0f, 0f, 0.3f, 0.6f, 2, true, m => { m.vampiric = true; m.healthOrb = HealthOrb(); });
        }

        /// <summary>The banshee's waves stun the first investigator each one meets; while she is ethereal it shows blunted.</summary>
        public static Weapon BansheeWave()
        {
            return WeaponPrefab<WaveStun>("bansheeWave", (go, w) =>
            {
                w.maxStunRadius = 6f;
                w.chargeTime = 3f;
                w.numWaves = 3;
                w.waveGap = 0.3f;
                w.cooldownMax = 0.5f;
                w.wavePrefab = Prefab("Wave", wave =>
                {
                    Add<MeshRenderer>(wave);
                    Add<BoxCollider>(wave, c => { c.isTrigger = true; c.size = new Vector3(3f, 1f, 0.5f); });
                    Add<Wave>(wave, v => { v.speed = 6f; v.startScale = 0.2f; v.stunDuration = 1.5f; });
                    SetLayer(wave, Entities);
                });
                Add<PhaseshiftWeapon>(go, p => p.animationS = Add<spriteSheetAnimation>(go));
            });
        }

        // ---- abilities' objects ----

        public static GameObject Cross()
        {
            return Prefab("Cross", go =>
            {
                Add<MeshRenderer>(go);
                Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 1.5f; });
                spriteSheetAnimation frames = Add<spriteSheetAnimation>(go, a => { a.numberOfFrames = 8; a.numberOfRows = 1; });
                Light2DRadial glow = Add<Light2DRadial>(go);
                // A "percentage" hit: the monster keeps 75% of its health.
                Add<Cross>(go, c => { c.damage = 75; c.crossAnimation = frames; c.glow = glow; c.startingRadius = 2f; c.radiusFlux = 1f; c.triggerEffect = Effect("CrossBurst"); });
                SetLayer(go, Entities);
            });
        }

        public static GameObject HypnoticGaze()
        {
            return Missile("HypnoticGaze", p => { p.damage = 0; p.stun = true; p.stunDuration = 2f; });
        }

        /// <summary>Darkness times its effect by the particle system of the cloud's first child.</summary>
        public static GameObject DarkCloud()
        {
            return Prefab("DarkCloud", go => Add<ParticleSystem>(Obj("Smoke", null, go), p => { p.duration = 5f; p.startLifetime = 4f; }));
        }

        // ---- blood, endings, minions, HUD ----

        public static GameObject BloodSplat()
        {
            return Prefab("BloodSplat", go =>
            {
                Add<MeshRenderer>(go);
                spriteSheetAnimation frames = Add<spriteSheetAnimation>(go);
                Add<bloodDrop>(go, b => b.anim = frames);
            });
        }

        /// <summary>The monster's death: a burst of blood splats.</summary>
        public static GameObject BloodExplosion()
        {
            return Prefab("BloodExplosion", go => Add<BloodExplosion>(go, b => { b.blood = BloodSplat(); b.numberOfSplaters = 8; }));
        }

        /// <summary>The ending's music, kept across the load into GameOver while it plays.</summary>
        public static GameObject Music(string name)
        {
            return Prefab(name, go => { Add<AudioSource>(go, a => a.clip = AudioClip.Blank(name)); Add<EndGameMusic>(go); });
        }

        /// <summary>MinionHandler's ghost: it hunts the nearest player not facing it and hurts on contact.</summary>
        public static GameObject Ghost()
        {
            return Prefab("Ghost", go =>
            {
                go.tag = "NPC";
                Add<MeshRenderer>(go);
                Add<SphereCollider>(go);
                Add<spriteSheetAnimation>(go);
                GhostAI ai = Add<GhostAI>(go, g => { g.speed = 1f; g.aggroDistance = 10f; });
                Add<NetworkView>(go, v => v.observed = ai);
                Add<DealDamage>(go, d => d.damage = 1);
                SetLayer(go, Entities);
            });
        }

        /// <summary>GuideArrows' arrow, with the progress indicator the artifacts' health and the revives show on.</summary>
        public static GameObject GuideArrow()
        {
            return Prefab("GuideArrow", go =>
            {
                Add<MeshRenderer>(go);
                GameObject progress = Obj("ProgressIndicator", null, go);
                Add<MeshRenderer>(progress);
                Add<ProgressIndicator>(progress);
            });
        }
    }
}
