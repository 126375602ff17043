using System.IO;
using System.Text;
using Steema.TeeChart;
using Steema.TeeChart.Export;
using Steema.TeeChart.Languages;
using Steema.TeeChart.Styles;
using Xunit;

namespace DraroRio.Tests
{
    public class TeeChartTests
    {
        [Fact]
        public void SpanishConst_SetsSpanishAndKeepsEnglishWhereItHasNone()
        {
            string english = Texts.FunctionCustom;
            try
            {
                // Catalan first: the Spanish set starts again from English, so no Catalan text stays.
                CatalanConst.SetTexts();
                SpanishConst.SetTexts();

                Assert.Equal("Línea", Texts.GalleryLine);
                Assert.Equal("Esta versión de EVALUACIÓN de TeeChart evaluation ha expirado.", Texts.ExpireMsg1_WinForm);
                Assert.Equal("Por favor, vean http://www.steema.com/order por una versión más actual.", Texts.ExpireMsg2_WinForm);
                Assert.Equal(english, Texts.FunctionCustom);
                Assert.Equal("Andros", Texts.AndrosTheme);
            }
            finally
            {
                English.SetTexts();
            }
        }

        [Fact]
        public void JavascriptFormat_WritesTheSeriesDataAsScript()
        {
            var chart = new Chart();
            chart.Header.Text = "Kiln temps";
            var line = new Line(chart) { Title = "Reel A" };
            line.Add(10, 2.5);
            line.Add(20, 3.75);

            var stream = new MemoryStream();
            new JavascriptFormat(chart).Save(stream);
            string script = Encoding.UTF8.GetString(stream.ToArray());

            Assert.Contains("chart1=new Tee.Chart(\"canvas1\");", script);
            Assert.Contains("var line1=  chart1.addSeries(new Tee.Line());", script);
            Assert.Contains("line1.data.values=[2.5,3.75];", script);
            Assert.Contains("line1.data.x=[10,20];", script);
            Assert.Contains("<title>Kilntemps</title>", script);
            Assert.Contains("chart1.draw();", script);
        }
    }
}
