/*
 * Runs a fixed two-input network of three Perceptrons: two hidden neurons that both read the raw
 * input pair, and one output neuron that reads their outputs. Its six weights travel as a 3 by 2
 * matrix with one row per neuron, which lets the genetic algorithm randomize and crossbreed it.
 * Fitnes scores it on four input rows against four expected outputs.
 */
using VELRATOR.MathModuleProject.Interface.TypeBehavior;
using VELRATOR.MathModuleProject.Type.Vector;
using System;

namespace VELRATOR.MathModuleProject.Type
{
    public class XorNetwork : IGeneticGenerator<XorNetwork>, IGeneticEvaluator<XorNetwork>
    {
        Perceptron input1;
        Perceptron input2;
        Perceptron output;

        public XorNetwork()
        {
            input1 = new Perceptron(2);
            input2 = new Perceptron(2);
            output = new Perceptron(2);
        }

        public double[] Input
        {
            set
            {
                input1.Input = value;
                input2.Input = value;
                // The hidden outputs are computed here, when Input is set, so Output reflects the
                // pair most recently set.
                output.Input = new double[] { input1.Output, input2.Output };
            }
        }

        public double Output
        {
            get
            {
                return output.Output;
            }
        }

        public Matrix Weights
        {
            get
            {
                // Rows 0 and 1 are the two hidden neurons' weights and row 2 is the output
                // neuron's.
                Matrix m = new Matrix(3, 2);
                m.Row[0] = input1.Weights;
                m.Row[1] = input2.Weights;
                m.Row[2] = output.Weights;
                return m;
            }
            set
            {
                if (value.Rows != 3 || value.Columns != 2) throw new Exception("złe wymiary matrycy");
                input1.Weights = value.Row[0];
                input2.Weights = value.Row[1];
                output.Weights = value.Row[2];
            }
        }

        public void Randomize(int min, int max)
        {
            Matrix m = new Matrix(3, 2);
            m.Randomize(min, max);
            Weights = m;
        }

        public XorNetwork Crossbreed(XorNetwork specimen)
        {
            Matrix A = specimen.Weights;
            Matrix B = Weights;
            XorNetwork offspring = new XorNetwork();
            offspring.Weights = A.Crossbreed(B);
            return offspring;
        }

        public double Fitnes(Matrix inputs, double[] outputs, XorNetwork specimen)
        {
            double fitness = 0d;
            // Each correct case adds 0.25, so only all four right reaches the 1.0 TargetFitnes
            // looks for; three correct cases give 0.75.
            double step = (double)1 / 4;
            if (inputs.Rows != 4 || inputs.Columns != 2 || outputs.Length != 4) throw new Exception("złe wymiary matrycy uczącej");
            for (int i = 0; i < 4; i++)
            {
                specimen.Input = inputs.Row[i];
                if (specimen.Output == outputs[i])
                {
                    fitness += step;
                }
            }
            return fitness;
        }
    }
}
