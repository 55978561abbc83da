/*
 * Splits one CSV line into fields, allowing a field to be wrapped in double quotes so it can
 * contain the delimiter. Split moves a position through the line and calls ParseLine once per
 * field. It then adds an empty field when the line ends with the delimiter. Any exception is shown
 * in a message box, and Split returns null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VELRATOR.IOModuleProject.Csv.Import;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.IOModuleProject.Csv
{
	public class LineSplitter : ILineSplitter
    {
        public string[] Split(string line, char delimiter)
        {
            try
            {
                // Null or empty input returns null, not an empty array.
                if (string.IsNullOrEmpty(line)) return null;
                var list = new List<string>();
                int pos = 0;
                string result = null;

                // ParseLine always moves pos forward by at least one, so the loop ends.
                while (pos < line.Length)
                {
                    ParseLine(line, delimiter, list, ref pos, ref result);
                }
                //załatwienie wyjątku w którym na końcu lini występuje pusta komórka 
                int lastIndex = line.Length - 1;
                char lastChar = line[lastIndex];
                // The loop produces no field after a trailing delimiter. For a;b; it yields a and
                // b, ending at pos 4, and the last ';' then adds "", giving three fields.
                if (lastChar == delimiter)
                {
                    list.Add("");
                }
                return list.ToArray();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return null;
            }
        }

        private static void ParseLine(string line, char delimiter, List<string> data, ref int pos, ref string value)
        {
            int beg;
            // A quoted field runs to the next quote, with no handling of doubled quotes. For
            // "x;y";z, the closing quote is at index 4, so the value is x;y. Adding 2 steps over
            // the quote and the following delimiter to land on z.
            if (line[pos] == '"')							// jeśli pierwszy znak jest znakiem cudzysłowia
            {
                pos++;
                beg = pos;
                while (pos < line.Length)
                {
                    if (line[pos] == '"')
                    {
                        break;
                    }
                    pos++;
                }
                value = line.Substring(beg, pos - beg);
                data.Add(value);
                pos += 2;
            }
            else                                          //jeżeli pierwszy znak nie jest cudzysłowiem
            {
                beg = pos;
                while ((pos < line.Length) && (line[pos] != delimiter))
                    pos++;
                value = line.Substring(beg, pos - beg);
                data.Add(value);
                // Steps past the delimiter that ended the field; at the end of the line, this just
                // moves pos beyond the length.
                pos += 1;
            }
        }
        
        /// <summary>
        /// Treats a doubled quote inside a quoted field as part of the field and stops only at a
        /// single quote; the doubled quotes are kept as they are. For "a""b", the value is a""b. An
        /// unquoted field takes the rest of the line without looking for the delimiter.
        /// </summary>
        private static void ParseLineEnding(string line, char delimiter, List<string> data, ref int pos, ref string value)
        {
            int beg;
            if (line[pos] == '"')							// jeśli pierwszy znak jest znakiem cudzysłowia
            {
                pos++;
                beg = pos;
                while (pos < line.Length)
                {
                    if (line[pos] == '"')
                    {
                        pos++;
                        if (pos >= line.Length || line[pos] != '"')
                        {
                            pos--;
                            break;
                        }
                    }
                    pos++;
                }
                value = line.Substring(beg, pos - beg);
                data.Add(value);
                pos += 1;
            }
            else                                          //jeżeli pierwszy znak nie jest cudzysłowiem
            {
                beg = pos;
                while (pos < line.Length)
                    pos++;
                value = line.Substring(beg, pos - beg);
                data.Add(value);
            }
        }
    }
}
