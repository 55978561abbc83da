using VELRATOR.MathModuleProject.Extensions;
using VELRATOR.MathModuleProject.Interface.Service;
using VELRATOR.MathModuleProject.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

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

    /// <summary>
    /// Text parsing and small helpers shared by the model, import, filter and view code. The
    /// parsers never throw on bad text: they give null or the caller's default instead.
    /// </summary>
    public static class Tool
    {
        /// <summary>
        /// A cell or label trimmed; null, empty or whitespace-only text gives null.
        /// </summary>
        public static string ParseStr(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
        }

        /// <summary>
        /// Null (a missing value or an empty Nullable) becomes DBNull for a DataRow or a procedure
        /// parameter.
        /// </summary>
        public static object InsertToDbValue(object value)
        {
            return value ?? DBNull.Value;
        }

        /// <summary>
        /// Removes every occurrence, e.g. "name=Clis" less "name=" gives "Clis".
        /// </summary>
        public static string RemoveFromString(this string value, string toRemove)
        {
            return value.Replace(toRemove, "");
        }

        public static string ReplaceWhiteSpaceWithString(string value, string replacement)
        {
            return Regex.Replace(value, @"\s+", replacement);
        }

        /// <summary>
        /// True for a value made of letters alone, or empty: Animal's and Sample's identity texts
        /// (ToString01/02) take such an id for no id and give an empty text, while ids of letters
        /// and digits (PL00004, SPG123) keep their own text.
        /// </summary>
        public static bool HasLetters(this string value)
        {
            return value.All(char.IsLetter);
        }

        /// <summary>
        /// Appends tabs, then the text with each {i} replaced by args[i] (other braces, as in the
        /// generated XAML bindings and "{ get; set; }", stay as they are), then a line break when
        /// newLine is set.
        /// </summary>
        public static void Append(StringBuilder sb, string format, int tabs = 0, bool newLine = true, params string[] args)
        {
            sb.Append('\t', tabs);
            for (int i = 0; i < args.Length; i++)
                format = format.Replace("{" + i + "}", args[i]);
            sb.Append(format);
            if (newLine)
                sb.AppendLine();
        }

        public static int? ParseIntNullable(string value)
        {
            return int.TryParse(value, out int result) ? result : (int?)null;
        }

        public static long? ParseLongNullable(string value)
        {
            return long.TryParse(value, out long result) ? result : (long?)null;
        }

        /// <summary>
        /// Real numbers take a comma or a point as the decimal mark, whatever the culture:
        /// "12,5" and "12.5" both give 12.5.
        /// </summary>
        public static double? ParseDoubleNullable(string value)
        {
            return double.TryParse(value?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double result) ? result : (double?)null;
        }

        public static float? ParseFloatNullable(string value)
        {
            return float.TryParse(value?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out float result) ? result : (float?)null;
        }

        public static decimal? ParseDecimalNullable(string value)
        {
            return decimal.TryParse(value?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal result) ? result : (decimal?)null;
        }

        /// <summary>
        /// Dates are read in the current culture.
        /// </summary>
        public static DateTime? ParseDateNullable(string value)
        {
            return DateTime.TryParse(value, out DateTime result) ? result : (DateTime?)null;
        }

        public static int GetInt32(this string value, int defaultValue = -1)
        {
            return ParseIntNullable(value) ?? defaultValue;
        }

        public static long GetInt64(string value, long defaultValue)
        {
            return ParseLongNullable(value) ?? defaultValue;
        }

        public static double? GetDouble(string value)
        {
            return ParseDoubleNullable(value);
        }

        public static double GetDouble(string value, double defaultValue)
        {
            return ParseDoubleNullable(value) ?? defaultValue;
        }

        public static DateTime GetDateTime(string value, DateTime defaultValue)
        {
            return ParseDateNullable(value) ?? defaultValue;
        }

        public static DateTime? GetDateTime2(string value)
        {
            return ParseDateNullable(value);
        }

        /// <summary>
        /// "True" or "false" in any case; other text gives defaultValue.
        /// </summary>
        public static bool? GetNullableBool(string value, bool? defaultValue = null)
        {
            return bool.TryParse(value?.Trim(), out bool result) ? result : defaultValue;
        }

        /// <summary>
        /// The server (Data Source) or the database (Initial Catalog) named in a SQL Server
        /// connection string.
        /// </summary>
        public static string ParseDbConnectionStr(string connectionString, DbConn part)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            return part == DbConn.Server ? builder.DataSource : builder.InitialCatalog;
        }

        /// <summary>
        /// The messages of the exception and its inner exceptions, one a line, innermost (the
        /// cause) first.
        /// </summary>
        public static string AggregateExceptionToStringReverse(Exception exception)
        {
            var messages = new List<string>();
            for (var e = exception; e != null; e = e.InnerException)
                messages.Insert(0, e.Message);
            return string.Join(Environment.NewLine, messages);
        }

        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }

        /// <summary>
        /// Adds the entries and returns the same dictionary, so calls can be chained with AddOne.
        /// </summary>
        public static Dictionary<K, V> AddRange<K, V>(this Dictionary<K, V> dictionary, IDictionary<K, V> items)
        {
            foreach (var item in items)
                dictionary.Add(item.Key, item.Value);
            return dictionary;
        }

        public static Dictionary<K, V> AddOne<K, V>(Dictionary<K, V> dictionary, K key, V value)
        {
            dictionary.Add(key, value);
            return dictionary;
        }

        /// <summary>
        /// The mean of the values present; no values give 0.
        /// </summary>
        public static double CalcMean<T>(IEnumerable<T> items, Func<T, double?> selector)
        {
            return items.Average(selector) ?? 0;
        }

        /// <summary>
        /// The store table of T as EF writes it in SQL, e.g. "[dbo].[Animals]".
        /// </summary>
        public static string GetTableName<T>(DbContext ctx) where T : class
        {
            string sql = ((IObjectContextAdapter)ctx).ObjectContext.CreateObjectSet<T>().ToTraceString();
            return Regex.Match(sql, "FROM (?<table>.*) AS").Groups["table"].Value;
        }

        public static void ReadBytes(string path, ref byte[] data)
        {
            data = File.ReadAllBytes(path);
        }

        /// <summary>
        /// A copied grid row keeps only the current cell, so a copy with full-row selection gives
        /// the one value under the cursor.
        /// </summary>
        public static void RefactorClipboard(DataGrid dataGrid, DataGridRowClipboardEventArgs e)
        {
            var currentCell = e.ClipboardRowContent[dataGrid.CurrentCell.Column.DisplayIndex];
            e.ClipboardRowContent.Clear();
            e.ClipboardRowContent.Add(currentCell);
        }

        /// <summary>
        /// Negative values red, zero white, positive green.
        /// </summary>
        public static Color DoubleTo3Color(double value)
        {
            return value < 0 ? Colors.Red : value > 0 ? Colors.Green : Colors.White;
        }

        /// <summary>
        /// From blue at min to red at max; values outside the range take the end colour.
        /// </summary>
        public static Color DoubleToColor(double value, int min, int max)
        {
            double t = Math.Max(0, Math.Min(1, (value - min) / (max - min)));
            return Color.FromRgb((byte)(255 * t), 0, (byte)(255 * (1 - t)));
        }

        /// <summary>
        /// The public properties of obj's type, in declaration order: the name as key, the display
        /// name (a [DisplayName] or else the name) as value.
        /// </summary>
        public static IZPackage.AssocTable GetPropertiesByReflection(object obj)
        {
            IZPackage.AssocTable table = new IZPackage.AssocTable();
            foreach (System.ComponentModel.PropertyDescriptor property in System.ComponentModel.TypeDescriptor.GetProperties(obj))
            {
                table.Add(property.Name, property.DisplayName);
            }
            return table;
        }
    }
}
