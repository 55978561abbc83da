/*
 * Supplies random integers, doubles and colours from one Random instance created in the
 * constructor and shared by every method. RectsWithRandomColor uses them to build a numX by numY
 * grid of adjacent rectangles, each Width by Heigth and each with its own random colour, and
 * flattens the grid with Tool<Rect>.From2DTo1D.
 */
using VELRATOR.MathModuleProject.Interface.Service;
using VELRATOR.MathModuleProject.Type;
using VELRATOR.MathModuleProject.Type.Vector;
using System;
using System.Windows.Media;

namespace VELRATOR.MathModuleProject.Service
{
    public class Generator : IGenerator
    {
        public Generator()
        {
            random = new Random();
        }

        public int RandomInt(int min, int max)
        {
            // As with Random.Next, max is exclusive, so RandomColor's RandomInt(0, 255) yields
            // channel values from 0 to 254.
            return random.Next(min, max);
        }

        public Color RandomColor()
        {
            return Color.FromRgb((byte)RandomInt(0,255), (byte)RandomInt(0, 255), (byte)RandomInt(0, 255));
        }

        public Rect[] RectsWithRandomColor(int numX, int numY, int Width, int Heigth)
        {
            Rect[,] rects = new Rect[numX,numY];
            Vector2D vMin, vMax;

            for (int i = 0; i < numX; i++)
            {
                for (int j = 0; j < numY; j++)
                {
                    // Cell (i, j) spans from (i*Width, j*Heigth) to ((i+1)*Width, (j+1)*Heigth),
                    // so neighbouring cells share edges; for example Width 10 and Heigth 5 put
                    // cell (2, 1) from (20, 5) to (30, 10).
                    vMin = new Vector2D(i*Width, j*Heigth);
                    vMax = new Vector2D((i+1)*Width,(j+1)*Heigth);
                    rects[i, j] = new Rect(vMin, vMax, RandomColor());
                }
            }

            Rect[] rects2 = Tool<Rect>.From2DTo1D(rects);

            return rects2;
        }

        public double RandomDouble(double min, double max, int digits)
        {
            // NextDouble's [0, 1) is scaled into [min, max) and then rounded to digits places, so
            // rounding can lift the value to max; for example min 1, max 2 and a draw of 0.456
            // give 1.456, which rounds to 1.46 with digits 2.
            double result = min + random.NextDouble() * (max - min);
            result = Math.Round(result,digits);
            return result;
        }

        Random random;
    }
}
