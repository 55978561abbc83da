/*
 * Multi-value converter that maps a number to a width by running it through one of four piecewise
 * functions. The function is chosen by the index in values[0] and applied to values[1]. Each
 * function returns 0 for negative input and 100 past its upper bound.
 */
using System;
using System.Windows.Data;

namespace VELRATOR.GraphicsModuleProject.Wpf.FunctionBarGraph
{
    public class WidthFromFunction : IMultiValueConverter
    {
        /// <summary>
        /// Filled once by the static constructor, with indices 0 to 3 mapping to func1 to func4.
        /// </summary>
        static Func<double, double>[] functions;

        static WidthFromFunction()
        {
            functions = new Func<double, double>[4];
            functions[0] = func1;
            functions[1] = func2;
            functions[2] = func3;
            functions[3] = func4;
        }   
        
        /// <summary>
        /// Linear up to 0.916, so 0.5 gives 5. After that, a quadratic gives about 9.05 at 0.916
        /// and 99.9 at 1. A NaN fails every comparison and falls to the final branch, returning
        /// 100, in all four functions.
        /// </summary>
        private static double func1(double arg)
        {
            if(arg < 0)
            {
                return 0;
            }
            else if (arg >= 0 && arg < 0.916)
            {
                return 10*arg;
            }
            else if (arg >= 0.916 && arg <= 1)
            {
                return 10833.3 * arg * arg - 19675 * arg + 8941.6;
            }
            else
            {
                return 100;
            }
        }

        /// <summary>
        /// Halves the input, reaching exactly 100 at 200.
        /// </summary>
        private static double func2(double arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            else if (arg >= 0 && arg <= 200)
            {
                return 0.5 * arg;
            }
            else
            {
                return 100;
            }
        }

        /// <summary>
        /// At 2.6 the quadratic gives about 100.0 (15.648·6.76 − 2.224·2.6).
        /// </summary>
        private static double func3(double arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            else if (arg >= 0 && arg <= 2.6)
            {
                return 15.648 * arg * arg - 2.224 * arg;
            }
            else
            {
                return 100;
            }
        }

        /// <summary>
        /// At 8 the quadratic gives about 100.2 (4.352 + 96.64 − 0.787).
        /// </summary>
        private static double func4(double arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            else if (arg >= 0 && arg <= 8)
            {
                return 0.068 * arg * arg + 12.08 * arg - 0.787;
            }
            else
            {
                return 100;
            }
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] must be a boxed int from 0 to 3 and values[1] a boxed double. Any other
            // type throws InvalidCastException, and an index outside 0 to 3 throws
            // IndexOutOfRangeException.
            int i = (int) values[0];
            double value = (double) values[1];
            double ret = functions[i](value);
            return ret;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
