using VELRATOR.GraphicsModuleProject.Wpf.FunctionBarGraph;
using Xunit;

namespace Enterprise.Tests.Graphics
{
    public class FunctionBarGraphTests
    {
        public FunctionBarGraphTests() => WpfOnMono.Install();

        // The bar's width as FunctionBarGraphView's binding asks for it: curve number, then value.
        [Theory]
        [InlineData(0, 0.5, 5.0)]       // first curve, linear part
        [InlineData(0, 1.0, 99.9)]      // first curve, steep end
        [InlineData(1, 200.0, 100.0)]   // second curve, linear to its range end
        [InlineData(2, 2.6, 100.0)]
        [InlineData(3, 0.5, 5.27)]
        [InlineData(1, -3.0, 0.0)]      // below zero
        [InlineData(3, 9.0, 100.0)]     // past the curve's range
        [InlineData(0, double.NaN, 100.0)]
        public void WidthFollowsTheChosenCurve(int curve, double value, double width)
        {
            var result = (double)new WidthFromFunction().Convert(new object[] { curve, value }, typeof(double), null, null);

            Assert.Equal(width, result, 1);
        }
    }
}
