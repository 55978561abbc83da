using System;
using System.Threading.Tasks;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>
    /// Tells the subscribers of InsertNotification, one after another, about a record to insert
    /// (Animal.InsertAsync2).
    /// </summary>
    public static class Notify
    {
        public static event Func<object, Task> InsertNotification;

        public static async Task TriggerInsertNotificationAsync(object item)
        {
            if (InsertNotification == null) return;
            foreach (Func<object, Task> handler in InsertNotification.GetInvocationList())
                await handler(item);
        }
    }
}
