using System;
using System.Drawing;

namespace DraroRio.UnitStructures
{
	public class ConstituentValuesObject
	{
		// containers for RPC values (reported after each scan)
		public float Single;
		public float Average;
		public float SD;                    // standard deviation of the reading

		public object[] Array;              // array of reading

		public string Name;
		public Color Colour;
		// reading analyse settings
		public float Damp;
		public bool Algorithm;

		// bulk read settings

		public string Units;

		// Enabled
		public bool Enabled;

		public float[,] Constants;

		public ConstituentValuesObject(int Samples, Color Colour)
		{
			// Sets the number of reading slots; the slots start out null.
			Array = new object[Samples];
			Single = 0;
			Name = string.Empty;

			Algorithm = false;

			Units = "%";

			this.Colour = Colour;

			// Seven rows of two constants each, all starting at zero.
			Constants = new float[7, 2];
		}

	}
}
