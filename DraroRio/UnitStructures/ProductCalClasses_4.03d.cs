namespace DraroRio.UnitStructures
{
	public class ProdCalObject
	{
		public byte ConstituentMask;                 //mask for payout and name of constituent for each of the measurement types
		public string Name;                         //name for calibration file

		public CalObject[] ConstituentJG1 = new CalObject[4];//container for JG1 calibrations
		public ConstituentEnabledObject EnabledConstituents = new ConstituentEnabledObject();



		public ProdCalObject(int i)
		{
			Name = "NEW PRODUCT(" + i.ToString() + ")";
			// 0x0f sets the low four bits, one for each of the four JG1 calibrations.
			ConstituentMask = (0x0f);       // constituent and payout mask
										   // JG1 Calibrations
			for (int j = 0; j < 4; j++)
				ConstituentJG1[j] = new CalObject();
		}

	}
}
