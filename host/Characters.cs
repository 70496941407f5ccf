// The host's character prefabs: the investigators and monsters that NetworkInit spawns.
using UnityEngine;

static partial class Scenes
{
    static class Characters
    {
        static Transform[] investigators, monsters;

        public static Transform[] InvestigatorPrefabs()
        {
            return investigators ??= new[] { Prefab("Detective"), Prefab("Psychic"), Prefab("Priest"), Prefab("Journalist") };
        }

        public static Transform[] MonsterPrefabs()
        {
            return monsters ??= new[] { Prefab("Monster_New"), Prefab("Banshee"), Prefab("Dracula"), Prefab("Changeling") };
        }

        static Transform Prefab(string name)
        {
            return Engine.MakeAsset(name, go => { }).transform;
        }
    }
}
