/*
 * Holds one set of web measurements: each setter scales its input by FrameLengthModifier into a
 * Raw value and converts that with ImperialMetric.Distance.Display_mm into the matching display
 * property. Web width is either set directly or derived from the two edges once both are present,
 * and Collected is true once both edges and the width have been set since the last Reset.
 */
namespace DraroRio.UnitStructures
{
    public class DisplayDataClass
    {
        /// <summary>
        /// Multiplies every incoming value except the edge-derived width, which is built from edges
        /// already scaled; it stays 1.0 in this class.
        /// </summary>
        private float FrameLengthModifier = 1.0f;

        #region Constructor
        public DisplayDataClass()
        {
            Reset();
        }
        #endregion

        #region Properties
        public bool WidthDataCollected { get; set; }
        public bool MotorEdgeDataCollected { get; set; }
        public bool IdlerEdgeDataCollected { get; set; }

        public double RawIdlerEdgeValue { get; private set; }
        public double RawMotorEdgeValue { get; private set; }
        public double RawWidthValue { get; private set; }
        public float RawPositionValue { get; private set; }
        public double RawFrameLengthValue { get; private set; }

        public double FrameLength { get; private set; }
        public double IdlerEdge { get; private set; }
        public double MotorEdge { get; private set; }
        public double WebWidth { get; private set; }
        public float Position { get; private set; }
        public bool Collected { get { return (WidthDataCollected && MotorEdgeDataCollected && IdlerEdgeDataCollected); } }
        #endregion

        #region Public Methods 
        public void DisplayData()
        {
            Reset();
        }

        /// <summary>
        /// No range check, so zero and negative positions are stored.
        /// </summary>
        public void SetPosition(float fltValue)
        {
            RawPositionValue = fltValue * FrameLengthModifier;
            Position = ImperialMetric.Distance.Display_mm(RawPositionValue);
        }

        /// <summary>
        /// Values of zero or less are ignored and set no flag. When the motor edge is already in,
        /// width is idler minus motor from the scaled values, so idler 120 and motor 20 give 100,
        /// with no second scaling.
        /// </summary>
        public void SetIdlerEdge(double dblValue)
        {
            if (dblValue > 0)
            {
                RawIdlerEdgeValue = dblValue * FrameLengthModifier;
                if (MotorEdgeDataCollected)
                    SetWidthDirect(RawIdlerEdgeValue - RawMotorEdgeValue);
                IdlerEdge = ImperialMetric.Distance.Display_mm(RawIdlerEdgeValue);
                IdlerEdgeDataCollected = true;
            }
        }

        public void SetMotorEdge(double dblValue)
        {
            if (dblValue > 0)
            {
                RawMotorEdgeValue = dblValue * FrameLengthModifier;
                if (IdlerEdgeDataCollected)
                    SetWidthDirect(RawIdlerEdgeValue - RawMotorEdgeValue);
                MotorEdge = ImperialMetric.Distance.Display_mm(RawMotorEdgeValue);
                MotorEdgeDataCollected = true;
            }
        }

        private void SetWidthDirect(double dblValue)
        {
            RawWidthValue = dblValue;
            WebWidth = ImperialMetric.Distance.Display_mm(dblValue);
            WidthDataCollected = true;           
        }

        /// <summary>
        /// Unlike the edge-derived width, this value is scaled by FrameLengthModifier.
        /// </summary>
        public void SetWidth(double dblValue)
        {
            RawWidthValue = dblValue * FrameLengthModifier;
            WebWidth = ImperialMetric.Distance.Display_mm(RawWidthValue);
            WidthDataCollected = true;
        }

        public void SetFrameLength(double dblValue)
        {
            if (dblValue > 0)
            {
                RawFrameLengthValue = dblValue * FrameLengthModifier;
                FrameLength = ImperialMetric.Distance.Display_mm(RawFrameLengthValue);
            }
        }

        /// <summary>
        /// Leaves RawWidthValue, RawPositionValue, Position and FrameLength at their last values.
        /// </summary>
        public void Reset()
        {
            RawFrameLengthValue = 0;
            RawMotorEdgeValue = 0;
            RawIdlerEdgeValue = 0;
            IdlerEdge = 0;
            MotorEdge = 0;
            WebWidth = 0;
            WidthDataCollected = false;
            MotorEdgeDataCollected = false;
            IdlerEdgeDataCollected = false;
        }
        #endregion
    }
}
