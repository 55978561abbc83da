/*
 * Part-type enum. Inside this namespace the name Type binds to it rather than to System.Type.
 */
using System;

namespace VELRATOR.DesignPatternsModuleProject.AbstractFactory
{
    public enum Type { Type1P1, Type1P2 };
}
