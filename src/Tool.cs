using VELRATOR.MathModuleProject.Extensions;
using VELRATOR.MathModuleProject.Interface.Service;
using VELRATOR.MathModuleProject.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace VELRATOR
{
    /// <summary>
    /// A static class with a type parameter gets a separate copy of its static fields for each T,
    /// so Tool&lt;int&gt; and Tool&lt;string&gt; each hold their own generator.
    /// </summary>
    public static class Tool<T>
    {
        public static IGenerator generator = new Generator();

        /// <summary>
        /// Compares by position using Equals on each element of acctual. Any mismatch, count
        /// difference, null list or null element ends in a message box instead of an exception, so
        /// callers never see a failure.
        /// </summary>
        public static void ListEquals(List<T> acctual, List<T> expected)
        {
            try
            {
                if (acctual == null || expected == null || acctual.Count != expected.Count)
                    throw new Exception("puste albo różna liczba elementów");
                else
                {
                    for (int i = 0; i < acctual.Count; i++)
                    {
                        if (!acctual[i].Equals(expected[i]))
                            throw new Exception("listy nie są równe");
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
        }

        public static void Print(List<T> result)
        {
            foreach (var item in result)
            {
                Console.WriteLine(item.ToString());
            }
        }

        public static string PrintMatrix(string label, T[,] matrix)
        {
            int rows = matrix.GetLength(0);
            int cols = matrix.GetLength(1);
            StringBuilder sb = new StringBuilder(label);
            T[] row = new T[cols];
            foreach (T item in row)
            {
                CopyByValueHelper.PropertyCopy(item);
            }
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++) row[j] = matrix[i, j];
                sb.Append("[");
                PrintCommaSepareted<T>(sb, row);
                sb.AppendLine("]");
            }
            return sb.ToString();
        }

        public static void PrintCommaSepareted<E>(StringBuilder sb, IEnumerable<E> c)
        {
            // The sequence is enumerated twice, once to count and once to append, so that the last
            // item is written without a trailing comma.
            int size = c.Count();
            int i = 0;
            foreach (var item in c)
            {
                if (i == size - 1)
                {
                    sb.AppendFormat($"{item}");
                }
                else
                    sb.AppendFormat($"{item},");
                i++;
            }
        }

        public static T[] From2DTo1D(T[,] data)
        {
            int h = data.GetLength(0);
            int w = data.GetLength(1);
            // For w = 4, element [1,2] lands at 1 * 4 + 2 = 6.
            T[] result = new T[h * w];
            for (int x = 0; x < h; x++)
            {
                for (int y = 0; y < w; y++)
                {
                    /// append row after row
                    result[x * w + y] = data[x, y];
                }
            }
            return result;
        }


        /// <summary>
        /// Every Tool&lt;T&gt; shares the one generator of its closed type. The range semantics of
        /// min and max are whatever RandomInt applies.
        /// </summary>
        public static int[] GenArray(int size, int min, int max)
        {
            int[] a = new int[size];
            for (int i = 0; i < a.Length; i++)
            {
                a[i] = generator.RandomInt(min, max);
            }
            return a;
        }


        /// <summary>
        /// An empty array prints just the label followed by ": ".
        /// </summary>
        public static void PrintArray<E>(string label, E[] a)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat($"{label}: ");
            for (int i = 0; i < a.Length; i++)
            {
                if (i == a.Length - 1)
                    sb.AppendFormat($"{a[i]}");
                else
                    sb.AppendFormat($"{a[i]},");
            }

            Console.WriteLine(sb.ToString());
        }

    }
}
