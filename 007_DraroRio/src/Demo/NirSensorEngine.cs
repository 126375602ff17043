namespace DraroRio.Demo
{
    public class NirSensorEngine : weldaRix.Demo.ParseEngine
    {
        public NirSensorEngine(int UnitID) : base(UnitID) { }
        public override void StartEngine() { }
        public override void StopEngine() { }
        public override byte[] ParseAsciiMessage(string strInMessage) { return null; }
        public override byte[] ParseBinaryMessage(byte[] bytMessage) { return null; }
    }
}
