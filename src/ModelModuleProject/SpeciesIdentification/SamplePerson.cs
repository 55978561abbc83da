/*
 * Links one sample to one person with an optional date, for use in a Prism bindable model.
 * Equality and hashing both use the "SampleId, PersonId" text, so Date and the Sample and Person
 * objects never affect them. ToText builds the display text from the date and the person.
 */
using Prism.Mvvm;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using System;

namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    public class SamplePerson:BindableBase
    {
        private int sampleId;
        private int personId;
        private DateTime? date;
        private Sample sample;
        private Person person;
        public SamplePerson()
        {
        }

        public int SampleId { get => sampleId; set => sampleId = value; }
        public int PersonId { get => personId; set => personId = value; }
        public DateTime? Date { get => date; set => date = value; }
        public virtual Sample Sample { get => sample; set => sample = value; }
        public virtual Person Person { get => person; set => person = value; }

        public override string ToString()
        {
            return SampleId+", "+PersonId;
        }

        public override bool Equals(object obj)
        {
            // Ids 3 and 7 give "3, 7". Any object whose ToString yields that same text counts as
            // equal, even if it is another type.
            return obj != null && ToString().Equals(obj.ToString());
        }

        public override int GetHashCode()
        {
            // The hash uses the same text as Equals, so equal objects hash alike.
            return ToString().GetHashCode();
        }

        public string ToText()
        {
            System.Text.StringBuilder texte = new System.Text.StringBuilder();
            // Writes the day-month-year date followed by ", ". A missing date or person adds
            // nothing, so if both are null the result is empty.
            if (Date != null) texte.Append(((DateTime)Date).ToString("dd-MM-yyyy, "));
            if (Person!=null)
            {
                texte.Append(Person.Text);
            }
            return texte.ToString();
        }
    }
}
