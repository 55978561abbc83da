using System;
using System.Windows;
using System.Windows.Input;
using Prism.Commands;

namespace VELRATOR.GraphicsModuleProject.Wpf.CanvasControls.Groups
{
    /// <summary>
    /// The layout of the pin grids inserted next: OK sends it to the canvas and closes the dialog.
    /// </summary>
    public class PinGridDialogViewModel
    {
        private readonly PinGridDialog dialog;

        public event EventHandler<Grid> RefreshData;

        public PinGridDialogViewModel(PinGridDialog c)
        {
            dialog = c;
            OkCmd = new DelegateCommand(Ok);
        }

        public int Rows { get; set; }
        public int Cols { get; set; }
        public double PauseX { get; set; }
        public double PauseY { get; set; }
        public ICommand OkCmd { get; }

        private void Ok()
        {
            RefreshData?.Invoke(this, new Grid { Rows = Rows, Cols = Cols, Pause = new Point(PauseX, PauseY) });
            dialog.Close();
        }
    }
}
