/*
 * Rodent model that extends Animal with the same race and fur properties as Dog, but without jaw
 * force.
 */
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using System;

namespace VELRATOR.ModelModuleProject.ZooModel
{
    public class Rodent : Animal
    {
        private String race;
        private FurType fur;

        public String Race { get => race; set => race = value; }
        public FurType Fur { get => fur; set => fur = value; }
    }
}
