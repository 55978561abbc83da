/*
 * Finds an animal's children by the father's or the mother's id, given either as a string or as an
 * int. The abstract base runs each query on a new ClisCtx and eager-loads one navigation path. It
 * filters with the caller's predicate and returns a list built before the context is disposed.
 * Each search is timed with the stopwatch, and the elapsed milliseconds are logged when a logger
 * is present. The derived class supplies the include path ("Dad" or "Mom") and the predicate that
 * matches the parent's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Entity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.Interfaces.Service;
using Prism.Logging;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public abstract class SearchFamilyService<T> where T : class
    {
        /// <summary>
        /// Both search methods share this stopwatch and reset it at their start, so the logged time
        /// covers only the latest query on this instance.
        /// </summary>
        private IStopwatchService timerService;
        /// <summary>
        /// May be null, because the derived constructor defaults it to null; Log checks for that.
        /// </summary>
        private IMyLoggerService loggerService;
        public SearchFamilyService(IStopwatchService timerService, IMyLoggerService loggerService)
        {
            this.timerService = timerService;
            this.loggerService = loggerService;
        }    

        protected List<T> SearchChildrenByStr(string include, System.Linq.Expressions.Expression<Func<T, bool>> predicate)
        {
            timerService.Reset();
            timerService.Start();
            List<T> result = null;
            using (var context = new ClisCtx())
            {
                // ToList must run inside the using block: the query runs only when it is
                // enumerated, and the context is disposed when the block ends.
                result =
                        context.Set<T>()
                            .Include(include)
                            .Where(predicate)
                            .ToList();
            }
            timerService.Stop();
            Log("ByStr " + timerService.Milliseconds);
            return result;
        }
        /// <summary>
        /// Does nothing when no logger was supplied, so searches work without logging.
        /// </summary>
        private void Log(string message)
        {
            if (loggerService != null)
                loggerService.Log(message, Category.Info, Priority.Medium);            
        }

        /// <summary>
        /// Matches SearchChildrenByStr step for step; only the "ByInt" log label differs.
        /// </summary>
        protected List<T> SearchChildrenByInt(string include, System.Linq.Expressions.Expression<Func<T, bool>> predicate)
        {
            timerService.Reset();
            timerService.Start();
            List<T> result = null;
            using (var context = new ClisCtx())
            {
                result =
                        context.Set<T>()
                            .Include(include)
                            .Where(predicate)
                            .ToList();
            }
            timerService.Stop();
            Log("ByInt " + timerService.Milliseconds);
            return result;
        }
    }

    public class SearchAnimalFamilyService : SearchFamilyService<Animal>, ISearchFamilyService<Animal>
    {
        public SearchAnimalFamilyService(IStopwatchService timerService, IMyLoggerService loggerService = null)
            : base(timerService, loggerService)
        {

        }

        /// <summary>
        /// Include path that names the navigation property, so each returned child has its Dad
        /// loaded.
        /// </summary>
        private readonly string includeDad = "Dad";
        public List<Animal> SearchDadChildren(string dadIdStr)
        {
            return SearchChildrenByStr(includeDad, a => a.Dad.IdStr == dadIdStr);
        }
        public List<Animal> SearchDadChildren(int dadId)
        {
            return SearchChildrenByInt(includeDad, a => a.Dad.Id == dadId);
        }

        private readonly string includeMom = "Mom";
        public List<Animal> SearchMomChildren(string momIdStr)
        {
            return SearchChildrenByStr(includeMom, a => a.Mom.IdStr == momIdStr);
        }
        public List<Animal> SearchMomChildren(int momId)
        {
            return SearchChildrenByInt(includeMom, a => a.Mom.Id == momId);
        }
    }
}
