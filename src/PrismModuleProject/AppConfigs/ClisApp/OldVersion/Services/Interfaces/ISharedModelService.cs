/*
 * Compares a set read from a file with a set from the database, returning records equal by id and
 * data, id matches whose data differ as pairs, or records equal by data alone.
 */
using System;
using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ISharedModelService<T>
    {
        List<T> SetWithSameIdAndData(List<T> fileDataSet, List<T> dbDataSet);
        List<Tuple<T, T>> SetWithSameIdAndDifrentData(List<T> fileDataSet, List<T> dbDataSet);

        List<T> SetWithSameData(List<T> fileDataSet, List<T> dbDataSet);

    }

}
