using System;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion
{
    /// <summary>
    /// Data Transfer Object - contains the data to be transferred from the publisher to the subscriber
    /// </summary>
    public class MessagePayload { 
        public string Message { get; set; }
        /// <summary>
        /// Null unless the sender sets it; check before invoking.
        /// </summary>
        public Action MyAction { get; set; }
        /// <summary>
        /// False unless set.
        /// </summary>
        public bool Opaque { get; set; }        
    }
}
