using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public abstract class DictionaryEntity: CommonModelImp2, IDictionarie, ILogText
    {
        /// <summary>
        /// s³ownik warto¶ci logicznej TAK ('T', 'TAK', 'BB')
        ///
        /// s³ownik znany w ca³ym projekcie
        /// </summary>
        public static readonly string[] TrueDictionary;

        /// <summary>
        /// s³ownik warto¶ci logicznej NIE ('N', 'NIE')
        /// 
        /// s³ownik znany w ca³ym projekcie 
        /// </summary>
        public static readonly string[] FalseDictionary;

        static DictionaryEntity()
        {
            TrueDictionary = new string[] { "T", "TAK", "BB" };
            FalseDictionary = new string[] { "N", "NIE" };
        }

        public DictionaryEntity()
        {
            Name = "";
        }

        /// <summary>
        /// Id obiektu w bazie danych
        ///
        /// Id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// nazwa s³ownikowa
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// zwraca jako tekst metode Name
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name == null ? "" : Name;
        }

        /// <summary>
        /// porównuje dwa obiekty
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            DictionaryEntity cv1 = obj as DictionaryEntity;
            if (cv1 == null)
                return false;
            // Only Id is compared, so records of different derived types with the same Id count as
            // equal, and unsaved records sharing Id 0 match each other.
            return this.Id.Equals(cv1.Id);
        }

        /// <summary>
        /// liczy identyfikator obiektu
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Must follow Equals. Changing Id while the record sits in a hash set or dictionary
            // makes it unfindable.
            return Id.GetHashCode();
        }

        /// <summary>
        /// Computed from Id and Name, so it is not a database column.
        /// </summary>
        [NotMapped]
        public string LogText {
            get
            {
                StringBuilder bld = new StringBuilder();
                bld.AppendFormat("{0}, ", Id);
                if (!String.IsNullOrWhiteSpace(Name))
                    bld.AppendFormat("{0}, ", Name);
                // Trim drops only the last space, so Id 5, Name "TAK" gives "5, TAK," and a blank
                // Name gives "5,".
                return bld.ToString().Trim();
            }
        }
    }
}
