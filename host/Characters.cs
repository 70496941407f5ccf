// The host's character prefabs: the investigators (NetworkInit.playerPrefab, by
// CharacterSelectGUI.CharacterName) and the monsters (NetworkInit.monsterPrefabs, by MonsterName)
// that NetworkInit spawns. The weapons, effects and items they use are in Level.cs.
using System;
using UnityEngine;

static partial class Scenes
{
    /// <summary>
    /// Builds the investigator and monster prefabs on first request and caches them, so later calls
    /// return the same arrays and the same prefab Transforms.
    /// </summary>
    static class Characters
    {
        /// <summary>
        /// Each field stays null until its *Prefabs method first runs, and the ??= there fills it
        /// once.
        /// </summary>
        static Transform[] investigators, monsters;

        /// <summary>DETECTIVE, PSYCHIC, PRIEST, JOURNALIST, each with the ability CharacterSelectGUI's description names.</summary>
        public static Transform[] InvestigatorPrefabs()
        {
            // The array's order is Detective, Psychic, Priest, Journalist. Each entry hands
            // Investigator a lambda that adds the special ability to the new object, and Character
            // calls that lambda after the object's children exist.
            return investigators ??= new[]
            {
                Investigator("Detective", new Color(0f, 0f, 1f, 1f), go => Add<Detect>(go, d => { d.ping = Match.Ping(); d.cooldownMax = 10f; })),
                Investigator("Psychic", new Color(1f, 0f, 1f, 1f), go => Add<SecondSight>(go, s =>
                {
                    // Hidden makes the Sight child already inactive, so it does not show until
                    // something activates it.
                    s.sight = Match.Hidden("Sight", go);
                    s.startingScale = 1f;
                    s.maxScale = 6f;
                    s.growthRate = 4f;
                })),
                Investigator("Priest", new Color(1f, 0.92f, 0.016f, 1f), go => Add<InscribeCross>(go, c => { c.cross = Match.Cross(); c.cooldownMax = 10f; })),
                Investigator("Journalist", Color.green, go =>
                {
                    // The flash stuns the monster inside the area in front, unless a wall or door is in the way.
                    PhotoFlash photo = Add<PhotoFlash>(go, p => { p.cooldownMax = 10f; p.layerMask = new LayerMask { value = 1 << 0 }; });
                    // The box is 4 wide and 6 deep with its center 3 units ahead, so it covers
                    // from the character out to 6 units in front and 2 to each side. EffectArea
                    // reports only objects tagged Monster.
                    photo.flashArea = Match.Area(go, "CameraFlash", photo, new Vector3(4f, 2f, 6f), new Vector3(0f, 0f, 3f), "Monster");
                    // The Light2D sits on the flash area's object, not on the character, so it
                    // stays with the trigger.
                    photo.light = Add<Light2D>(photo.flashArea.gameObject);
                    return photo;
                }),
            };
        }

        /// <summary>WEREWOLF, BANSHEE, VAMPIRE, CHANGELING; the names are the ones DataPackageForGame tests for.</summary>
        public static Transform[] MonsterPrefabs()
        {
            return monsters ??= new[]
            {
                Monster("Monster_New", "The Werewolf", Match.Claws(),
                    go => Add<WolfCharge>(go, w => { w.speedTrail = Match.Hidden("SpeedTrail", go); w.cooldownMax = 10f; }),
                    go =>
                    {
                        HowlSwap howl = Add<HowlSwap>(go, h => h.cooldownMax = 10f);
                        // The returned collider is not kept. The 8 by 8 box, centered on the
                        // monster, reaches 4 units to each side and reports Player-tagged objects
                        // to the howl.
                        Match.Area(go, "HowlArea", howl, new Vector3(8f, 2f, 8f), Vector3.zero, "Player");
                        return howl;
                    }),
                Monster("Banshee", "The Banshee", Match.BansheeWave(), go =>
                {
                    // PhaseShift is added first because Scream holds a reference to it. The swap
                    // lambda below then finds this same component with GetComponent instead of
                    // adding another.
                    PhaseShift phase = Add<PhaseShift>(go, p => { p.chargeEffect = Match.Hidden("PhaseCharge", go); p.cooldownMax = 8f; });
                    Scream scream = Add<Scream>(go, s =>
                    {
                        s.damgeTiers = new[] { 2, 4, 8 };
                        s.chargeRateSlow = 0.3f;
                        s.chargeRateFast = 0.6f;
                        s.lineDefaultColor = new Color(0.5f, 0.25f, 0.8f, 1f);
                        s.phaseShift = phase;
                        s.cooldownMax = 6f;
                    });
                    // The cone is 6 by 6 and centered 3 ahead, so it covers 0 to 6 units in front
                    // and 3 to each side.
                    scream.damageCone = Match.Area(go, "DamageCone", scream, new Vector3(6f, 2f, 6f), new Vector3(0f, 0f, 3f), "Player").transform;
                    // Only the template's transform is stored. It stays an active child carrying a
                    // LineRenderer.
                    GameObject template = Obj("ChargeTemplate", null, go);
                    Add<LineRenderer>(template);
                    scream.chargeTemplate = template.transform;
                    scream.chargeEffect = Match.Hidden("ScreamCharge", go);
                    return scream;
                }, go => go.GetComponent<PhaseShift>()),
                Monster("Dracula", "Dracula", Match.Saber(),
                    go => Add<Hypnotize>(go, h => { h.projectileType = Match.HypnoticGaze(); h.range = 10f; h.cooldownMax = 8f; }),
                    go => Add<Darkness>(go, d => { d.darkCloud = Match.DarkCloud(); d.cooldownMax = 15f; })),
                // "Not ready for prime time": the werewolf's claws, the lantern that grows while held, no swap.
                Monster("Changeling", "The Changeling", Match.Claws(), go =>
                {
                    Add<Light>(Obj("footlight2", null, go), l => l.range = 4f);
                    return Add<InspectAbility>(go);
                }, go => Add<MonsterSwapBehavior>(go)),
            };
        }

