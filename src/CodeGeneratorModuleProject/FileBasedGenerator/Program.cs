/*
 * Defines the fixed generation sequence shared by the file-based generators. Generate parses the
 * input lines into rows and throws if the subclass's check on them fails. It then uses row 0's
 * arguments for both header and footer, passes every later row to the body, and returns the
 * accumulated text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
    public abstract class Generator : IGenerator
    {
        protected abstract void ParseDataForParams(List<string> args);

        protected abstract bool AssertOnParams();

        protected abstract int ParamsCount();

        protected abstract string[] ParseParamsForArguments(int i);

        protected abstract void GenerateHeader(StringBuilder sb, params string[] args);

        protected abstract void GenerateBody(StringBuilder sb, params string[] args);

        protected abstract void GenerateFooter(StringBuilder sb, params string[] args);

        public string Generate(List<string> data)
        {
            if (data == null)
                throw new Exception("data is null");
                        
            ParseDataForParams(data);

            if (!AssertOnParams())
            {
                throw new Exception("Generator data assertion failed!");
            }

            StringBuilder sb = new StringBuilder();

            // ##0-header
            GenerateHeader(sb, ParseParamsForArguments(0));

            // Starts at 1 because row 0 feeds the header and footer; with a single row, only the
            // header and footer are written.
            for (int i = 1; i < ParamsCount(); i++)
            {
                // ##i-generate
                GenerateBody(sb, ParseParamsForArguments(i));
            }

            // ##0-footer
            GenerateFooter(sb, ParseParamsForArguments(0));

            return sb.ToString();
        }
    }
}
