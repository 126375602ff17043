
namespace DraroRio.UnitStructures
{
    public class FrameObject
    {
        public RecipeObject[] Recipe;

        public DisplayDataClass DisplayData;

        public int NameLimit;                   // name length maximum
        public string Name;             // Name

        public ushort FaultMask;            // bit mask faults to deactivate

        public float ProductLostThreshold;  // length of web motion within which count is incremented, (inches)
        public int ProductLostCount;        // cycles of web motion too small to be called production

        public ClassDef.MinMax ProductLostThresholdLimits;
        public ClassDef.MinMax ProductLostCountLimits;

        public WebLengthEncoder WebEncoder;

        public float OverRun;               // delay between end of idle and drive to FIXED position (inches)
        public ClassDef.MinMax OverRunLimits;

        public ushort Status;               // scan/communication status 

        public string Version;

        public FrameObject(CommsInterface commsInterface = null)
        {
            // unit software version
            Version = "4.03d";

            WebEncoder = new WebLengthEncoder(commsInterface);

            // 101 recipes, indexes 0 to 100, each built with its own index.
            Recipe = new RecipeObject[101];
            for (int j = 0; j < Recipe.Length; j++)
                Recipe[j] = new RecipeObject(j);

            DisplayData = new DisplayDataClass();
            // Frame length 1700 with the motor edge at 200 and the idler edge at 1500, so both
            // edges sit inside the frame.
            DisplayData.SetFrameLength(1700);
            DisplayData.SetMotorEdge(200);
            DisplayData.SetIdlerEdge(1500);

            NameLimit = 40;             // maximum on unit
            Name = "";        // name

            // 0xFFFF sets all 16 bits of the mask.
            FaultMask = 0xFFFF;               // mask all faults active                               
            ProductLostThreshold = 0;       // bi-scan product lost threshold is off by default)
            ProductLostCount = 0;           // 0 cycles will produce product lost (bi=scan product lost is off by default)

            // Limits allow a negative threshold, -1000 to 1000, even though the default of 0 means
            // off.
            ProductLostThresholdLimits = new ClassDef.MinMax(-1000, 1000);
            ProductLostCountLimits = new ClassDef.MinMax(0, 50);


            OverRun = 0;    // by default overrun is off
            OverRunLimits = new ClassDef.MinMax(0, 6000);

            // 1024 is 0x0400, a single status bit set.
            Status = 1024;      // frame is configurating by default
        }
    }
}
