/*
 * A data record for one address with contact details. AdresKores can link it to a second Adres
 * through the nullable AdresKoresId, so addresses may chain to one another. Each property only
 * reads or writes its own private field, with no checks.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class Adres
    {
        /// <summary>
        /// Id has no attribute here, so which column is the key is decided by the data layer's
        /// naming rules.
        /// </summary>
        int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        string kraj;
        public string Kraj
        {
            get { return kraj; }
            set { kraj = value; }
        }

        string woj;
        public string Woj
        {
            get { return woj; }
            set { woj = value; }
        }

        string miejscowosc;
        public string Miejscowosc
        {
            get { return miejscowosc; }
            set { miejscowosc = value; }
        }

        string ulica;
        public string Ulica
        {
            get { return ulica; }
            set { ulica = value; }
        }

        /// <summary>
        /// NrBudynku and NrLokal are int values, so an unset number reads as 0 rather than as
        /// empty.
        /// </summary>
        int nrbudynku;
        public int NrBudynku
        {
            get { return nrbudynku; }
            set { nrbudynku = value; }
        }

        int nrlokal;
        public int NrLokal
        {
            get { return nrlokal; }
            set { nrlokal = value; }
        }

        string kodpoczty;
        public string KodPoczty
        {
            get { return kodpoczty; }
            set { kodpoczty = value; }
        }

        string poczta;
        public string Poczta
        {
            get { return poczta; }
            set { poczta = value; }
        }
        string email;
        public string Email
        {
            get { return email; }
            set { email = value; }
        }
        string nrtel;
        public string NrTel
        {
            get { return nrtel; }
            set { nrtel = value; }
        }
        string fax;
        public string Fax
        {
            get { return fax; }
            set { fax = value; }
        }
        string www;
        public string WWW
        {
            get { return www; }
            set { www = value; }
        }
        /// <summary>
        /// A null AdresKoresId means no linked address. A value must match the Id of another Adres
        /// row.
        /// </summary>
        int? adreskoresid;
        public int? AdresKoresId
        {
            get { return adreskoresid; }
            set { adreskoresid = value; }
        }

        Adres adreskores;
        /// <summary>
        /// The ForeignKey attribute ties this reference to AdresKoresId. The id and the reference
        /// describe one link and should agree when both are set.
        /// </summary>
        [ForeignKey("AdresKoresId")]
        public virtual Adres AdresKores
        {
            get { return adreskores; }
            set { adreskores = value; }
        }

    }

}
