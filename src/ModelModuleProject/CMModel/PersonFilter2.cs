/*
 * Holds four text filters for a Person list and decides whether a single Person passes all of
 * them. Each filter string is a bindable property; setting it raises property-change notification
 * and then invokes the Refresh callback, so the owning view can re-run Filter over its items. The
 * reset commands clear one filter or all four to the empty string, and an empty filter matches
 * every item. Filter builds display strings from the person, the person's address, the institution
 * and the institution's address, then tests each with a substring check.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Data.Entity;
using System.Linq;

namespace VELRATOR.ModelModuleProject.CMModel
{
    public class PersonFilter2 : AFilter, IFilter
    {
        string personf;
        public PersonFilter2()
        {
            PersonF = "";
            PersonAddressF = "";
            PersonInstitutionF = "";
            PersonInstitutionAddressF = "";
            ResetPersonF = new DelegateCommand(ResetPersonFFilter);
            ResetPersonAddressF = new DelegateCommand(ResetPersonAddressFFilter);
            ResetPersonInstitutionF = new DelegateCommand(ResetPersonInstitutionFFilter);
            ResetPersonInstitutionAddressF = new DelegateCommand(ResetPersonInstitutionAddressFFilter);
            ResetAll = new DelegateCommand(ResetAllFilter);
        }
        /// <summary>
        /// Set by the owner of the filtered collection. While it is null, filter changes only raise
        /// property notifications and nothing is re-filtered.
        /// </summary>
        private Action refresh;
        public Action Refresh { get => refresh; set => refresh = value; }
        private DelegateCommand resetPersonF;
        public DelegateCommand ResetPersonF { get => resetPersonF; set => resetPersonF = value; }
        private DelegateCommand resetPersonAddressF;
        public DelegateCommand ResetPersonAddressF { get => resetPersonAddressF; set => resetPersonAddressF = value; }
        private DelegateCommand resetPersonInstitutionF;
        public DelegateCommand ResetPersonInstitutionF { get => resetPersonInstitutionF; set => resetPersonInstitutionF = value; }
        private DelegateCommand resetPersonInstitutionAddressF;
        public DelegateCommand ResetPersonInstitutionAddressF { get => resetPersonInstitutionAddressF; set => resetPersonInstitutionAddressF = value; }
        private DelegateCommand resetAll;
        public DelegateCommand ResetAll { get => resetAll; set => resetAll = value; }
        private void ResetPersonFFilter() => PersonF = "";
        private void ResetPersonAddressFFilter() => PersonAddressF = "";
        private void ResetPersonInstitutionFFilter() => PersonInstitutionF = "";
        private void ResetPersonInstitutionAddressFFilter() => PersonInstitutionAddressF = "";
        /// <summary>
        /// Each assignment goes through its setter, so Refresh can run up to four times, once per
        /// field.
        /// </summary>
        private void ResetAllFilter()
        {
            PersonF = "";
            PersonAddressF="";
            PersonInstitutionF = "";
            PersonInstitutionAddressF = "";
        }

        public string PersonF
        {
            get
            {
                return personf;
            }

            set
            {
                // The result of SetProperty is not checked, so Refresh runs even when the new
                // value equals the old one.
                SetProperty(ref personf, value);
                if (Refresh != null)
                {
                    Refresh();
                }
            }
        }
        string personaddressf;
        public string PersonAddressF
        {
            get
            {
                return personaddressf;
            }

            set
            {
                SetProperty(ref personaddressf, value);
                if (Refresh != null)
                {
                    Refresh();
                }
            }
        }
        string personinstitutionf;
        public string PersonInstitutionF
        {
            get
            {
                return personinstitutionf;
            }

            set
            {
                SetProperty(ref personinstitutionf, value);
                if (Refresh != null)
                {
                    Refresh();
                }
            }
        }
        string personinstitutionaddressf;
        public string PersonInstitutionAddressF
        {
            get
            {
                return personinstitutionaddressf;
            }

            set
            {
                SetProperty(ref personinstitutionaddressf, value);
                if (Refresh != null)
                {
                    Refresh();
                }
            }
        }
      
        /// <summary>
        /// Returns true only when every filter matches. A null item, or one cast from null, passes
        /// every check. An object that is not a Person makes the cast throw, which lands in the
        /// catch and yields false.
        /// </summary>
        public bool Filter(object obj)
        {
            try
            {
                Person item = (Person)obj;
                // Example: title "T", name "A", surname "B" gives "T A B", so PersonF "A B"
                // matches. Contains is ordinal and case-sensitive, so "a b" does not. A null Title
                // throws and is caught below.
                bool matchPersonF = item != null ? (item.Title.NamePL + " " + item.Name + " " + item.Surname).Contains(PersonF) : true; ;
                bool matchPersonAddressF =true;
                if (item != null)
                {
                    // A person with no address passes this filter whatever PersonAddressF holds.
                    if (item.Address != null)
                    {
                        // A null part becomes empty text between its spaces, for example "S 5  P
                        // L". A filter such as "5 P" then fails because of the double space.
                        matchPersonAddressF = (item.Address.Street + " " + item.Address.BuildingNr + " " + item.Address.FlatNr + " " + item.Address.PostalCode + " " + item.Address.Locality).Contains(PersonAddressF);
                    }
                   
                }
                bool matchPersonInstitutionF = true;
                if (item != null)
                {
                    if (item.Institution != null)
                    {
                        // Only the short name is searched. If ShortNamePL is null, the call throws
                        // and the item is rejected through the catch.
                        matchPersonInstitutionF = item.Institution.ShortNamePL.Contains(PersonInstitutionF);
                    }

                }
                bool matchPersonInstitutionAddressF = true;
                if (item != null)
                {
                    if (item.Institution != null)
                    {
                        // Both the institution and its address must be present for this filter to
                        // apply. Otherwise it counts as matched.
                        if (item.Institution.Address != null)
                        {
                            matchPersonInstitutionAddressF = (item.Institution.Address.Street + " " + item.Institution.Address.BuildingNr + " " + item.Institution.Address.FlatNr + " " + item.Institution.Address.PostalCode + " " + item.Institution.Address.Locality).ToString().Contains(PersonInstitutionAddressF);
                        }
                    }

                }

                return (matchPersonF && matchPersonAddressF != false && matchPersonInstitutionF != false && matchPersonInstitutionAddressF);

            }
            catch (Exception e)
            {
                // Shows a message box for every failing item. A systematic failure, such as a null
                // filter string, can therefore raise one box per item during a single refresh.
                System.Windows.MessageBox.Show(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Builds the same text as the address check in Filter and throws if Address is null. The
        /// Institution overload below does the same for an institution's address.
        /// </summary>
        private static string GetAddress(Person item)
        {
            return item.Address.Street + " " + item.Address.BuildingNr + " " + item.Address.FlatNr + " " + item.Address.PostalCode + " " + item.Address.Locality;
        }
        private static string GetAddress(Institution item)
        {
            return item.Address.Street + " " + item.Address.BuildingNr + " " + item.Address.FlatNr + " " + item.Address.PostalCode + " " + item.Address.Locality;
        }

        public IFilter RegisterNewFilter()
        {
            throw new NotImplementedException();
        }
    }
}
