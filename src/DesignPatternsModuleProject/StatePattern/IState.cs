/*
 * State-pattern contract with a single Func method that each state implements.
 */
using System;

namespace VELRATOR.DesignPatternsModuleProject.StatePattern
{
    public interface IState
    {
        void Func();
    }
}
