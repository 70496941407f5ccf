// Engine stand-in: layer mask value type and the layer name table (the engine's built-in layers,
// plus the project's own, which the host names).
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };

        public int value;

        public static implicit operator int(LayerMask layerMask) { return layerMask.value; }

        public static implicit operator LayerMask(int mask) { return new LayerMask { value = mask }; }

        /// <summary>The host names the project's layers (8 to 31).</summary>
        public static void Define(int layer, string layerName) { names[layer] = layerName; }

        /// <summary>The layer's index, or -1 for a name no layer has.</summary>
        public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
    }
}
