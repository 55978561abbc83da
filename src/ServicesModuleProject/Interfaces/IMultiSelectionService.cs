/*
 * Holds a list of selected items and one selected item, plus a selection-changed command and an
 * UpdateSlave event that dependents can handle.
 */
using System.Collections.Generic;
using Prism.Commands;

namespace VELRATOR.ServicesModuleProject.Interfaces
{
    public interface IMultiSelectionService<T>
    {
        List<T> Selected { get; set; }
        T SelectedOne { get; set; }

        event System.Action UpdateSlave;

        DelegateCommand<object> SelectionChanged { get; }

    }
}
