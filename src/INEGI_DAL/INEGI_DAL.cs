/*
 * Two classes query a REST geographic catalogue with RestSharp GET requests and return the records
 * in the JSON "datos" member as Dato objects. Each constructor splits one comma-separated
 * application setting into a base endpoint and path segments and builds fixed collection URLs from
 * them. Each query method appends its arguments to one of those URLs as path segments, asks for
 * JSON, and turns a transport or deserialisation error, a non-200 status or an empty body into an
 * exception. The URLs are the only shared state and are fixed at construction, so the methods can
 * be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using RestSharp;
using INEGI_DAL.Models;

namespace INEGI_DAL
{
    public class Municipios
    {
        /// <summary>
        /// Base endpoint, the first comma-separated part of the setting.
        /// </summary>
        private string wsInegiEP;
        /// <summary>
        /// Index 0 is the collection URL and index 1 is that URL plus the search segment, used only
        /// by nombre.
        /// </summary>
        private string[] wsInegiM;

        public Municipios()
        {
            // The setting needs at least four comma-separated parts, or the indexing below throws
            // IndexOutOfRangeException. Example: "B,e,m,f" gives prms = ["B","e","m","f"],
            // wsInegiM = ["Bm","Bm/f"]. Parts are joined with no separator, so the endpoint must
            // end in "/" for the joins to form a path.
            string[] prms = Properties.Settings.Default.wsInegi.Split(new char[] { ',' });
            wsInegiEP = prms[0];
            wsInegiM = new string[]{string.Format("{0}{1}", wsInegiEP, prms[2]), string.Format("{0}{1}/{2}", wsInegiEP, prms[2], prms[3])};
        }

        /// <summary>
        /// Returns every record under one cve_agee. For example, all("01") sends GET "Bm/01" when
        /// the setting is "B,e,m,f".
        /// </summary>
        public IEnumerable<Dato> all(string cve_agee)
        {
            List<Dato> list = null;

            try
            {
                RestClient client = new RestClient(string.Format("{0}/{1}", wsInegiM[0], cve_agee));
                RestRequest request = new RestRequest(Method.GET);
                request.AddHeader("Cache-Control", "no-cache");
                request.AddHeader("Accept", "application/json");
                // SecurityProtocol is static on ServicePointManager, so this forces TLS 1.2 for
                // this request and for every later connection in the process, not only for this
                // client.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                // Execute<T> does not throw on network or parsing failures. It reports them
                // through ErrorException, StatusCode and a null Data, which the checks below turn
                // into exceptions.
                IRestResponse<Rootobject> response = client.Execute<Rootobject>(request);

                if (response.ErrorException != null)
                {
                    // Transport and deserialisation failures surface here as the original
                    // exception type.
                    throw response.ErrorException;
                }
                else
                {
                    // Any status other than 200 is an error, including other 2xx codes, and the
                    // exception carries only the status description.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        throw new Exception(response.StatusDescription);
                    }
                    else
                    {
                        // Data is null when the body could not be mapped onto Rootobject, for
                        // example an empty or non-JSON reply.
                        if (response.Data == null)
                        {
                            throw new Exception("Servicio de consulta INEGI no responde");
                        }
                        else
                        {
                            // ToList copies the deserialised list. If the reply has no datos
                            // member, ToList throws ArgumentNullException, which reaches the
                            // caller.
                            list = response.Data.datos.ToList();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return list;
        }

        /// <summary>
        /// Fetches records addressed by both codes, e.g. cve("01","001") sends GET "Bm/01/001".
        /// </summary>
        public IEnumerable<Dato> cve(string cve_agee, string cve_agem)
        {
            List<Dato> list = null;

            try
            {
                RestClient client = new RestClient(string.Format("{0}/{1}/{2}", wsInegiM[0], cve_agee, cve_agem));
                RestRequest request = new RestRequest(Method.GET);
                request.AddHeader("Cache-Control", "no-cache");
                request.AddHeader("Accept", "application/json");
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                IRestResponse<Rootobject> response = client.Execute<Rootobject>(request);

                if (response.ErrorException != null)
                {
                    throw response.ErrorException;
                }
                else
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        throw new Exception(response.StatusDescription);
                    }
                    else
                    {
                        if (response.Data == null)
                        {
                            throw new Exception("Servicio de consulta INEGI no responde");
                        }
                        else
                        {
                            // The deserialised list is returned as is, with no copy. A reply
                            // without datos therefore yields null here rather than an exception.
                            list = response.Data.datos;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return list;
        }

        /// <summary>
        /// Searches by text and then narrows to one cve_agee. The code is not sent to the service.
        /// For example, nombre("01","x") sends GET "Bm/f/x" and then drops every record whose
        /// cve_agee is not exactly "01".
        /// </summary>
        public IEnumerable<Dato> nombre(string cve_agee, string nombre)
        {
            List<Dato> list = null;

            try
            {
                RestClient client = new RestClient(string.Format("{0}/{1}", wsInegiM[1], nombre));
                RestRequest request = new RestRequest(Method.GET);
                request.AddHeader("Cache-Control", "no-cache");
                request.AddHeader("Accept", "application/json");
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                IRestResponse<Rootobject> response = client.Execute<Rootobject>(request);

                if (response.ErrorException != null)
                {
                    throw response.ErrorException;
                }
                else
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        throw new Exception(response.StatusDescription);
                    }
                    else
                    {
                        if (response.Data == null)
                        {
                            throw new Exception("Servicio de consulta INEGI no responde");
                        }
                        else
                        {
                            // Equals is an ordinal, case-sensitive comparison, so "1" does not
                            // match "01". The filter runs client-side on the full result.
                            list = response.Data.datos.Where(qry => qry.cve_agee.Equals(cve_agee)).ToList();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return list;
        }
    }

    public class Estados
    {
        private string wsInegiEP;
        private string[] wsInegiE;
        private string[] wsInegiM;

        public Estados()
        {
            // Same setting layout as Municipios. With "B,e,m,f", wsInegiE = ["Be","Be/f"].
            string[] prms = Properties.Settings.Default.wsInegi.Split(new char[] { ',' });
            wsInegiEP = prms[0];
            wsInegiE = new string[]{string.Format("{0}{1}", wsInegiEP, prms[1]), string.Format("{0}{1}/{2}", wsInegiEP, prms[1], prms[3])};
            wsInegiM = new string[]{string.Format("{0}{1}", wsInegiEP, prms[2]), string.Format("{0}{1}/{2}", wsInegiEP, prms[2], prms[3])};
        }

        /// <summary>
        /// Fetches the whole collection at wsInegiE[0], with no path arguments.
        /// </summary>
        public IEnumerable<Dato> all()
        {
            List<Dato> list = null;

            try
            {
                RestClient client = new RestClient(wsInegiE[0]);
                RestRequest request = new RestRequest(Method.GET);
                request.AddHeader("Cache-Control", "no-cache");
                request.AddHeader("Accept", "application/json");
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                IRestResponse<Rootobject> response = client.Execute<Rootobject>(request);

                if (response.ErrorException != null)
                {
                    throw response.ErrorException;
                }
                else
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        throw new Exception(response.StatusDescription);
                    }
                    else
                    {
                        if (response.Data == null)
                        {
                            throw new Exception("Servicio de consulta INEGI no responde");
                        }
                        else
                        {
                            list = response.Data.datos.ToList();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return list;
        }

        /// <summary>
        /// Returns one record, not a list, because the reply for a single code is read into
        /// RootobjectSingle.
        /// </summary>
        public Dato cve(string cve_agee)
        {
            Dato dto = null;

            try
            {
                RestClient client = new RestClient(string.Format("{0}/{1}", wsInegiE[0], cve_agee));
                RestRequest request = new RestRequest(Method.GET);
                request.AddHeader("Cache-Control", "no-cache");
                request.AddHeader("Accept", "application/json");
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                // RootobjectSingle expects datos to be a JSON object. If the reply held an array,
                // Data or its datos would not be filled as a Dato.
                IRestResponse<RootobjectSingle> response = client.Execute<RootobjectSingle>(request);

                if (response.ErrorException != null)
                {
                    throw response.ErrorException;
                }
                else
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        throw new Exception(response.StatusDescription);
                    }
                    else
                    {
                        if (response.Data == null)
                        {
                            throw new Exception("Servicio de consulta INEGI no responde");
                        }
                        else
                        {
                            // A reply without datos returns null rather than throwing.
                            dto = response.Data.datos;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return dto;
        }

        /// <summary>
        /// Text search over the wsInegiE collection. Unlike Municipios.nombre, it applies no
        /// client-side filter, so every returned record is kept.
        /// </summary>
        public IEnumerable<Dato> nombre(string nombre)
        {
            List<Dato> list = null;

            try
            {
                RestClient client = new RestClient(string.Format("{0}/{1}", wsInegiE[1], nombre));
                RestRequest request = new RestRequest(Method.GET);
                request.AddHeader("Cache-Control", "no-cache");
                request.AddHeader("Accept", "application/json");
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                IRestResponse<Rootobject> response = client.Execute<Rootobject>(request);

                if (response.ErrorException != null)
                {
                    throw response.ErrorException;
                }
                else
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        throw new Exception(response.StatusDescription);
                    }
                    else
                    {
                        if (response.Data == null)
                        {
                            throw new Exception("Servicio de consulta INEGI no responde");
                        }
                        else
                        {
                            list = response.Data.datos.ToList();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return list;
        }
    }
}
