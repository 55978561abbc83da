/*
 * Formats usage reports that name the current user and group from Permissions.Instance. The
 * reports go to the injected Prism logger at Debug category and Medium priority. Count reports
 * give a number of operations, and Timer reports give a duration in milliseconds.
 */
using Prism.Logging;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ServicesModuleProject.Interfaces;
using System;
using System.Diagnostics;

namespace VELRATOR.ServicesModuleProject
{
    public class SharedReportingService : ISharedReportingService
    {
        private ILoggerFacade logger;

        public SharedReportingService(ILoggerFacade logger)
        {
            this.logger = logger;
        }

        public void Report<T>(SharedMessageType msg, T obj, string optionalMsg = null)
        {
            string message = MessageGenerator(msg, obj, optionalMsg);
            logger.Log(message, Category.Debug, Priority.Medium);
        }

        private static string MessageGenerator<T>(SharedMessageType msg, T obj, string optionalMsg = null)
        {
            string temp = Permissions.Instance.UserName;
            string tempgr = Permissions.Instance.UserGroup;
            switch (msg)
            {
                case SharedMessageType.Count:
                    // For user u in group g, obj 5 and optionalMsg "save", this gives "u(g),
                    // preformed 5 save operations." A null obj of reference type throws here.
                    return string.Format("{0}({1}), preformed {2} {3} operations.", temp, tempgr, obj.ToString(), optionalMsg);

                case SharedMessageType.Timer:
                    // With obj 120 and optionalMsg "load", this gives "u(g), operation load took
                    // 120 ms."
                    return string.Format("{0}({1}), operation {2} took {3} ms.", temp, tempgr, optionalMsg, obj.ToString());

                default:
                    // Any other message type throws, so Report logs nothing for it.
                    throw new Exception("Not defined message type passed to Reporting.MessageGenerator.");
            }
        }
    }
}
