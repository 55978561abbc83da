/*
 * Checks an ISBN's check digit. TryValidate removes hyphens and sends a 10-character text to the
 * ISBN-10 rule and a 13-character text to the ISBN-13 rule. Null, empty and any other length give
 * false, as does a non-digit wherever a digit is required.
 */
using System;
using System.Linq;

namespace Publikacje2Dao.Utils
{
    public static class ISBN
    {
        public static bool TryValidate(string isbn)
        {
            bool r = false;
            if (!String.IsNullOrEmpty(isbn))
            {
                if (isbn.Contains("-")) isbn = isbn.Replace("-", "");
                switch (isbn.Length)
                {
                    case 10:
                        r = IsValidIsbn10(isbn);
                        break;
                    case 13:
                        r = IsValidIsbn13(isbn);
                        break;
                }
            }
            return r;
        }
        private static bool IsValidIsbn10(string isbn10)
        {
            bool r = false;
            if (!String.IsNullOrEmpty(isbn10))
            {
                if (isbn10.Contains("-")) isbn10 = isbn10.Replace("-", "");
                long val;
                // Only the last of the ten characters may be something other than a digit; it is
                // checked below.
                if (isbn10.Length != 10 ||
                     !long.TryParse(isbn10.Substring(0, isbn10.Length - 1),
                                    out val) ||
                     !isbn10.Take(9).All(c => c >= '0' && c <= '9'))
                   return false;
                char checkSum = isbn10[isbn10.Length - 1];
                int isbn10Sum = 0;
                // Weights run from 1 to 9. For 0306406152 the sum is 145, and 145 % 11 = 2, which
                // matches the final 2.
                for (int i = 0; i < 9; i++)
                    isbn10Sum += (int.Parse(isbn10[i].ToString()) * (i + 1));

                int remainder = isbn10Sum % 11;
                // Only an uppercase X stands for a remainder of 10; a lowercase x or any other
                // symbol leaves the result false.
                if (checkSum == 'X')
                {
                    r = remainder == 10; 
                }
                else if (int.TryParse(checkSum.ToString(), out isbn10Sum))
                {
                    r = remainder == int.Parse(checkSum.ToString());
                }
            }
            return r;
        }
        private static bool IsValidIsbn13(string isbn13)
        {
            bool r = false;
            if (!String.IsNullOrEmpty(isbn13))
            {
                if (isbn13.Contains("-")) isbn13 = isbn13.Replace("-", "");
                long val;
                if (isbn13.Length != 13 || !long.TryParse(isbn13, out val) ||
                     !isbn13.All(c => c >= '0' && c <= '9'))
                    return false;

                int total = 0;
                for (int i = 0; i < 12; i++)
                {
                    // Odd positions (index 1, 3, ...) weigh 3. For 9780306406157 the total is 93,
                    // and 10 - 3 = 7, which matches the last digit.
                    total += (int.Parse(isbn13[i].ToString()) * (i % 2 == 1 ? 3 : 1));
                }

                int mod = total % 10;
                int digit = 10 - mod;
                // A total ending in 0 gives 10 - 0 = 10, whose check digit is 0.
                if (digit == 10) digit = 0;

                r = digit == int.Parse(isbn13[12].ToString());
            }
            return r;
        }
    }
}
