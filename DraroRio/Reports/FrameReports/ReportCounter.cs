using System;

namespace DraroRio.Reports.FrameReports
{
    /// <summary>
    /// Keeps the order number and roll counts in GeneralSettings, saving them after each change.
    /// Roll tracking only runs in ManualPeriodically naming mode.
    /// </summary>
    public static class ReportCounter
    {
        public static event EventHandler<EventArgs> ItemNoChanged;

        private static void FireItemNoChanged()
        {
            if (ItemNoChanged != null)
                ItemNoChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// Adjusts the expected report number by increment value
        /// </summary>
        /// <param name="inc"></param>
        public static void IncreaseExpectedRollsBy(int inc)
        {
            // inc may be negative, and the result is not limited to any range.
            GeneralSettings.ExpectedRolls += inc;
            GeneralSettings.Save(false);
        }

        /// <summary>
        /// Resets report number
        /// </summary>
        public static void ResetRollCount()
        {
            // Saves only when there is something to clear. PreviousOrderNo on its own does not
            // trigger a reset.
            if (GeneralSettings.ExpectedRolls > 0
                || GeneralSettings.ActualRolls > 0
                || GeneralSettings.PreviousRollID > 0)
            {
                GeneralSettings.ExpectedRolls = 0;
                GeneralSettings.ActualRolls = 0;
                GeneralSettings.PreviousRollID = 0;
                GeneralSettings.PreviousOrderNo = string.Empty;
                GeneralSettings.Save(false);
            }
        }

        /// <summary>
        /// Increments actual report number
        /// </summary>
        /// <returns></returns>
        public static int IncrementRollCount()
        {
            // In any other naming mode the count is forced to 0, so callers always get 0 back.
            if (GeneralSettings.LogNameMethod == DataTypes.LogFileNameMethod.ManualPeriodically)
                ++GeneralSettings.ActualRolls;
            else
                GeneralSettings.ActualRolls = 0;

            GeneralSettings.Save(false);

            FireItemNoChanged();

            return GeneralSettings.ActualRolls;
        }

        /// <summary>
        /// Stores current report id in table
        /// </summary>
        /// <param name="id"></param>
        public static void StoreCurrentRollID(long id)
        {
            if (GeneralSettings.LogNameMethod == DataTypes.LogFileNameMethod.ManualPeriodically)
                GeneralSettings.PreviousRollID = id;
            else
            {
                GeneralSettings.PreviousRollID = 0;
                GeneralSettings.PreviousOrderNo = string.Empty;
            }

            GeneralSettings.Save(false);
        }

        /// <summary>
        /// Gets current roll order number
        /// </summary>
        public static string CurrentOrder
        {
            get
            {
                return GeneralSettings.PreviousOrderNo;
            }
        }

        /// <summary>
        /// Initialising method for order/roll number counting
        /// </summary>
        /// <param name="Expected">Expected report</param>
        /// <param name="StartRollNumber">Expected roll number on the current order process.</param>
        /// <param name="OrderNumber">Order number attached to the process.</param>
        public static void Initialise(long id, int Expected, int StartRollNumber, string OrderNumber)
        {
            // Outside ManualPeriodically mode this does nothing at all, does not save and raises
            // no event.
            if (GeneralSettings.LogNameMethod == DataTypes.LogFileNameMethod.ManualPeriodically)
            {
                GeneralSettings.PreviousRollID = id;
                GeneralSettings.ActualRolls = StartRollNumber;
                GeneralSettings.ExpectedRolls = Expected;
                GeneralSettings.PreviousOrderNo = OrderNumber;
                GeneralSettings.Save(false);

                FireItemNoChanged();
            }
        }
    }
}
