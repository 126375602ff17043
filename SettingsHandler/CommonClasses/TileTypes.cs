/*
 * Defines three byte constants, 0 to 2, used as tiling-mode codes.
 */
namespace SettingsHandler.CommonClasses
{
    public static class TileTypes
    {
        public const byte Vertically = 0;
        public const byte Horizontally = 1;
        public const byte Custom = 2;
    }
}
