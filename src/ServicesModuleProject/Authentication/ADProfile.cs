using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;

namespace VELRATOR.ServicesModuleProject.Authentication
{
    public class ADProfile
    {
        #region Properties

        /// <summary>
        /// Indicica se l'utente proviene da autenticazione Windows
        /// </summary>
        public bool IsWinAuth { get; set; }

        /// <summary>
        /// Dati utenti
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gruppi di appartenenza
        /// </summary>
        public List<Principal> Group { get; set; }

        #endregion


        public ADProfile()
        {
            // Created empty so callers can add groups or enumerate them without a null check.
            Group = new List<Principal>();
        }
    }
}
