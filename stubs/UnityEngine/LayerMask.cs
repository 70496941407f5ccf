// Engine stand-in: layer mask value type and the layer name table.
namespace UnityEngine
{
    public struct LayerMask
    {
        private int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask layerMask)
        {
            return layerMask.mask;
        }

        // The engine's built-in layers; any other name gives -1.
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                default: return -1;
            }
        }
    }
}
