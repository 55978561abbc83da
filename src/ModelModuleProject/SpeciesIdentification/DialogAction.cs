/*
 * Base for trigger actions that show a dialog: subclasses set Width and Height, call CreateWindow,
 * then use the shared win field to show and close the window.
 */
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Interactivity.InteractionRequest;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    public abstract class DialogAction : TriggerAction<FrameworkElement>
    {
        protected Window win;
        public double Height { get; set; }
        public double Width { get; set; }

        public DialogAction()
        {
        }

        public virtual void SetFixedSize()
        {
            Width = 700;
            Height = 850;
        }
        public virtual void CreateWindow<T>(T ctrl, string title)
        {
            // Width and Height are read as they stand now, so they stay at 0 unless SetFixedSize
            // or the setters ran first.
            win = new Window();
            win.Height = this.Height;
            win.Width = this.Width;
            win.SizeToContent = SizeToContent.WidthAndHeight;
            win.Content = ctrl;
            win.ResizeMode = ResizeMode.NoResize;
            win.Title = title;
        }

        protected void UpdateParentDialogFromChildrenDialogs(Sample obj)
        {
        }
    }
}
