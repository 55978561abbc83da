/*
 * Narrows Dog with an aggression number and a restrictions string, stored as plain unchecked
 * properties.
 */
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using System;

namespace VELRATOR.ModelModuleProject.ZooModel
{
    public class Pitbull : Dog
    {
        private Int32 aggresion;
        private String restrictions;

        public Int32 Aggresion { get => aggresion; set => aggresion = value; }
        public String Restrictions { get => restrictions; set => restrictions = value; }
    }
}
