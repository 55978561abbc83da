/*
 * Random data contract: ints and doubles within ranges, doubles rounded to a digit count, WPF
 * Colors, and a numX by numY Rect array with random colours.
 */
using VELRATOR.MathModuleProject.Type;
using System.Windows.Media;

namespace VELRATOR.MathModuleProject.Interface.Service
{
    public interface IGenerator
    {
        int RandomInt(int min, int max);
        double RandomDouble(double min, double max, int digits);
        Color RandomColor();
        Rect[] RectsWithRandomColor(int numX, int numY, int Width, int Heigth);
    }
}
