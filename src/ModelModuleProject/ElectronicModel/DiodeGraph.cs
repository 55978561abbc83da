/*
 * DiodeGraph is a ShapeList with no extra state; its constructor only calls the base constructor.
 */
namespace VELRATOR.ModelModuleProject.ElectronicModel
{
	using VELRATOR.ModelModuleProject.ShapesModel2;
	using System.Windows.Controls;
    public class DiodeGraph : ShapeList
    {
        public DiodeGraph() : base()
        {
            
        }
    }
}
