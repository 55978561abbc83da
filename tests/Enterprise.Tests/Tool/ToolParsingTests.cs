/*
 * Pins the parsing and helper functions of Tool with table-driven cases. Each parser family is
 * checked in all its forms at once, so the nullable, defaulting and plain variants must agree on
 * every input. Further cases cover connection-string splitting, indented StringBuilder output,
 * dictionary copying and exception message ordering.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VELRATOR;
using Xunit;

namespace Enterprise.Tests.Tool
{
    using Tool = VELRATOR.Tool;

    public class ToolParsingTests
    {
        /// <summary>
        /// Empty, whitespace-only and null cells all come back as null; other text is trimmed.
        /// </summary>
        [Theory]
        [InlineData("  PL 12 ", "PL 12")]
        [InlineData("", null)]
        [InlineData("   ", null)]
        [InlineData(null, null)]
        public void ParseStr_TrimsAndTurnsBlankIntoNull(string cell, string expected)
        {
            Assert.Equal(expected, Tool.ParseStr(cell));
        }

        /// <summary>
        /// Surrounding spaces are accepted, but a decimal point or letters reject the text: the
        /// nullable forms then give null, GetInt32 gives -1 and GetInt64 the default passed in.
        /// </summary>
        [Theory]
        [InlineData("42", 42)]
        [InlineData(" 42 ", 42)]
        [InlineData("", null)]
        [InlineData("4.2", null)]
        [InlineData("LGM", null)]
        public void IntegerParsers_GiveValueOrNullOrDefault(string text, int? expected)
        {
            Assert.Equal(expected, Tool.ParseIntNullable(text));
            Assert.Equal((long?)expected, Tool.ParseLongNullable(text));
            Assert.Equal(expected ?? -1, Tool.GetInt32(text));
            Assert.Equal(expected ?? -1, Tool.GetInt64(text, -1));
        }

        /// <summary>
        /// Both comma and point work as the decimal separator; a trailing unit rejects the whole
        /// text.
        /// </summary>
        [Theory]
        [InlineData("12,5", 12.5)]
        [InlineData("12.5", 12.5)]
        [InlineData("", null)]
        [InlineData("12,5 ml", null)]
        public void RealParsers_TakeCommaOrPoint(string text, double? expected)
        {
            Assert.Equal(expected, Tool.ParseDoubleNullable(text));
            // 12.5 is exact in float and decimal, so the casts to double compare equal.
            Assert.Equal(expected, (double?)Tool.ParseFloatNullable(text));
            Assert.Equal(expected, (double?)Tool.ParseDecimalNullable(text));
            Assert.Equal(expected, Tool.GetDouble(text));
            Assert.Equal(expected ?? -1, Tool.GetDouble(text, -1));
        }

        [Theory]
        [InlineData("2020-05-01", true)]
        [InlineData("", false)]
        [InlineData("2020-13-45", false)]
        public void DateParsers_GiveDateOrNullOrDefault(string text, bool valid)
        {
            // None of the inputs parse to this date, so the last assertion can tell the fallback
            // from a parsed result.
            var fallback = new DateTime(1410, 7, 15);
            DateTime? expected = valid ? new DateTime(2020, 5, 1) : (DateTime?)null;
            Assert.Equal(expected, Tool.ParseDateNullable(text));
            Assert.Equal(expected, Tool.GetDateTime2(text));
            Assert.Equal(expected ?? fallback, Tool.GetDateTime(text, fallback));
        }

        /// <summary>
        /// Spaces around true or false are trimmed; any other word gives null.
        /// </summary>
        [Theory]
        [InlineData("True", true)]
        [InlineData(" false ", false)]
        [InlineData("", null)]
        [InlineData("TAK", null)]
        public void GetNullableBool_ReadsTrueFalseElseDefault(string text, bool? expected)
        {
            Assert.Equal(expected, Tool.GetNullableBool(text));
        }

        [Fact]
        public void ParseDbConnectionStr_GivesServerAndDatabaseAsClisBootReadsThem()
        {
            // ClisBoot strips "name=" from the context's name, then splits the connection string.
            Assert.Equal("Clis", "name=Clis".RemoveFromString("name="));
            // Data Source gives the server and Initial Catalog the database.
            const string connectionString = @"Data Source=.\SQLEXPRESS;Initial Catalog=Clis;Integrated Security=True";
            Assert.Equal(@".\SQLEXPRESS", Tool.ParseDbConnectionStr(connectionString, DbConn.Server));
            Assert.Equal("Clis", Tool.ParseDbConnectionStr(connectionString, DbConn.Db));
        }

        [Fact]
        public void Append_FormatsOnlyWhenGivenArguments()
        {
            var sb = new StringBuilder();
            // With no arguments the text goes in as is: indent 1 adds one tab and true ends the
            // line, giving "\t{" and a newline; the second call formats "{0}-{1}," into "1-Label,"
            // with no tab or newline.
            Tool.Append(sb, "{", 1, true);
            Tool.Append(sb, "{0}-{1},", 0, false, "1", "Label");
            Assert.Equal("\t{" + Environment.NewLine + "1-Label,", sb.ToString());
        }

        [Fact]
        public void AddRangeAndAddOne_FillACopyAndLeaveTheSharedMapAlone()
        {
            var common = new Dictionary<string, int> { { "Label", 2 }, { "DbField", 4 } };
            // AddRange fills the new dictionary with the two shared keys and AddOne adds a third,
            // giving 3, while common still holds 2.
            var map = Tool.AddOne(Tool.AddRange(new Dictionary<string, int>(), common), "DbField2", 5);
            Assert.Equal(3, map.Count);
            Assert.Equal(2, common.Count);
        }

        [Fact]
        public void AggregateExceptionToStringReverse_PutsTheCauseFirst()
        {
            // The inner message comes first and the outer one follows on the next line.
            var e = new InvalidOperationException("delete failed", new Exception("FK_Sample_Animal"));
            Assert.Equal("FK_Sample_Animal" + Environment.NewLine + "delete failed", Tool.AggregateExceptionToStringReverse(e));
        }
    }
}
