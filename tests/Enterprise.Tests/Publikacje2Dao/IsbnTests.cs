/*
 * Feeds ISBN.TryValidate valid and invalid ISBN-10 and ISBN-13 strings, with and without hyphens.
 */
using Publikacje2Dao.Utils;
using Xunit;

namespace Enterprise.Tests.Publikacje2Dao
{
    public class IsbnTests
    {
        /// <summary>
        /// The false cases alter only the check digit, put a letter O in place of a zero, or use
        /// spaces; empty and null fail too. X is accepted as an ISBN-10 check digit.
        /// </summary>
        [Theory]
        [InlineData("0-306-40615-2", true)]
        [InlineData("080442957X", true)]
        [InlineData("978-0-306-40615-7", true)]
        [InlineData("978-0-8044-2957-3", true)]
        [InlineData("0-306-40615-3", false)]
        [InlineData("0804429570", false)]
        [InlineData("978-0-306-40615-8", false)]
        [InlineData("03064O6152", false)]
        [InlineData("0 306 40615 2", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void TryValidate_checks_the_isbn10_and_isbn13_check_digit(string isbn, bool valid)
        {
            Assert.Equal(valid, ISBN.TryValidate(isbn));
        }
    }
}