        /// <summary>Swaps to the secondary weapon, revives from its downed body, regenerates, and carries a flickering flashlight.</summary>
        static Transform Investigator(string name, Color color, Func<GameObject, Ability> special)
        {
            // Investigators share the Player tag, the player health and speed from GlobalData, and
            // a plain SwapBehavior.
            return Character(name, "Player", color, GlobalData.playerHealth, GlobalData.playerSpeed, special, go => Add<SwapBehavior>(go), (go, player) =>
            {
                player.corpse = Match.DownedPlayer();
                Add<healthRegen>(go, r => r.regenRate = 5f);
                // This Find depends on Character having already created a child named
                // "flashlight", because the more callback runs after the children are built.
                // Renaming that child in Character breaks this lookup.
                GameObject flashlight = go.transform.Find("flashlight").gameObject;
                Add<Light>(flashlight, l => l.range = 8f);
                Add<TwitchLight>(flashlight, t => { t.rangeFlickerPercent = 0.1f; t.twitchTimeIn = 0.3f; t.twitchTimeVariationPercent = 1f; });
            });
        }

        /// <summary>Starts with its own weapon; its sight light shows on its own peer and in the ending.</summary>
        static Transform Monster(string name, string title, Weapon weapon, Func<GameObject, Ability> special, Func<GameObject, SwapBehavior> swap)
        {
            return Character(name, "Monster", Color.red, GlobalData.monsterHealth, GlobalData.monsterSpeed, special, swap, (go, player) =>
            {
                // Match.Prefab builds each name once, so the werewolf and the changeling receive
                // the same cached claws prefab.
                player.defaultStartingWeapon = weapon;
                // The sight light starts inactive, and monsterVision receives it to control.
                GameObject sight = Match.Hidden("sightlight", go);
                Add<monsterVision>(go, v => v.monsterLight = sight);
                Add<DramaticEnding>(go, d =>
                {
                    d.monsterName = title;
                    d.deathEffect = Match.BloodExplosion();
                    d.victoryMusic = Match.Music("VictoryMusic");
                    d.defeatMusic = Match.Music("DefeatMusic");
                });
            });
        }

        /// <summary>
        /// What Player looks up: the body it moves and animates (torso and Legs), flashlight/weaponpivot
        /// for the weapons, the interaction prompt, the stun indicator, its special and swap abilities.
        /// </summary>
        static Transform Character(string name, string tag, Color color, int health, float speed,
            Func<GameObject, Ability> special, Func<GameObject, SwapBehavior> swap, Action<GameObject, Player> more)
        {
            // Engine.MakeAsset runs this build callback, and the returned object's transform
            // becomes the prefab. The steps inside are ordered: base components, then children,
            // then Player, then special, swap and more, then the layer.
            return Engine.MakeAsset(name, go =>
            {
                go.tag = tag;
                Add<NetworkView>(go);
                Add<Rigidbody>(go, r => { r.useGravity = false; r.freezeRotation = true; });
                Add<CapsuleCollider>(go);
                Add<MeshRenderer>(go);
                Add<AudioSource>(go);
                Add<spriteSheetAnimation>(go);
                GameObject flashlight = Obj("flashlight", null, go);
                Obj("weaponpivot", null, flashlight).transform.localPosition = new Vector3(0f, 0f, 0.4f);
                GameObject legs = Obj("Legs", null, go);
                Add<MeshRenderer>(legs);
                Add<spriteSheetAnimation>(legs);
                GameObject prompt = Obj("InteractionPrompt", null, go);
                Add<LineRenderer>(prompt);
                Add<InteractionPrompt>(prompt);
                // The indicator is created hidden before Player is added, so the initializer can
                // assign it.
                GameObject stunned = Match.Hidden("StunnedIndicator", go);
                Player player = Add<Player>(go, p =>
                {
                    p.color = color;
                    p.startingHealth = health;
                    p.movementSpeed = speed;
                    p.splater = Match.BloodSplat();
                    p.stunnedIndicator = stunned;
                });
                // special runs before swap, which the Banshee depends on. Her swap lambda looks up
                // the PhaseShift her special added, and if these two lines were swapped,
                // GetComponent would find nothing and return null.
                player.specialAbility = special(go);
                player.swapBehavior = swap(go);
                more(go, player);
                // SetLayer comes last so that every child added by special, swap and more, such as
                // the flash, howl and cone areas and the hidden sight objects, also lands on
                // Entities. Inactive children are included because GetComponentsInChildren is
                // called with true.
                Match.SetLayer(go, Match.Entities);
            }).transform;
        }
    }
}
