/*
 * Models one neuron whose Output sums each input times its weight and adds the integer Bias. It
 * passes the total through ActivationFunction, which defaults to a step returning 1 for positive
 * sums and 0 otherwise. Size fixes how many inputs and weights it holds, and Input and Weights
 * reject arrays of any other length.
 */
using System;

namespace VELRATOR.MathModuleProject.Type
{
    public class Perceptron
    {
        public Perceptron(int size)
        {
            Size = size;
            ActivationFunction = Activation01;
        }

        public Func<double,double> ActivationFunction
        {
            get { return activationFunction; }
            set { activationFunction = value; }
        }
        Func<double, double> activationFunction;

        /// <summary>
        /// A sum of exactly 0 maps to 0, so a neuron with all-zero weights and bias 0 outputs 0.
        /// </summary>
        public double Activation01(double input)
        {
            if (input > 0) return 1;
            else return 0;
        }

        public int Size
        {
            get
            {
                return size;
            }
            set
            {
                // Changing Size replaces the input and weights with new zero arrays, while setting
                // the same size keeps them.
                if (value != size)
                {
                    size = value;
                    CreatePerceptronStructure();
                }
            }
        }
        int size;

        public double[] Input
        {
            get 
            { 
                return input; 
            }
            set
            {
                // The caller's array reference is stored rather than copied, so later writes to
                // that array change this neuron's input.
                SetIfSizeOk(ref input, ref value); 
            }
        }
        double[] input;

        public double[] Weights
        {
            get 
            { 
                return weights; 
            }
            set
            {
                SetIfSizeOk(ref weights, ref value);
            }
        }
        double[] weights;

        public int Bias
        {
            get { return bias; }
            set { bias = value; }
        }
        int bias;

        public double Output
        {
            get
            {
                // For example, inputs {1, 0}, weights {0.5, -2} and bias 0 sum to 0.5, which
                // Activation01 turns into 1.
                output = 0;
                for (int i = 0; i < size; i++)
                {
                    output += (input[i] * weights[i]);
                }
                output += Bias;
                return ActivationFunction.Invoke(output); 
            }
        }
        double output;

        void CreatePerceptronStructure()
        {
            input = new double[size];
            weights = new double[size];
        }

        void SetIfSizeOk(ref double[] store, ref double[] data)
        {
            if (data.Length == size)
            {
                store = data;
            }
            else
            {
                throw new ArgumentOutOfRangeException("data size not equals size of perceptron");
            }
        }
    }
}
