/*
 * Plain data holders with default values for product calibrations, recipes, per-constituent
 * readings and analog outputs, built entirely in constructors. CalArray creates 200 products, each
 * with four Calibration entries. RecipeArray creates 200 recipes, each with two ChannelClass
 * channels. Every array of class instances is filled during construction, so those slots can be
 * indexed without null checks.
 */
using System.Drawing;

namespace DraroRio
{
	public class Calibration
	{
		public float Zero;
		public float Span;
		public float AlarmHi;
		public float AlarmLo;
		public float AlertHi;
		public float AlertLo;
		public float RangeHi;
		public float RangeLo;
		public bool Enabled;
		public Calibration()
		{
			Zero = -20f;
			Span = 25f;
			AlarmHi = 90f;
			AlarmLo = 10f;
			AlertHi = 80f;
			AlertLo = 20f;
			RangeHi = 100f;
			RangeLo = 0f;
			Enabled = true;
		}
	}

	public class ChannelClass
	{
		public float AlarmHi;
		public float AlarmLo;
		public float AlertHi;
		public float AlertLo;
		public float RangeHi;
		public float RangeLo;
		public float Target;
		public ChannelClass()
		{
			AlarmHi = 8f;
			AlarmLo = 2f;
			AlertHi = 7f;
			AlertLo = 3f;
			RangeHi = 12f;
			RangeLo = 0f;
			Target = 6f;
		}
	}

	public class CalArray
	{
		public class CalDetails
		{
			public byte ConstituentMask;
			public string Name;
			/// <summary>
			/// Four slots, indexed 0 to 3 by the constructor loop.
			/// </summary>
			public Calibration[] Contituents = new Calibration[4];
			public ConstituentCollection EnabledConstituents = new ConstituentCollection();
			public CalDetails(int i)
			{
				// i is 1-based as passed by CalArray, so slot 0 is named "NEW PRODUCT(1)".
				Name = "NEW PRODUCT(" + i.ToString() + ")";
				for (int j = 0; j <= 3; j++)
					Contituents[j] = new Calibration();
			}
		}
		public CalDetails[] Details = new CalDetails[200];
		public CalArray(string caller)
		{
			// The bound 199 fills all 200 slots, and i + 1 makes the numbering 1-based.
			for (int i = 0; i <= 199; i++)
				Details[i] = new CalDetails(i + 1);
		}
	}

	public class RecipeArray
	{
		public class RecipeDetails
		{
			public string Name;
			public int CalInx;
			public ChannelClass[] Channel = new ChannelClass[2];
			public RecipeDetails(int i)
			{
				Name = "NEW RECIPE(" + i.ToString() + ")";
				CalInx = 1;
				Channel[0] = new ChannelClass();
				Channel[1] = new ChannelClass();
			}
		}
		public RecipeDetails[] Details = new RecipeDetails[200];
		public RecipeArray()
		{
			// Same 1-based numbering as CalArray: Details[0] is "NEW RECIPE(1)".
			for (int i = 0; i <= 199; i++)
				Details[i] = new RecipeDetails(i + 1);
		}
	}

	public class ConstituentCollection
	{
		public byte Count;
		/// <summary>
		/// The signed sbyte type lets each slot hold the -1 set below, which a byte could not.
		/// </summary>
		public sbyte[] Index = new sbyte[4];

		public ConstituentCollection()
		{
			Count = 0;
			Index[0] = -1;
			Index[1] = -1;
			Index[2] = -1;
			Index[3] = -1;
		}
	}

	public class ConstituentValuesCollection
	{
		public byte Count;
		public ConstituentValuesTemplate[] Details = new ConstituentValuesTemplate[4];

		/// <summary>
		/// Samples sets the length of each template's Array. Count starts at 0 even though all four
		/// templates exist.
		/// </summary>
		public ConstituentValuesCollection(int Samples)
		{
			Count = 0;
			Details[0] = new ConstituentValuesTemplate(Samples);
			Details[0].Colour = Color.Blue;
			Details[1] = new ConstituentValuesTemplate(Samples);
			Details[1].Colour = Color.Lime;
			Details[2] = new ConstituentValuesTemplate(Samples);
			Details[2].Colour = Color.Yellow;
			Details[3] = new ConstituentValuesTemplate(Samples);
			Details[3].Colour = Color.Red;
		}
	}

	public class ConstituentValuesTemplate
	{
		public float Single;
		public float Average;
		public object[] Array;
		public string Name;
		public Color Colour;
		public float Damp;
		public bool Algorithm;
		public string Units;
		public bool Enabled;
		/// <summary>
		/// Seven rows of two floats, left at zero by default.
		/// </summary>
		public float[,] Constants = new float[7, 2];

		public ConstituentValuesTemplate(int Samples)
		{
			// The elements stay null until assigned. Samples of 0 gives an empty array, and a
			// negative value throws OverflowException.
			Array = new object[Samples];
			Single = 0f;
			Name = string.Empty;
			Algorithm = false;
		}
	}

	public class AnalogTemplate
	{
		public float Hi;
		public float Lo;
		public sbyte Source;
		public float OutputCurrent;

		public AnalogTemplate(sbyte sbytIndex)
		{
			Source = sbytIndex;
			Hi = 100f;
			Lo = 0f;
		}
	}

	public class AnalogCollection
	{
		public AnalogTemplate[] Details = new AnalogTemplate[4];

		public AnalogCollection()
		{
			// x is both the array index and the Source, so Details[2].Source is 2.
			for (sbyte x = 0; x <= 3; x++)
				Details[x] = new AnalogTemplate(x);
		}
	}
}
