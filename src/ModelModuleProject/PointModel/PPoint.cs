/*
 * A point mass with a 3D position mc, a velocity v and a mass. MC gives its 2D projection, and
 * Clone makes a shallow field copy.
 */
using System;
using System.Windows.Media.Media3D;
using VELRATOR.ModelModuleProject.ShapesModel;
using System.Xml.Serialization;
using System.Windows;

namespace VELRATOR.ModelModuleProject.PointModel
{
    [Serializable]
    [XmlInclude(typeof(Shape))]
    public class PPoint : ICloneable
    {
        public Vector3D mc;
        private System.Windows.Point mcP;

        public Vector3D v;
        public double mass;

        public PPoint()
        {
          mcP = new System.Windows.Point();
        }

        /// <summary>
        /// Copies X and Y into the reused mcP field and returns it; Point is a struct, so callers
        /// get a copy, and Z is dropped.
        /// </summary>
        public System.Windows.Point MC
        {
          get
          {
            this.mcP.X = this.mc.X;
            this.mcP.Y = this.mc.Y;
            return this.mcP;
          }
        }

        /// <summary>
        /// MemberwiseClone copies every field; Vector3D and Point are structs, so the clone's
        /// positions are independent of the original.
        /// </summary>
        public virtual object Clone()
        {
            PPoint p = (PPoint)MemberwiseClone();
            return p;
        }

    }
}
