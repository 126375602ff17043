using System;
using System.Globalization;
using System.Threading;
using jalsaVio;
using Xunit;

namespace DraroRio.Tests
{
    public class JalsaVioTests : IDisposable
    {
        private readonly CommandParser Parser = CommandParser.GetInstance();
        private readonly CultureInfo Culture = Thread.CurrentThread.CurrentCulture;

        // The float fields are read with a dot whatever the machine's culture, here one with a
        // decimal comma.
        public JalsaVioTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = Culture;
        }

        [Fact]
        public void EachTemplate_ParsesItsParameters()
        {
            var intString = Parser.IntString("3 zone a");
            Assert.True(intString.Valid);
            Assert.Equal(CommandParser.RESPONSE_OK, intString.Error);
            Assert.Equal(3, intString.intVal);
            Assert.Equal("zone a", intString.strVal);

            Assert.Equal(-7, Parser.GetInt("-7").intVal);
            Assert.Equal(0x1F, Parser.GetHex("1F").intVal);
            Assert.Equal(1.5f, Parser.GetFloat("1.5").fltVal);

            var intInt = Parser.IntInt("4 5");
            Assert.Equal(new[] { 4, 5 }, new[] { intInt.intVal1, intInt.intVal2 });

            var intIntInt = Parser.IntIntInt("1 2 3");
            Assert.Equal(new[] { 1, 2, 3 }, new[] { intIntInt.intVal1, intIntInt.intVal2, intIntInt.intVal3 });

            var intIntFloat = Parser.IntIntFloat("1 2 0.25");
            Assert.Equal(new[] { 1f, 2f, 0.25f }, new[] { intIntFloat.intVal1, intIntFloat.intVal2, intIntFloat.fltVal });

            var intFloat = Parser.IntFloat("6 2.5");
            Assert.Equal(6, intFloat.intVal);
            Assert.Equal(2.5f, intFloat.fltVal);

            // The hex field is narrowed to its low byte.
            var intHex = Parser.IntHex("2 1FF");
            Assert.Equal(2, intHex.intVal);
            Assert.Equal(0xFF, intHex.bytVal);
        }

        [Fact]
        public void MissingOrBadFields_GiveTheInvalidParamResponse()
        {
            PsTemplate[] bad =
            {
                Parser.IntString("x y"), Parser.GetInt("1.5"), Parser.GetHex("G1"), Parser.GetFloat("abc"),
                Parser.IntInt("4"), Parser.IntIntInt("1 2"), Parser.IntIntInt("1 x 3"),
                Parser.IntIntFloat("1 2 x"), Parser.IntFloat("x 2.5"), Parser.IntHex("2 XZ"),
            };

            Assert.All(bad, r =>
            {
                Assert.False(r.Valid);
                Assert.Equal(CommandParser.RESPONSE_INVALID_PARAM, r.Error);
            });
        }
    }
}
