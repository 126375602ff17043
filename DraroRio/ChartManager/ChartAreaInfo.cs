/*
 * Holds an integer area and a byte mask, both set once by the constructor and readable from
 * outside but not writable.
 */
namespace DraroRio.ChartManager {
    //------------------------------------------------------
    public class ChartAreaInfo {
        // Constructors
        //------------------------------------------------------
        public ChartAreaInfo(int area, byte mask) {
            Area = area;
            AreaMask = mask;
        }       // end Constructor


        //------------------------------------------------------
        public int Area { get; private set; }
        public byte AreaMask { get; private set; }


    }   // end class


}   // end namespace
