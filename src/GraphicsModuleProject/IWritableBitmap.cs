using System.Windows.Controls;
using VELRATOR.MathModuleProject;

namespace VELRATOR.GraphicsModuleProject
{
    public interface IWritableBitmap
    {
        Image Image { get; }
        void InitializeCanvas(int width, int height, bool drawing = true);
        /// <summary>
        /// Rect here comes from MathModuleProject, not System.Windows.
        /// </summary>
        void DrawRects(Rect[] rects);
    }
}
