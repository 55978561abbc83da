/*
 * Builds one-line audit messages that name the current user and group, the kind of record and its
 * id, and writes them to a shared Prism logger at Info level and Medium priority. Each generator
 * gets the type name from ObjectName and the id from GenericModel.ObjectId, then picks a sentence
 * by MessageType. Single-object messages cover database outcomes, and two-object messages cover
 * mapping and conflicts between a child and its parent. The logger is static and is set from
 * outside, so every caller shares it.
 */
using Prism.Logging;

using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;

using System;
using System.Security;
using System.Security.Principal;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{

    public static class Reporting
    {
        /// <summary>
        /// Both Report overloads and ReportAndThrow call Log on this field directly, so Logger has
        /// to be assigned before any of them runs.
        /// </summary>
        private static ILoggerFacade logger;
        public static ILoggerFacade Logger { set => logger = value; }

        /// <summary>
        /// Maps the runtime type to one of five model names. Null raises ArgumentNullException and
        /// any other type raises a plain Exception, so the generators reject such objects before
        /// GenericModel.ObjectId is reached.
        /// </summary>
        private static string ObjectName<T>(T obj) where T : class {
            if (obj == null)
                throw new ArgumentNullException();

            if (obj is Animal)
                return nameof(Animal);
            else if (obj is Sample)
                return nameof(Sample);
            else if (obj is Test)
                return nameof(Test);
            else if (obj is SampleType)
                return nameof(SampleType);
            else if (obj is Breeder)
                return nameof(Breeder);
            else
                throw new Exception(@"Not defined type passed to Reporting.ObjectName function! :(");
        }
        /// <summary>
        /// For example, a Sample whose ObjectId is "12" sent with NewInDb gives "user(group),
        /// Sample:12 stored in db.". MappedAs and ConflictInDb fall through to default here and
        /// throw.
        /// </summary>
        public static string MessageGenerator<T>(MessageType msg, T obj) where T : class {
            string userName = Permissions.Instance.UserName;
            string userGroup = Permissions.Instance.UserGroup;

            string objectName = ObjectName<T>(obj);
            string objectId = GenericModel.ObjectId<T>(obj);
            switch (msg) {
                case MessageType.NotFoundInDB:
                    return $"{userName}({userGroup}), {objectName}:{objectId} not found in db.";
                case MessageType.NewInDb:
                    return $"{userName}({userGroup}), {objectName}:{objectId} stored in db.";
                case MessageType.UpdatedInDb:
                    return $"{userName}({userGroup}), {objectName}:{objectId} updated in db.";
                case MessageType.DeletedFromDb:
                    return $"{userName}({userGroup}), {objectName}:{objectId} deleted from db.";
                default:
                    throw new Exception("Not defined message type passed to Reporting.MessageGenerator.");
            }
        }
        public static void Report<T>(MessageType msg, T obj) where T : class {
            string s = MessageGenerator<T>(msg, obj);
            logger.Log(s, Category.Info, Priority.Medium);
        }
        /// <summary>
        /// Logs first, then throws a plain Exception carrying the same text, so the log entry is
        /// written whether or not the caller catches the exception.
        /// </summary>
        public static void ReportAndThrow<T>(MessageType msg, T obj) where T : class {
            string s = MessageGenerator<T>(msg, obj);
            logger.Log(s, Category.Info, Priority.Medium);
            throw new Exception(s);
        }

        /// <summary>
        /// Names the child object first and its parent after "of", then appends optionalMsg. When
        /// optionalMsg is null, the sentence ends right after "mapped to " or "conflicting with ".
        /// </summary>
        public static string MessageGenerator<P, C>(MessageType msg, P pObj, C cObj, string optionalMsg = null)
            where P : class
            where C : class {
            string userName = Permissions.Instance.UserName;
            string userGroup = Permissions.Instance.UserGroup;

            string pObjectName = ObjectName<P>(pObj);
            string pObjectId = GenericModel.ObjectId<P>(pObj);

            string cObjectName = ObjectName<C>(cObj);
            string cObjectId = GenericModel.ObjectId<C>(cObj);

            switch (msg) {
                case MessageType.MappedAs:
                    return $"{userName}({userGroup}), {cObjectName}:{cObjectId} of {pObjectName}:{pObjectId} mapped to {optionalMsg}";

                case MessageType.ConflictInDb:
                    return $"{userName}({userGroup}), {cObjectName}:{cObjectId} of {pObjectName}:{pObjectId} conflicting with {optionalMsg}";

                default:
                    throw new Exception("Not defined message type passed to Reporting.MessageGenerator.");
            }
        }
        public static void Report<P, C>(MessageType msg, P pObj, C cObj, string optionalMsg = null)
            where P : class
            where C : class {
            string s = MessageGenerator<P, C>(msg, pObj, cObj, optionalMsg);
            logger.Log(s, Category.Info, Priority.Medium);
        }
    }
}
