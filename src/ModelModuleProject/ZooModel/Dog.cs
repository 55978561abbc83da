/*
 * Dog model that extends Animal with a race string, a jaw-force number and a fur type, each a
 * plain property over a private field with no checks.
 */
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using System;

namespace VELRATOR.ModelModuleProject.ZooModel
{
    public class Dog : Animal
    {
        private String race;
        private Int32 jawForce;
        private FurType fur;

        public String Race { get => race; set => race = value; }
        public Int32 JawForce { get => jawForce; set => jawForce = value; }
        public FurType Fur { get => fur; set => fur = value; }
    }
}
