/*
 * Static, settable holders for a Unity container and a Prism logger, shared by the inventory
 * model; NotMapped keeps them out of the database mapping, and both stay null until assigned.
 */
using Unity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;

namespace VELRATOR.ModelModuleProject.InventoryModel
{
    public static class InventoryGlobal
    {
        [NotMapped]
        public static IUnityContainer Container { get; set; }
        [NotMapped]
        public static Prism.Logging.ILoggerFacade Logger { get; set; }
    }
}
