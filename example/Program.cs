/*
 * Runs one catalog query chosen on the command line through Estados or Municipios and prints each
 * Dato it returns on its own line. The first two arguments pick the query and the rest are its
 * keys. Any exception, including an unknown command or a missing key, prints its message and exits
 * with code 1.
 */
using System;
using System.Collections.Generic;
using INEGI_DAL;
using INEGI_DAL.Models;

namespace Example
{
    class Program
    {
        static int Main(string[] args)
        {
            try
            {
                IEnumerable<Dato> datos;
                // At most two arguments are joined, so "municipios cve 32 017" selects "municipios
                // cve"; one or no argument never matches a case.
                switch (string.Join(" ", args, 0, Math.Min(2, args.Length)))
                {
                    case "estados all": datos = new Estados().all(); break;
                    case "estados cve": datos = new Dato[] { new Estados().cve(args[2]) }; break;
                    case "estados nombre": datos = new Estados().nombre(args[2]); break;
                    case "municipios all": datos = new Municipios().all(args[2]); break;
                    case "municipios cve": datos = new Municipios().cve(args[2], args[3]); break;
                    case "municipios nombre": datos = new Municipios().nombre(args[2], args[3]); break;
                    default: throw new ArgumentException("Uso: Example.exe estados all|cve CVE_AGEE|nombre NOMBRE, o municipios all CVE_AGEE|cve CVE_AGEE CVE_AGEM|nombre CVE_AGEE NOMBRE");
                }
                foreach (Dato dato in datos)
                {
                    // A record with cve_agem prints like "32/017 Guadalupe" followed by pob;
                    // without it, the state name follows the bare key.
                    Console.WriteLine("{0}{1} {2} {3}", dato.cve_agee, dato.cve_agem == null ? "" : "/" + dato.cve_agem, dato.nom_agem ?? dato.nom_agee, dato.pob);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
            return 0;
        }
    }
}
