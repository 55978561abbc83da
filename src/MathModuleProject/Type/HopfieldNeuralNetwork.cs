/*
 * Exposes a read-only matrix layer and a settable size for a Hopfield-style network, with a Train
 * entry point that takes a boolean pattern.
 */
using System;

namespace VELRATOR.MathModuleProject.Type
{
    public class HopfieldNeuralNetwork
    {
        Matrix matrixLayer;
        public Matrix MatrixLayer
        {
            get
            {
                return matrixLayer;
            }
        }

        int size;
        public int Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }

        public void Train(bool[] pattern)
        {
        }
    }
}
