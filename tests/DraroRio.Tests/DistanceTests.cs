using ImperialMetric;
using Xunit;

namespace DraroRio.Tests
{
    // Distance.Metric is process-wide, so all its tests stay in this one class (run one at a time).
    public class DistanceTests
    {
        [Fact]
        public void Imperial_ShowsInchesAndFeetAndTakesThemBackAsMetric()
        {
            Distance.Metric = false;

            Assert.Equal("in.", Distance.DisplayInches);
            Assert.Equal(1.0, Distance.Display_mm(25.4), 3);
            Assert.Equal(1.0f, Distance.Display_cm(2.54f), 3);
            Assert.Equal(25.4, Distance.Set_mm("1"), 3);
            Assert.Equal(25.4f, Distance.Set_mm(1.0f), 3);
            Assert.Equal(3.048, Distance.Set_Feet_to_m(10.0), 3);
        }

        [Fact]
        public void Metric_PassesMillimetresThroughAndShowsMetres()
        {
            Distance.Metric = true;

            Assert.Equal("mm", Distance.DisplayInches);
            Assert.Equal(25.4, Distance.Display_mm(25.4), 3);
            Assert.Equal(25.0, Distance.Set_mm("25"), 3);
            Assert.Equal(2.5, Distance.Display_m(2500.0), 3);
        }
    }
}
