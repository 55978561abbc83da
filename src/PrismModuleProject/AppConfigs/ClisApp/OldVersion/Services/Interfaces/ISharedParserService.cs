/*
 * Shared text parsing: dates, bools and doubles come back nullable, and bools are matched against
 * a positive key and optionally a negative key.
 */
using System;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ISharedParserService
    {
        DateTime? ParseDate(string input);

        bool? ParseBool(string input, string positiveKey);

        bool? ParseBool(string input, string positiveKey,string negativeKey);

        double? ParseDouble(string input);

        T ParseEnum<T>(string value);
    }
}
