/*
 * Supplies shared message fragments for validation failures: blank or mismatched strings, equal
 * strings, parent age order and date order. Each is static readonly, set once when the class is
 * first used.
 */
using System;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public static class ValidationErrors
    {
        public static readonly String StringNullEmptyWhiteSpace = "can not be null, empty, or white space";
        public static readonly String StringRegexError = "does not fit the accepted pattern";
        public static readonly String StringsCanotBeEqual = "can not be the same";

        public static readonly String ShouldBeYoungerThanSire = "animal should be younger than his sire";
        public static readonly String ShouldBeYoungerThanDam = "animal should be younger than his dam";

        /// <summary>
        /// Together these three messages imply the required order: collection first, then
        /// admission, then isolation.
        /// </summary>
        public static readonly String Admission_Before_Collection_Error = "addmission can't happen earlier than collection";
        public static readonly String Isolation_Before_Collection_Error = "isolation can't happen earlier than collection";
        public static readonly String Isolation_Before_Addmission_Error = "isolation can't happen earlier than addmission";
    }
}
