/*
 * Holds nullable Height, Width and Depth values and exposes them to a dialog builder as labelled
 * WPF bindings. XYTag is a separate pair of nullable integer coordinates.
 */
namespace VELRATOR.ModelModuleProject.CommonModel
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations.Schema;
    using Interfaces.TypeBehavior;

    public class Size : IDialogBuilder
    {
        private double? height;
        private double? width;
        private double? depth;

        /// <summary>
        /// Each read creates three new Binding objects whose Source is this instance, so the dialog
        /// edits this Size directly. NotMapped keeps the list out of the Entity Framework model.
        /// </summary>
        [NotMapped]
        public List<DialogInfo> DialogInfo
        {
            get
            {
                var info = new List<DialogInfo>();


                // The PropertyChanged trigger pushes every edit to the property at once instead of
                // waiting for focus loss. Each path string must match its property name exactly,
                // or WPF leaves that field unbound without an exception.
                var heightBinding = new System.Windows.Data.Binding("Height")
                {
                    UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                    Source = this
                };
                var widthBinding = new System.Windows.Data.Binding("Width")
                {
                    UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                    Source = this
                };

                var depthBinding = new System.Windows.Data.Binding("Depth")
                {
                    UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                    Source = this
                };

                info.Add(new DialogInfo {Label = "Height", Binding = heightBinding});
                info.Add(new DialogInfo {Label = "Width", Binding = widthBinding});
                info.Add(new DialogInfo {Label = "Depth", Binding = depthBinding});

                return info;
            }
        }


        /// <summary>
        /// These accessors raise no change event, so a value set in code after the dialog reads its
        /// bindings does not appear in the bound controls.
        /// </summary>
        public double? Height
        {
            get { return height; }
            set { height = value; }
        }

        public double? Width
        {
            get { return width; }
            set { width = value; }
        }

        public double? Depth
        {
            get { return depth; }
            set { depth = value; }
        }
    }

    /// <summary>
    /// Both coordinates are nullable, so an unset position is null rather than zero.
    /// </summary>
    public class XYTag
    {
        public int? X { get; set; }
        public int? Y { get; set; }
    }
}
