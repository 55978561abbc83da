/*
 * Shared helpers that turn imported text into dates, nullable booleans, doubles and enum values,
 * returning null where the text cannot be read.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System;
using System.Globalization;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class SharedParserService : ISharedParserService
    {
        static DateTime ForbindenDate = new DateTime(1410, 1, 1);

        public DateTime? ParseDate(string input)
        {
            // Returns the result of Tool.GetDateTime2 unchanged.
            var output = Tool.GetDateTime2(input);
            return output;
        }
        public bool? ParseBool(string input, string positiveKey)
        {
            // Input is trimmed and upper-cased invariantly, so keys must be upper-case. A
            // substring match counts, so "yes please" with key "YES" gives true; anything else
            // gives null, never false, and a null input throws.
            input = input.Trim();
            input = input.ToUpperInvariant();
            if (input.Contains(positiveKey))
                return true;
            return null;
        }
        public bool? ParseBool(string input, string positiveKey, string negativeKey)
        {
            input = input.Trim();
            input = input.ToUpperInvariant();
            // The positive key is tested first, so text containing both keys gives true.
            if (input.Contains(positiveKey))
                return true;
            if (input.Contains(negativeKey))
                return false;
            return null;
        }

        public double? ParseDouble(string input)
        {
            double output = 0;
            // Cultures are tried in order and the first success wins. Only pl-PL takes thousands
            // separators, so "1,5" is never read as 15 under en-GB: it gives 1.5 under pl-PL or a
            // current culture with a decimal comma. Returns null when every culture fails.
            if (double.TryParse(input, NumberStyles.Float, CultureInfo.CurrentCulture, out output)
                || double.TryParse(input, NumberStyles.Float, CultureInfo.GetCultureInfo("en-GB"), out output)
                || double.TryParse(input, NumberStyles.Any, CultureInfo.GetCultureInfo("pl-PL"), out output)
                || double.TryParse(input, NumberStyles.Float, CultureInfo.InvariantCulture, out output)
                )
            {
                return output;
            }
            else
            {
                return null;
            }
        }

        public T ParseEnum<T>(string value)
        {
            // Case-insensitive; numeric strings are also accepted, and an unknown name throws
            // rather than returning a default.
            return (T)Enum.Parse(typeof(T), value, true);
        }

    }
}
