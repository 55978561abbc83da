/*
 * Abstract base that owns a private list of Shape objects, created empty in the constructor.
 */
using VELRATOR.ModelModuleProject.ShapesModel;
using System.Collections.Generic;
using System.Windows;

namespace VELRATOR.ModelModuleProject.ShapesModel2 {
    public abstract class ShapeList {
        private List<Shape> shapes;

        public ShapeList() {
            shapes = new List<Shape>();
        }
    }
}
