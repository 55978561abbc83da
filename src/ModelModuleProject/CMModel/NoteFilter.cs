/*
 * Filters Note items by a text fragment for a filtered view. NoteF holds the fragment and Filter
 * tests each item against it. Every change to NoteF calls the Refresh callback so the owner can
 * re-run filtering. Both reset commands clear NoteF, the only criterion here.
 */
using System;
using System.Windows;
using MoreLinq;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Commands;

namespace VELRATOR.ModelModuleProject.CMModel
{
    public class NoteFilter : AFilter, IFilter
    {
        private string notef;

        private Action refresh;
        private DelegateCommand resetNoteF;
        private DelegateCommand resetAll;

        public NoteFilter()
        {
            // Refresh is still null at this point, so this initial set raises no refresh.
            NoteF = "";

            ResetNoteF = new DelegateCommand(ResetNoteFFilter);
            ResetAll = new DelegateCommand(ResetAllFilter);
        }
        public Action Refresh { get => refresh; set => refresh = value; }
        public DelegateCommand ResetNoteF { get => resetNoteF; set => resetNoteF = value; }
        public DelegateCommand ResetAll { get => resetAll; set => resetAll = value; }

        private void ResetNoteFFilter()
        {
            NoteF = "";
        }

        private void ResetAllFilter()
        {
            NoteF = "";
        }

        public string NoteF
        {
            get { return notef; }
            // Refresh runs on every set, even when the new value equals the old one.
            set { SetProperty(ref notef, value, "NoteF"); Refresh?.Invoke(); }
        }

        public bool Filter(object obj)
        {
            try
            {
                var item = (Note)obj;
                // Null items pass, and an empty NoteF matches every item. The match is
                // case-sensitive. A non-Note object throws on the cast, is shown in a message box
                // and is rejected.
                var result = item != null ? item.ToString().Contains(NoteF) : true;

                return result;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());

                return false;
            }
        }

        public IFilter RegisterNewFilter()
        {
            throw new NotImplementedException();
        }
    }
}
