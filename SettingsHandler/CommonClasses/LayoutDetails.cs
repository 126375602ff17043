/*
 * Holds one unit's saved window geometry (ID, position, size and stacking order) as passed to and
 * returned by SavedWindowsLayout.
 */
using System;

namespace SettingsHandler.CommonClasses
{
    public class LayoutDetails
    {
        public int zIndex = 0;
        public decimal Width = 0;
        public decimal Height = 0;
        public decimal PosX = 0;
        public decimal PosY = 0;
        public string UnitID = String.Empty;

        /// <summary>
        /// Without explicit values the unit is 200 by 200 at the origin with z-order 0.
        /// </summary>
        public LayoutDetails(string unitID, decimal width = 200, decimal height = 200, decimal posX = 0, decimal posY = 0, int zindex = 0)
        {
            UnitID = unitID;
            Width = width;
            Height = height;
            PosX = posX;
            PosY = posY;
            zIndex = zindex;
        }
    }
}
