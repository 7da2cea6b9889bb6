/*
 * Types that RestSharp fills from the catalogue's JSON replies. Rootobject takes replies whose
 * datos is an array and RootobjectSingle takes replies whose datos is one object. Both carry
 * metadatos and numReg, and Dato holds one record.
 */
using System.Collections.Generic;

namespace INEGI_DAL.Models
{
    public class Rootobject
    {
        public List<Dato> datos { get; set; }
        public Metadatos metadatos { get; set; }
        public int numReg { get; set; }
    }

    /// <summary>
    /// Used only where the reply's datos is a single object, as in Estados.cve.
    /// </summary>
    public class RootobjectSingle
    {
        public Dato datos { get; set; }
        public Metadatos metadatos { get; set; }
        public int numReg { get; set; }
    }

    public class Metadatos
    {
        public string Fuente_informacion_estadistica { get; set; }
    }

    /// <summary>
    /// Every field is a string, so numeric-looking values are kept exactly as received and never
    /// parsed.
    /// </summary>
    public class Dato
    {
        public string cve_agee { get; set; }
        public string cve_agem { get; set; }
        public string nom_agee { get; set; }
        public string nom_abrev { get; set; }
        public string nom_agem { get; set; }
        public string cve_cab { get; set; }
        public string pob { get; set; }
        public string pob_fem { get; set; }
        public string pob_mas { get; set; }
        public string viv { get; set; }
    }
}
