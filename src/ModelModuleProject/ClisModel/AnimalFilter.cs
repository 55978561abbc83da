/*
 * Holds the text typed into per-column filter boxes for a list of Animal records and decides for
 * each record whether it passes every one of them. Each property setter calls SetProperty and then
 * the Refresh callback, so the owner re-runs filtering on every change; the reset commands go
 * through the same setters. The id comparison boxes also keep a converted copy of their text in
 * shadow fields, and Filter hands those copies to the inherited FilterLong. The birth-date bounds
 * go to FilterDate as raw text, and Filter joins all checks with AND.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Globalization;
using Prism.Commands;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class AnimalFilter : AFilter, IFilter
    {
        private string animalid;
        /// <summary>
        /// The fields ending in 2 hold the StrStrConverter output for the matching id comparison
        /// text; they are written only by the setters and read only by Filter.
        /// </summary>
        private string animalidEqual2;
        private string animalidEqual;
        private string animalidGreater2;
        private string animalidGreater;
        private string animalidLess2;
        private string animalidLess;
        private string animalname;
        private string dofdate;
        private string dofdateEqual;
        private string dofdateGreater;
        private string dofdateLess;
        private string race;
        private string sex;
        private string embriotr;
        private string breeder;
        private string twin;
        private string pedigree;
        private string blood;
        private string note;
        private string sireid;
        private string sirename;
        private string damid;
        private string damname;
        private string siredamid;
        private string siredamname;

        /// <summary>
        /// Text filters start as empty strings, and String.Contains("") is true, so a new filter
        /// lets every record through. The id comparison and birth-date properties are not set here
        /// and stay null. Refresh is still null while these setters run, so building the filter
        /// triggers no refresh.
        /// </summary>
        public AnimalFilter()
        {
            this.AnimalId = "";
            this.AnimalName = "";
            this.Race = "";
            this.Sex = "";
            this.Embriotr = "";
            this.Breeder = "";
            this.Twin = "";
            this.Pedigree = "";
            this.Blood = "";
            this.Note = "";
            this.SireId = "";
            this.SireName = "";
            this.DamId = "";
            this.DamName = "";
            this.SireDamId = "";
            this.SireDamName = "";

            // Each command wraps one private reset method; a view can bind a clear button to the
            // matching command.
            ResetAnimalId = new DelegateCommand(ResetAnimalIdFilter);
            ResetAnimalIdEqual = new DelegateCommand(ResetAnimalIdEqualFilter);
            ResetAnimalIdRange = new DelegateCommand(ResetAnimalIdRangeFilter);
            ResetAnimalName = new DelegateCommand(ResetAnimalNameFilter);
            ResetDofDateEqual = new DelegateCommand(ResetDofDateEqualFilter);
            ResetDofDateRange = new DelegateCommand(ResetDofDateRangeFilter);
            ResetRace = new DelegateCommand(ResetRaceFilter);
            ResetSex = new DelegateCommand(ResetSexFilter);
            ResetEmbriotr = new DelegateCommand(ResetEmbriotrFilter);
            ResetBreeder = new DelegateCommand(ResetBreederFilter);
            ResetTwin = new DelegateCommand(ResetTwinFilter);
            ResetPedigree = new DelegateCommand(ResetPedigreeFilter);
            ResetBlood = new DelegateCommand(ResetBloodFilter);
            ResetNote = new DelegateCommand(ResetNoteFilter);
            ResetSireId = new DelegateCommand(ResetSireIdFilter);
            ResetSireName = new DelegateCommand(ResetSireNameFilter);
            ResetDamId = new DelegateCommand(ResetDamIdFilter);
            ResetDamName = new DelegateCommand(ResetDamNameFilter);
            ResetSireDamId = new DelegateCommand(ResetSireDamIdFilter);
            ResetSireDamName = new DelegateCommand(ResetSireDamNameFilter);
            ResetAll = new DelegateCommand(ResetAllFilter);
        }

        #region Properties
        /// <summary>
        /// Invoked after every property change when it is not null; the owner sets it to re-apply
        /// this filter to its list.
        /// </summary>
        public Action Refresh { get; set; }


        public DelegateCommand ResetAnimalId { get; set; }


        public DelegateCommand ResetAnimalIdEqual { get; set; }


        public DelegateCommand ResetAnimalIdRange { get; set; }


        public DelegateCommand ResetAnimalName { get; set; }


        public DelegateCommand ResetDofDateEqual { get; set; }


        public DelegateCommand ResetDofDateRange { get; set; }


        public DelegateCommand ResetRace { get; set; }


        public DelegateCommand ResetSex { get; set; }


        public DelegateCommand ResetEmbriotr { get; set; }


        public DelegateCommand ResetBreeder { get; set; }


        public DelegateCommand ResetTwin { get; set; }


        public DelegateCommand ResetPedigree { get; set; }


        public DelegateCommand ResetBlood { get; set; }


        public DelegateCommand ResetNote { get; set; }


        public DelegateCommand ResetSireId { get; set; }


        public DelegateCommand ResetSireName { get; set; }


        public DelegateCommand ResetDamId { get; set; }


        public DelegateCommand ResetDamName { get; set; }


        public DelegateCommand ResetSireDamId { get; set; }


        public DelegateCommand ResetSireDamName { get; set; }


        /// <summary>
        /// Clears every filter text at once through ResetAllFilter.
        /// </summary>
        public DelegateCommand ResetAll { get; set; }
        #endregion

        #region Filtering Reset Functions
        private void ResetAnimalIdFilter()
        {
            this.AnimalId = "";
        }

        private void ResetAnimalIdEqualFilter()
        {
            this.AnimalIdEqual = "";
        }
        
        /// <summary>
        /// The range reset clears both bounds together, so one command removes the whole id range.
        /// </summary>
        private void ResetAnimalIdRangeFilter()
        {
            this.AnimalIdGreater = "";
            this.AnimalIdLess = "";
        }

        private void ResetAnimalNameFilter()
        {
            this.AnimalName = "";
        }

        private void ResetDofDateEqualFilter()
        {
            this.DofDateEqual = "";
        }

        /// <summary>
        /// Clears both birth-date bounds, matching the id range reset.
        /// </summary>
        private void ResetDofDateRangeFilter()
        {
            this.DofDateGreater = "";
            this.DofDateLess = "";
        }

        private void ResetRaceFilter()
        {
            this.Race = "";
        }

        private void ResetSexFilter()
        {
            this.Sex = "";
        }

        private void ResetEmbriotrFilter()
        {
            this.Embriotr = "";
        }

        private void ResetBreederFilter()
        {
            this.Breeder = "";
        }

        private void ResetTwinFilter()
        {
            this.Twin = "";
        }

        private void ResetPedigreeFilter()
        {
            this.Pedigree = "";
        }

        private void ResetBloodFilter()
        {
            this.Blood = "";
        }

        private void ResetNoteFilter()
        {
            this.Note = "";
        }

        private void ResetSireIdFilter()
        {
            this.SireId = "";
        }

        private void ResetSireNameFilter()
        {
            this.SireName = "";
        }

        private void ResetDamIdFilter()
        {
            this.DamId = "";
        }

        private void ResetDamNameFilter()
        {
            this.DamName = "";
        }

        private void ResetSireDamIdFilter()
        {
            this.SireDamId = "";
        }

        private void ResetSireDamNameFilter()
        {
            this.SireDamName = "";
        }

        /// <summary>
        /// Goes through all 23 setters, so Refresh runs once per property, 23 times in all, rather
        /// than once at the end.
        /// </summary>
        private void ResetAllFilter()
        {
            this.AnimalId = "";
            this.AnimalIdEqual = "";
            this.AnimalIdGreater = "";
            this.AnimalIdLess = "";
            this.AnimalName = "";
            this.DofDate = "";
            this.DofDateEqual = "";
            this.DofDateGreater = "";
            this.DofDateLess = "";
            this.Race = "";
            this.Sex = "";
            this.Embriotr = "";
            this.Breeder = "";
            this.Twin = "";
            this.Pedigree = "";
            this.Blood = "";
            this.Note = "";
            this.SireId = "";
            this.SireName = "";
            this.DamId = "";
            this.DamName = "";
            this.SireDamId = "";
            this.SireDamName = "";
        }
        #endregion

        #region Filtering Logic
        /// <summary>
        /// Substring filter on the record's id text; see Filter for how a null id is treated.
        /// </summary>
        public string AnimalId
        {
            get { return animalid; }
            set 
            {
                this.SetProperty(ref animalid, value);
                if (Refresh != null) Refresh();
            }
        }

        public string AnimalIdEqual
        {
            get { return this.animalidEqual; }
            set
            {
                // A new converter is created on each set and its result is unboxed as a string.
                // The converted copy is stored before SetProperty, so the shadow field and the
                // shown text change together.
                GraphicsModuleProject.Wpf.Filtering.StrStrConverter sscObj = new GraphicsModuleProject.Wpf.Filtering.StrStrConverter();
                this.animalidEqual2 = (string)sscObj.Convert(value, null, 2, CultureInfo.InvariantCulture);
                this.SetProperty(ref this.animalidEqual, value);
                if (Refresh != null) Refresh();
            }
        }

        public string AnimalIdGreater
        {
            get { return this.animalidGreater; }
            set
            {
                GraphicsModuleProject.Wpf.Filtering.StrStrConverter sscObj = new GraphicsModuleProject.Wpf.Filtering.StrStrConverter();
                this.animalidGreater2 = (string)sscObj.Convert(value, null, 2, CultureInfo.InvariantCulture);
                this.SetProperty(ref this.animalidGreater, value);
                if (Refresh != null) Refresh();
            }
        }

        public string AnimalIdLess
        {
            get { return this.animalidLess; }
            set 
            {
                GraphicsModuleProject.Wpf.Filtering.StrStrConverter sscObj = new GraphicsModuleProject.Wpf.Filtering.StrStrConverter();
                this.animalidLess2 = (string)sscObj.Convert(value, null, 2, CultureInfo.InvariantCulture);
                this.SetProperty(ref this.animalidLess, value);
                if (Refresh != null) Refresh();
            }
        }

        public string AnimalName
        {
            get { return animalname; }
            set 
            {
                this.SetProperty(ref animalname, value);
                if (Refresh != null) Refresh();
            }
        }

        /// <summary>
        /// Not read by Filter; only the Equal, Greater and Less birth-date properties take part in
        /// matching.
        /// </summary>
        public string DofDate
        {
            get { return dofdate; }
            set 
            {
                this.SetProperty(ref this.dofdate, value);
                if (Refresh != null) Refresh();
            }
        }

        public string DofDateEqual
        {
            get { return this.dofdateEqual; }
            set
            {
                this.SetProperty(ref this.dofdateEqual, value);
                if (Refresh != null) Refresh();
            }
        }

        public string DofDateGreater
        {
            get { return this.dofdateGreater; }
            set
            {
                this.SetProperty(ref this.dofdateGreater, value);
                if (Refresh != null) Refresh();
            }
        }

        public string DofDateLess
        {
            get { return this.dofdateLess; }
            set
            {
                this.SetProperty(ref this.dofdateLess, value);
                if (Refresh != null) Refresh();
            }
        }

        public string Race
        {
            get { return race; }
            set 
            {
                this.SetProperty(ref this.race, value);
                if (Refresh != null) Refresh();
            }
        }

        public string Sex
        {
            get { return this.sex; }
            set 
            {
                this.SetProperty(ref this.sex, value);
                if (Refresh != null) Refresh();
            }
        }

        public string Embriotr
        {
            get { return this.embriotr; }
            set
            {
                this.SetProperty(ref this.embriotr, value);
                if (Refresh != null) Refresh();
            }
        }

        public string Breeder
        {
            get { return this.breeder; }
            set 
            {
                this.SetProperty(ref this.breeder, value);
                if (Refresh != null) Refresh();
            }
        }

        public string Twin
        {
            get { return this.twin; }
            set
            {
                this.SetProperty(ref this.twin, value);
                if (Refresh != null) Refresh();
            }
        }

        public string Pedigree
        {
            get { return this.pedigree; }
            set
            {
                this.SetProperty(ref this.pedigree, value);
                if (Refresh != null) Refresh();
            }
        }

        public string Blood
        {
            get { return this.blood; }
            set
            {
                this.SetProperty(ref this.blood, value);
                if (Refresh != null) Refresh();
            }
        }

        public string Note
        {
            get { return this.note; }
            set
            {
                this.SetProperty(ref this.note, value);
                if (Refresh != null) Refresh();
            }
        }

        public string SireId
        {
            get { return sireid; }
            set 
            {
                this.SetProperty(ref this.sireid, value);
                if (Refresh != null) Refresh();
            }
        }

        public string SireName
        {
            get { return sirename; }
            set 
            {
                this.SetProperty(ref this.sirename, value);
                if (Refresh != null) Refresh();
            }
        }

        public string DamId
        {
            get { return this.damid; }
            set 
            {
                this.SetProperty(ref this.damid, value);
                if (Refresh != null) Refresh();
            }
        }

        public string DamName
        {
            get { return this.damname; }
            set 
            {
                this.SetProperty(ref this.damname, value);
                if (Refresh != null) Refresh();
            }
        }

        public string SireDamId
        {
            get { return this.siredamid; }
            set 
            {
                this.SetProperty(ref this.siredamid, value);
                if (Refresh != null) Refresh();
            }
        }

        public string SireDamName
        {
            get { return this.siredamname; }
            set 
            {
                this.SetProperty(ref this.siredamname, value);
                if (Refresh != null) Refresh();
            }
        }

        /// <summary>
        /// Returns true only when the record passes every check. A text filter that is empty
        /// matches anything through Contains(""). Any exception, including a failed cast of obj to
        /// Animal, shows the exception text in a message box and hides the record by returning
        /// false.
        /// </summary>
        public bool Filter(object obj)
        {
            try
            {
                Animal animal = (Animal)obj;
                bool animalIdEqualLogic, animalIdLessLogic, animalIdGreaterLogic;
                bool dofDateEqualLogic, dofDateLessLogic, dofDateGreaterLogic;
                
                // A record with no id text passes this check whatever filter text is set. Contains
                // is ordinal and case-sensitive, so "ab" does not match "AB12".
                bool idLogic = animal.IdStr == null ? true : animal.IdStr.Contains(this.AnimalId);

                GraphicsModuleProject.Wpf.Filtering.StrIntConverter sicObj = new GraphicsModuleProject.Wpf.Filtering.StrIntConverter();
                // The converter result is unboxed straight to long. If it returns anything other
                // than a boxed long, the cast throws and the catch below hides the record.
                long animalId = (long)sicObj.Convert(animal.IdStr, null, 2, CultureInfo.InvariantCulture);
                // The converted shadow copies are passed here, not the typed text, and the three
                // results come back through out parameters.
                FilterLong(animalId, this.animalidEqual2, this.animalidLess2, this.animalidGreater2,
                out animalIdEqualLogic, out animalIdLessLogic, out animalIdGreaterLogic);

                bool nameLogic = animal.Name == null ? true : animal.Name.Contains(this.AnimalName);
                // Birth-date bounds are passed as the raw typed strings, unlike the id bounds.
                FilterDate(animal.DateOfBirth, this.DofDateEqual, this.DofDateLess, this.DofDateGreater,
                    out dofDateEqualLogic, out dofDateLessLogic, out dofDateGreaterLogic);

                // Race, sex and breeder follow a stricter rule than the plain text fields. A blank
                // or whitespace-only filter passes. With filter "Hol", a record whose race name is
                // "Holstein" passes, while one with no race, or a race with a null name, fails.
                bool raceLogic = string.IsNullOrWhiteSpace(this.Race);
                if (!raceLogic && animal.Race != null)
                {
                    raceLogic = animal.Race.Name == null ? false : animal.Race.Name.Contains(this.Race);
                }
                
                bool sexLogic = string.IsNullOrWhiteSpace(this.Sex);
                if (!sexLogic && animal.Sex != null)
                {
                    sexLogic = animal.Sex.Name == null ? false : animal.Sex.Name.Contains(this.Sex);
                }
                
                // The value's ToString text is matched, so the filter has to use the same spelling
                // and case as that text. A record with no value passes.
                bool embriotrLogic = animal.Embriotransfer != null ? animal.Embriotransfer.ToString().Contains(this.Embriotr) : true;
                
                bool breederLogic = string.IsNullOrWhiteSpace(this.Breeder);
                if (!breederLogic && animal.Breeder != null)
                {
                    breederLogic = animal.Breeder.Name == null ? false : animal.Breeder.Name.Contains(this.Breeder);
                }
                
                // Same ToString matching as the embryo-transfer check; a missing value passes.
                bool twinLogic = animal.IsTwin != null ? animal.IsTwin.ToString().Contains(this.Twin) : true;
                bool pedigreeLogic = animal.IsOriginOnPaper != null ? animal.IsOriginOnPaper.ToString().Contains(this.Pedigree) : true;
                // A null test number or a null note passes, as with id and name.
                bool bloodLogic = animal.BloodTypeTestNr == null ? true : animal.BloodTypeTestNr.Contains(this.Blood);
                bool noteLogic = animal.Note == null ? true : animal.Note.Contains(this.Note);

                // Sire and dam checks follow the race rule. A blank filter passes, a missing
                // parent fails a non-blank filter, and a parent with a null id or name also fails.
                bool sireIdLogic = string.IsNullOrWhiteSpace(this.SireId);
                if (!sireIdLogic && animal.Dad != null)
                {
                    sireIdLogic = animal.Dad.IdStr == null ? false : animal.Dad.IdStr.Contains(this.SireId);
                }
                
                bool sireNameLogic = string.IsNullOrWhiteSpace(this.SireName);
                if (!sireNameLogic && animal.Dad != null)
                {
                    sireNameLogic = animal.Dad.Name == null ? false : animal.Dad.Name.Contains(this.SireName);
                }
                
                bool damIdLogic = string.IsNullOrWhiteSpace(this.DamId);
                if (!damIdLogic && animal.Mom != null)
                {
                    damIdLogic = animal.Mom.IdStr == null ? false : animal.Mom.IdStr.Contains(this.DamId);
                }
                
                bool damNameLogic = string.IsNullOrWhiteSpace(this.DamName);
                if (!damNameLogic && animal.Mom != null)
                {
                    damNameLogic = animal.Mom.Name == null ? false : animal.Mom.Name.Contains(this.DamName);
                }
                
                // The dam's sire checks are looser. They pass when the dam or her sire is missing,
                // or when that sire's id or name is null. Only a present value that does not
                // contain the text fails.
                bool siredamIdLogic = true;
                if (animal.Mom != null && animal.Mom.Dad != null)
                {
                    siredamIdLogic = animal.Mom.Dad.IdStr == null ? true : animal.Mom.Dad.IdStr.Contains(this.SireDamId);
                }
                
                bool siredamNameLogic = true;
                if (animal.Mom != null && animal.Mom.Dad != null)
                {
                    siredamNameLogic = animal.Mom.Dad.Name == null ? true : animal.Mom.Dad.Name.Contains(this.SireDamName);
                }
                
                // All 22 checks are joined with AND, so failing any one of them hides the record.
                bool result =
                    idLogic
                    && animalIdEqualLogic
                    && animalIdLessLogic
                    && animalIdGreaterLogic
                    && nameLogic
                    && dofDateEqualLogic
                    && dofDateLessLogic
                    && dofDateGreaterLogic
                    && raceLogic
                    && sexLogic
                    && embriotrLogic
                    && breederLogic
                    && twinLogic
                    && pedigreeLogic
                    && bloodLogic
                    && noteLogic
                    && sireIdLogic
                    && sireNameLogic
                    && damIdLogic
                    && damNameLogic
                    && siredamIdLogic
                    && siredamNameLogic
                    ;
                
                return result;
            }
            catch (Exception e)
            {
                // The message box opens on every failing call, so a list with many bad records
                // shows one box per record.
                MessageBox.Show(e.ToString());
                return false;
            }

        }
        #endregion

        /// <summary>
        /// Always throws NotSupportedException, so callers cannot obtain a new filter from this
        /// type.
        /// </summary>
        public IFilter RegisterNewFilter()
        {
            throw new NotSupportedException();
        }
    }
}
