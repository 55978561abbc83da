using System;
using System.Windows;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;

namespace VELRATOR.GraphicsModuleProject.Wpf.CanvasControls.Groups
{
    /// <summary>
    /// Edits the position of one inserted pin grid: the canvas sends the group's index and present
    /// position, Move asks the canvas to shift the group from there to (X, Y).
    /// </summary>
    public class PointDialogViewModel : BindableBase
    {
        private Point0 data;
        private double x;
        private double y;

        public event EventHandler<Point0> RefreshData;

        public PointDialogViewModel()
        {
            MoveCmd = new DelegateCommand(Move);
        }

        public double X { get => x; set => SetProperty(ref x, value); }
        public double Y { get => y; set => SetProperty(ref y, value); }
        public ICommand MoveCmd { get; }

        public void ReciveData(object sender, Point0 e)
        {
            data = e;
            X = e.P.X;
            Y = e.P.Y;
        }

        private void Move()
        {
            RefreshData?.Invoke(this, new Point0 { Index = data.Index, P0 = data.P, P = new Point(X, Y) });
        }
    }
}
