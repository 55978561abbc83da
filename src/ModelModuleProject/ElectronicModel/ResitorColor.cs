/*
 * Extends WPFColor with a nullable-double array, Data, which ResistorColorCode reads by index for
 * digit, multiplier and tolerance.
 */
using VELRATOR.ModelModuleProject.CommonModel.Types;

namespace VELRATOR.ModelModuleProject.ElectronicModel
{
    public class ResitorColor : WPFColor
    {
        private double?[] data;
        public ResitorColor() : base()
        {

        }

        public double?[] Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
