/*
 * Builds descriptive text by adding "Label: value, " pieces to a StringBuilder. The label text
 * comes from the dictionary by key, and a missing key makes the Dictionary indexer throw. Each
 * piece ends with ", ", so the finished text ends with one.
 */
using System.Collections.Generic;
using System.Text;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public static class TextHelper
    {
        /// <summary>
        /// The id uses the label stored under key + "Id"; for key "Country" and id 5 this adds
        /// "label[CountryId]: 5, ". The object is written through its ToString.
        /// </summary>
        public static void AppendRelation<T>(Dictionary<string, string> label, string key, StringBuilder sb, int? id, T obj, bool withId = true)
        {
            if (withId && id != null)
                sb.AppendFormat("{0}: {1}, ", label[key + "Id"], id);
            if (obj != null)
            {
                sb.AppendFormat("{0}: {1}, ", label[key], obj);
            }
        }

        public static void AppendString(Dictionary<string, string> label, string key, StringBuilder sb, string str)
        {
            // Null, empty or whitespace-only text adds nothing.
            if (!string.IsNullOrWhiteSpace(str))
            {
                sb.AppendFormat("{0}: {1}, ", label[key], str);
            }
        }

        /// <summary>
        /// Zero is still written, unlike the empty cases of the other helpers.
        /// </summary>
        public static void AppendInt(Dictionary<string, string> label, string key, StringBuilder sb, int integer)
        {
            sb.AppendFormat("{0}: {1}, ", label[key], integer);
        }

        public static void AppendInt(Dictionary<string, string> label, string key, StringBuilder sb, long integer)
        {
            sb.AppendFormat("{0}: {1}, ", label[key], integer);
        }

        public static void AppendNullable<T>(Dictionary<string, string> label, string key, StringBuilder sb, T? nullable) where T : struct
        {
            // A null value adds nothing; otherwise the underlying value is written.
            if (nullable != null)
            {
                sb.AppendFormat("{0}: {1}, ", label[key], nullable.Value);
            }
        }
    }
}
