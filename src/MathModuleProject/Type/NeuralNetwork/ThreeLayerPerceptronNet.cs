/*
 * Builds a three-layer network of Perceptron objects. The input layer has one-input neurons, each
 * hidden neuron reads every input neuron's output, and a single output neuron reads every hidden
 * neuron. Setting Input pushes values forward one layer at a time, after which Output reads the
 * output neuron. Hidden and output weights travel as one matrix, with a row per hidden neuron plus
 * a final row for the output neuron. Randomize and Crossbreed use that matrix so the genetic
 * algorithm can treat the whole net as one genome.
 */
using VELRATOR.MathModuleProject.Interface.TypeBehavior;
using VELRATOR.MathModuleProject.Type.Vector;
using System;

namespace VELRATOR.MathModuleProject.Type.NeuralNetwork
{
    public class ThreeLayerPerceptronNet: IGeneticGenerator<ThreeLayerPerceptronNet>, IGeneticEvaluator<ThreeLayerPerceptronNet>
    {
        Perceptron[] InputLayer;
        Perceptron[] HiddenLayer;
        Perceptron OutputLayer;

        public ThreeLayerPerceptronNet(int inputNeuronCount, int hiddenNeuronCount)
        {
            InputNeuronCount = inputNeuronCount;
            HiddenNeuronCount = hiddenNeuronCount;

            InputLayer = new Perceptron[InputNeuronCount];
            // Input neurons each take one value, and their single weight is set to 1 whenever
            // Input is set, so they only pass the value through the activation function.
            BuildLayer(InputNeuronCount, 1, InputLayer);

            HiddenLayer = new Perceptron[HiddenNeuronCount];
            BuildLayer(HiddenNeuronCount, InputNeuronCount, HiddenLayer);

            OutputLayer = new Perceptron(HiddenNeuronCount);
        }

        /// <summary>
        /// The default is 16 inputs and 16 hidden neurons, which matches Fitnes's 16-column check;
        /// GeneticAlgorithm's new() constraint creates specimens through this constructor.
        /// </summary>
        public ThreeLayerPerceptronNet()
            :this(16,16)
        {

        }

        public int InputNeuronCount
        {
            get { return inputNeuronCount; }
            set { inputNeuronCount = value; }
        }
        int inputNeuronCount;

        public int HiddenNeuronCount
        {
            get { return hiddenNeuronCount; }
            set { hiddenNeuronCount = value; }
        }
        int hiddenNeuronCount;

        public double[] Input
        {
            set 
            {
                // value must hold at least InputNeuronCount entries, and any entries beyond that
                // are ignored.
                for (int i = 0; i < InputNeuronCount; i++)
                {
                    InputLayer[i].Input = new double[] { value[i] };
                    InputLayer[i].Weights = new double[] { 1 };
                }

                // The hidden input is built only after every input neuron has been fed, and all
                // hidden neurons share this one array instance.
                double[] inputHidden = CreateHiddenLayerInput();
                for (int i = 0; i < HiddenNeuronCount; i++)
                {
                    HiddenLayer[i].Input = inputHidden;
                }


                // The output neuron's input is rebuilt after the hidden inputs change, so Output
                // reflects the latest Input.
                double[] inputOutput = CreateOutputLayerInput();
                OutputLayer.Input = inputOutput;
            }
        }

        public double Output
        {
            get 
            {
                return OutputLayer.Output;
            }
        }

        public Matrix Weights
        {
            get 
            {
                Matrix w = new Matrix(GetWeightsData());
                return w;
            }
            set 
            {
                // The matrix must be HiddenNeuronCount + 1 rows by InputNeuronCount columns, the
                // same layout GetWeightsData produces.
                if (value.Rows != HiddenNeuronCount+1 || value.Columns != InputNeuronCount) throw new Exception("złe wymiary matrycy");
                SetWeightsData(value);
            }
        }

        void BuildLayer(int neuronCount, int neuronInputCount, Perceptron[] list)
        {
            for (int i = 0; i < neuronCount; i++)
            {
                list[i] = new Perceptron(neuronInputCount);
            }
        }

        double[] CreateHiddenLayerInput()
        {
            double[] hiddenInputs = new double[InputNeuronCount];
            for (int i = 0; i < (InputNeuronCount); i++)
            {
                hiddenInputs[i] = InputLayer[i].Output;
            }
            return hiddenInputs;
        }

        double[] CreateOutputLayerInput()
        {
            double[] outputInputs = new double[HiddenNeuronCount];
            for (int i = 0; i < HiddenNeuronCount; i++)
            {
                outputInputs[i] = HiddenLayer[i].Output;
            }
            return outputInputs;
        }

        double[,] GetWeightsData()
        {
            // Row r holds hidden neuron r's weights and the last row holds the output neuron's; a
            // 16 by 16 net gives a 17 by 16 matrix.
            double [,] data = new double[HiddenNeuronCount + 1, InputNeuronCount];

            for (int r = 0; r < HiddenNeuronCount; r++)
            {
                for (int c = 0; c < InputNeuronCount; c++)
                {
                    data[r,c] = HiddenLayer[r].Weights[c];
                }
            }
            for (int c = 0; c < InputNeuronCount; c++)
            {
                data[HiddenNeuronCount,c] = OutputLayer.Weights[c]; 
            }
            return data;
        }

        void SetWeightsData(Matrix m)
        {
            for (int i = 0; i < HiddenNeuronCount; i++)
            {
                // Each hidden neuron takes row i, and Perceptron throws if the row length differs
                // from its input count.
                HiddenLayer[i].Weights = m.Row[i];
            }
            OutputLayer.Weights = m.Row[HiddenNeuronCount];
        }

        public void Randomize(int min, int max)
        {
            // The random matrix has the shape the Weights setter checks, so every hidden and
            // output weight is replaced.
            Matrix m = new Matrix(HiddenNeuronCount + 1, InputNeuronCount);
            m.Randomize(min, max);
            Weights = m;
        }

        public ThreeLayerPerceptronNet Crossbreed(ThreeLayerPerceptronNet specimen)
        {
            Matrix a = specimen.Weights;
            Matrix b = Weights;
            // The offspring keeps this specimen's layer sizes and takes its weights from
            // Matrix.Crossbreed of both parents' matrices.
            ThreeLayerPerceptronNet offspring = new ThreeLayerPerceptronNet(InputNeuronCount, HiddenNeuronCount);
            offspring.Weights = a.Crossbreed(b);
            return offspring;
        }

        public double Fitnes(Matrix inputs, double[] outputs, ThreeLayerPerceptronNet specimen)
        {
            double fitness = 0;
            // Only one training row of 16 values with one expected output is accepted. The score
            // is therefore 1 when that output matches and 0 otherwise.
            if (inputs.Rows != 1 || inputs.Columns != 16 || outputs.Length != 1) throw new Exception("złe wymiary matrycy uczącej");

            for (int i = 0; i < inputs.Rows; i++)
            {
                specimen.Input = inputs.Row[i];
                // The exact comparison fits the default Activation01, which yields only 0 or 1.
                if (specimen.Output == outputs[i])
                {
                    fitness += 1;
                }
            }

            return fitness;
        }
    }
}
