/*
 * A country record filled from rows of strings through IStringTableConverter. Equality and hashing
 * both go through ToString, which yields the trimmed NamePL. So two Country objects with the same
 * NamePL count as equal, whatever their Id or codes.
 */
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class Country : IStringTableConverter
    {
        int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        string namepl;
        public string NamePL
        {
            get { return namepl; }
            set { namepl = value; }
        }

        string nameen;
        public string NameEN
        {
            get { return nameen; }
            set { nameen = value; }
        }
        string alpha2code;
        public string Alpha2Code
        {
            get { return alpha2code; }
            set { alpha2code = value; }
        }

        /// <summary>
        /// Returns an empty array, so no fields are written out.
        /// </summary>
        public string[] ToTable()
        {
            string[] row = new string[] { };
            return row;
        }

        /// <summary>
        /// Expects at least three cells, in the order NamePL, NameEN, Alpha2Code. A shorter row
        /// throws. The step argument is not read.
        /// </summary>
        public void FromTable(string[] row, int step)
        {
            NamePL = Tool.ParseStr(row[0]);
            NameEN = Tool.ParseStr(row[1]);
            Alpha2Code = Tool.ParseStr(row[2]);
        }
       

        /// <summary>
        /// Leaves the object unchanged for any input.
        /// </summary>
        public void FromTable(string[] row, int step, int counter)
        {

        }

        public override string ToString()
        {
            try
            {
                StringBuilder stb = new StringBuilder();
                // A null NamePL gives "", so the result is never null when no exception occurs.
                string str = NamePL?? "";
                stb.Append(str);
                return stb.ToString().Trim();
            }
            catch (Exception e)
            {
                // On failure the error is shown in a message box and null is returned.
                System.Windows.MessageBox.Show(e.ToString());
                return null;
            }
        }

        public override bool Equals(object obj)
        {
           // Compares the ToString text of both sides, so for example two Country objects both
           // named "Polska" are equal.
           return obj != null && (this.ToString().Equals(obj.ToString()));
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }
    }

}
