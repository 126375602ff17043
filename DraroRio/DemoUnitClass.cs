/*
 * Holds a unit's object number, name and serial number as public fields, all set by the
 * constructor.
 */
namespace DraroRio
{
    public class DemoUnitClass
    {
        public byte ObjectNo;
        public string SerialNumber;
        public string UnitName;

        public DemoUnitClass(byte obj, string name, string serial)
        {
            ObjectNo = obj;
            UnitName = name;
            SerialNumber = serial;
        }

    }
}
