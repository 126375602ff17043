/*
 * Holds sampler step settings for purge, fill, measure and delay, each 10 by default, plus a
 * Limits range. Type numbers those four steps 0 to 3.
 */
namespace DraroRio.UnitStructures
{
    public class SamplerObject
    {
        public enum Type : int
        {
            Purge,
            Fill,
            Measure,
            Delay
        }

        public int Purge;
        public int Fill;
        public int Measure;
        public int Delay;
        public ClassDef.MinMax Limits;

        public SamplerObject()
        {
            Purge = 10;
            Fill = 10;
            Measure = 10;
            Delay = 10;
            Limits = new ClassDef.MinMax();
        }
    }
}
