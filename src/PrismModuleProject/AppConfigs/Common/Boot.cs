/*
 * Serves as the base for application boot classes. It exposes the container and an event
 * aggregator that is resolved lazily from it, creates a root folder and its subfolders, builds an
 * IBootModule from a type name, and creates a database through DbToolsService.
 */
using MoreLinq;
using Unity;
using VELRATOR.IOModuleProject;
using VELRATOR.IOModuleProject.Interfaces;
using VELRATOR.Interfaces.Service;
using VELRATOR.ServicesModuleProject;
using Prism.Events;
using System.Data.Entity;
using System.IO;
using System;
using VELRATOR.PrismModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.Common
{
    public abstract class Boot
    {
        IEventAggregator eventAggregator;
        public IUnityContainer Container { get; set; }
        public IEventAggregator EventAggregator
        {
            get
            {
                // The aggregator is resolved on first access and cached, so Container must be set
                // before then or this throws.
                if (eventAggregator == null)
                {
                    eventAggregator = Container.Resolve<IEventAggregator>();
                }
                return eventAggregator;
            }
        }

        protected void InitFolders(string root, params string[] folders)
        {
            var config = new FolderConfig();
            config.Paths.Add(root);

            // Each folder name is appended to root with a backslash: root Data and folder Logs
            // give Data\Logs.
            folders.ForEach(x => config.Paths.Add(root + "\\" + x));

            config.Create();
        }

        /// <summary>
        /// Makes the boot named by its full type name, e.g. the "Boot" setting of App.config.
        /// </summary>
        public static IBootModule Create(string typeName)
        {
            // If the name does not resolve, Type.GetType throws. The cast throws if the type does
            // not implement IBootModule.
            return (IBootModule)Activator.CreateInstance(Type.GetType(typeName, true));
        }

        protected void CreateDb<T>(T record, DbContext ctx) where T : class
        {
            IDbToolsService dbTools = new DbToolsService() as IDbToolsService;
            dbTools.CreateDb<T>(record, ctx);
        }
    }
}
