/*
 * Abstract Shape subclass that adds no members; its protected constructor lets only derived types
 * create instances.
 */
using System.Windows;
using System.Windows.Controls;
using VELRATOR.ModelModuleProject.ShapesModel;
using System.Windows.Shapes;

namespace VELRATOR.ModelModuleProject.CellModel
{
    public abstract class Cell
        : VELRATOR.ModelModuleProject.ShapesModel.Shape
    {
        protected Cell()
        {
        }
    }
}
