/*
 * Filters Address items by checking that their text form contains the AddressF string, with Filter
 * called once per item. Each set of AddressF, the two reset commands included, calls the Refresh
 * callback so the owner can re-apply the filter.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Commands;
using System;
using System.Linq;
using System.Windows;

namespace VELRATOR.ModelModuleProject.CMModel
{
    public class AddressFilter : AFilter, IFilter
    {
        private string addressf;

        public AddressFilter()
        {
            AddressF = "";

            ResetAddressF = new DelegateCommand(ResetAddressFFilter);
            ResetAll = new DelegateCommand(ResetAllFilter);
        }

        public Action Refresh { get; set; }
        public DelegateCommand ResetAddressF { get; set; }
        public DelegateCommand ResetAll { get; set; }

        private void ResetAddressFFilter()
        {
            AddressF = "";
        }
        private void ResetAllFilter()
        {
            AddressF = "";
        }

        public string AddressF
        {
            get { return addressf; }
            set
            {
                // Refresh runs on every set, even when the value is unchanged; the constructor
                // sets AddressF before Refresh is assigned, so nothing refreshes then.
                SetProperty(ref addressf, value);
                if (Refresh != null)
                    Refresh();
            }
        }

        public bool Filter(object obj)
        {
            try
            {
                // An object of any other type throws here; the catch shows the error and returns
                // false, so that item is hidden. A null item passes.
                Address ins = (Address)obj;

                var result = ins != null ? ins.ToString().Contains(AddressF) : true;
                return result;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        public IFilter RegisterNewFilter()
        {
            throw new NotImplementedException();
        }
    }
}
