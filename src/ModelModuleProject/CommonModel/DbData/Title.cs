/*
 * A title's identity rests on its trimmed NamePL text: ToString, hashing and equality all go
 * through it. Two titles with the same NamePL but a different Id or NameEn are equal, and a null
 * NamePL reads as "".
 */
using System;
using System.Text;
using System.Windows;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class Title
    {
        private int _id;
        private string _namePl;
        private string _nameEn;
        public int Id { get => _id; set => _id = value; }
        public string NamePL { get => _namePl; set => _namePl = value; }
        public string NameEn { get => _nameEn; set => _nameEn = value; }
        public override string ToString()
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendFormat("{0}", NamePL ?? "");
                return stringBuilder.ToString().Trim();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return null;
            }
        }
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
        public override bool Equals(object obj)
        {
            // Compares against any object's ToString, so a Title whose NamePL is "Dr" also equals
            // the string "Dr".
            return obj != null && ToString().Equals(obj.ToString());
        }
    }
}
