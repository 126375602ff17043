namespace DraroRio
{
    /// <summary>
    /// The simulated units offered when the connection type is Demo. A unit's index in DemoUnit is
    /// its key in the unit list and the UnitID of its Demo.ScanEngine; ObjectNo is the object the
    /// unit answers as (3, a scanning frame with its sensor at object 1).
    /// </summary>
    public static class DemoDEFS
    {
        public static DemoUnitClass[] DemoUnit;

        static DemoDEFS()
        {
            InitUnitList();
        }

        public static void InitUnitList()
        {
            DemoUnit = new DemoUnitClass[]
            {
                new DemoUnitClass(3, "Demo Scanner 1", "DEMO-0001"),
                new DemoUnitClass(3, "Demo Scanner 2", "DEMO-0002")
            };
        }

        /// <summary>
        /// The demo units for discovery (AutoDiscover's DemoListDelegate): name and serial number
        /// of each, in DemoUnit's order.
        /// </summary>
        public static string[,] DemoList()
        {
            string[,] List = new string[DemoUnit.Length, 2];
            for (int i = 0; i < DemoUnit.Length; i++)
            {
                List[i, 0] = DemoUnit[i].UnitName;
                List[i, 1] = DemoUnit[i].SerialNumber;
            }
            return List;
        }
    }
}
