/*
 * Holds a count and four signed index slots, each starting at -1.
 */
namespace DraroRio.UnitStructures
{
	public class ConstituentEnabledObject
	{	
		public byte Count;
    public sbyte[] Index = new sbyte[4];
		
		public ConstituentEnabledObject()
		{
			Count = 0;
      Index[0] = -1;
      Index[1] = -1;
      Index[2] = -1;
      Index[3] = -1;
		}
	}
}
