using System;
using VELRATOR.MathModuleProject.Type;
using Xunit;

namespace Enterprise.Tests.Math
{
    /// <summary>
    /// Matrix, XorNetwork, the genetic training and Tool&lt;T&gt; all hold the Generator, whose
    /// IGenerator members name WPF's Color, so they cannot load under Mono; the perceptron can.
    /// </summary>
    public class PerceptronTests
    {
        [Theory]
        [InlineData(0, 0, 0)]
        [InlineData(0, 1, 0)]
        [InlineData(1, 0, 0)]
        [InlineData(1, 1, 1)]
        public void Perceptron_fires_only_when_weighted_sum_plus_bias_is_positive(double a, double b, double expected)
        {
            var and = new Perceptron(2) { Weights = new double[] { 1, 1 }, Bias = -1, Input = new[] { a, b } };

            Assert.Equal(expected, and.Output);
        }

        [Fact]
        public void Perceptron_refuses_inputs_or_weights_of_another_size()
        {
            var perceptron = new Perceptron(2);

            Assert.Throws<ArgumentOutOfRangeException>(() => perceptron.Input = new double[3]);
            Assert.Throws<ArgumentOutOfRangeException>(() => perceptron.Weights = new double[1]);
        }
    }
}
