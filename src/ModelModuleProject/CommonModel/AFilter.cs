/*
 * Turns three filter strings into pass/fail flags for one numeric or date value: one for equality,
 * one for below, one for above. Each public Filter method parses the three strings with the
 * matching Tool parser and hands each result to a private overload chosen by the value's type. A
 * bound that parses to null sets no condition, so its flag is true; combining the three flags is
 * left to the caller. Subclasses get this together with BindableBase change notification.
 */
using System;
using Prism.Mvvm;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    public abstract class AFilter : BindableBase
    {
        /// <summary>
        /// fE is the exact-match text, fL the upper bound and fG the lower bound; each is parsed on
        /// its own, so a missing bound does not affect the others. Example: with value 5 and fL
        /// parsing to 10, outL is true; with value 12 it is false.
        /// </summary>
        public void FilterInt(int? value, string fE, string fL, string fG, out bool outE, out bool outL, out bool outG)
        {
            int? parsed = Tool.ParseIntNullable(fE);
            outE = EqualityFilter(value, parsed);
            parsed = Tool.ParseIntNullable(fL);
            outL = LessFilter(value, parsed);
            parsed = Tool.ParseIntNullable(fG);
            outG = GraterFilter(value, parsed);
        }
        private bool EqualityFilter(int? value, int? parsed)
        {
            // A null bound sets no condition, so the value passes.
            if (parsed == null)
                return true;
            // This is a lifted comparison: a null value against a set bound gives false for ==, <
            // and >, so items without a value fail any active bound.
            return value == parsed;
        }
        private bool LessFilter(int? value, int? parsed)
        {
            if (parsed == null)
                return true;
            // The comparison is strict: a value equal to the bound fails, so 10 does not pass a
            // bound of 10.
            return value < parsed;
        }
        private bool GraterFilter(int? value, int? parsed)
        {
            if (parsed == null)
                return true;
            return value > parsed;
        }

        public void FilterLong(long? value, string fE, string fL, string fG, out bool outE, out bool outL, out bool outG)
        {
            long? parsed = Tool.ParseLongNullable(fE);
            outE = EqualityFilter(value, parsed);
            parsed = Tool.ParseLongNullable(fL);
            outL = LessFilter(value, parsed);
            parsed = Tool.ParseLongNullable(fG);
            outG = GraterFilter(value, parsed);
        }
        private bool EqualityFilter(long? value, long? parsed)
        {
            if (parsed == null)
                return true;
            return value == parsed;
        }
        private bool LessFilter(long? value, long? parsed)
        {
            if (parsed == null)
                return true;
            return value < parsed;
        }
        private bool GraterFilter(long? value, long? parsed)
        {
            if (parsed == null)
                return true;
            return value > parsed;
        }

        /// <summary>
        /// With double, equality is exact, so 0.1 + 0.2 does not equal a bound of 0.3, and a NaN
        /// value fails every set bound.
        /// </summary>
        public void FilterDouble(double? value, string fE, string fL, string fG, out bool outE, out bool outL, out bool outG)
        {
            double? parsed = Tool.ParseDoubleNullable(fE);
            outE = EqualityFilter(value, parsed);
            parsed = Tool.ParseDoubleNullable(fL);
            outL = LessFilter(value, parsed);
            parsed = Tool.ParseDoubleNullable(fG);
            outG = GraterFilter(value, parsed);
        }
        private bool EqualityFilter(double? value, double? parsed)
        {
            if (parsed == null)
                return true;
            return value == parsed;
        }
        private bool LessFilter(double? value, double? parsed)
        {
            if (parsed == null)
                return true;
            return value < parsed;
        }
        private bool GraterFilter(double? value, double? parsed)
        {
            if (parsed == null)
                return true;
            return value > parsed;
        }

        /// <summary>
        /// Decimal keeps exact base-10 values, so equality with a typed bound such as 0.3 behaves
        /// as written.
        /// </summary>
        public void FilterDecimal(decimal? value, string fE, string fL, string fG, out bool outE, out bool outL, out bool outG)
        {
            decimal? parsed = Tool.ParseDecimalNullable(fE);
            outE = EqualityFilter(value, parsed);
            parsed = Tool.ParseDecimalNullable(fL);
            outL = LessFilter(value, parsed);
            parsed = Tool.ParseDecimalNullable(fG);
            outG = GraterFilter(value, parsed);
        }
        private bool EqualityFilter(decimal? value, decimal? parsed)
        {
            if (parsed == null)
                return true;
            return value == parsed;
        }
        private bool LessFilter(decimal? value, decimal? parsed)
        {
            if (parsed == null)
                return true;
            return value < parsed;
        }
        private bool GraterFilter(decimal? value, decimal? parsed)
        {
            if (parsed == null)
                return true;
            return value > parsed;
        }

        public void FilterFloat(float? value, string fE, string fL, string fG, out bool outE, out bool outL, out bool outG)
        {
            float? parsed = Tool.ParseFloatNullable(fE);
            outE = EqualityFilter(value, parsed);
            parsed = Tool.ParseFloatNullable(fL);
            outL = LessFilter(value, parsed);
            parsed = Tool.ParseFloatNullable(fG);
            outG = GraterFilter(value, parsed);
        }
        private bool EqualityFilter(float? value, float? parsed)
        {
            if (parsed == null)
                return true;
            return value == parsed;
        }
        private bool LessFilter(float? value, float? parsed)
        {
            if (parsed == null)
                return true;
            return value < parsed;
        }
        private bool GraterFilter(float? value, float? parsed)
        {
            if (parsed == null)
                return true;
            return value > parsed;
        }

        /// <summary>
        /// Dates follow the same scheme, except that the default DateTime also counts as no bound.
        /// </summary>
        public void FilterDate(DateTime? value, string fE, string fL, string fG, out bool outE, out bool outL, out bool outG)
        {
            DateTime? parsed = Tool.ParseDateNullable(fE);
            outE = EqualityFilter(value, parsed);
            parsed = Tool.ParseDateNullable(fL);
            outL = LessFilter(value, parsed);
            parsed = Tool.ParseDateNullable(fG);
            outG = GraterFilter(value, parsed);
        }
        private bool EqualityFilter(DateTime? value, DateTime? parsed)
        {
            // new DateTime() is the default value with zero ticks, so a parser result equal to it
            // passes every value, just as null does. Equality compares ticks, so a value with a
            // time of day does not equal a bound at midnight of the same day.
            if (parsed == null || parsed == new DateTime())
                return true;

            return value == parsed;
        }
        private bool LessFilter(DateTime? value, DateTime? parsed)
        {
            if (parsed == null || parsed == new DateTime())
                return true;
            return value < parsed;
        }
        private bool GraterFilter(DateTime? value, DateTime? parsed)
        {
            if (parsed == null || parsed == new DateTime())
                return true;
            return value > parsed;
        }
    }
}
