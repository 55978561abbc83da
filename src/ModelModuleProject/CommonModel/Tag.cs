/*
 * Models a named, described tag and supplies the field list for a generic edit dialog. DialogInfo
 * builds bindings whose Source is this object, so dialog edits land in Name and Description, and
 * NotMapped keeps that list out of data-annotation-based persistence.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Windows.Data;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    public class Tag : IDialogBuilder
    {
        private string _name;
        string _description;

        [NotMapped]
        public List<DialogInfo> DialogInfo
        {
            // Builds a new list and new bindings on every read.
            get
            {
                // The PropertyChanged trigger writes each keystroke back to the source rather than
                // waiting for focus loss.
                Binding nameBinding = new Binding("Name") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this };
                Binding descriptionBinding = new Binding("Description") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = this };
                List<DialogInfo> dialogInfo = new List<DialogInfo>()
                {
                    new DialogInfo(){Label="Name",Binding=nameBinding },
                    new DialogInfo(){Label="Description",Binding= descriptionBinding },
                };
                return dialogInfo;
            }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }

}
