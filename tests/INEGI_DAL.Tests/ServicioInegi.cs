/*
 * Finds a free loopback port by binding port 0 and releasing it, then launches the stub there. It
 * waits until the port accepts connections before writing the setting, and Dispose kills the
 * process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace INEGI_DAL.Tests
{
    // Starts stubs/wscatgeo.py on a free loopback port, points the library's setting wsInegi at it, and stops it at the end.
    public class ServicioInegi : IDisposable
    {
        private readonly Process proceso;

        public ServicioInegi()
        {
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            // The listener is stopped so the stub can bind the same port.
            libre.Stop();
            string stub = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "wscatgeo.py");
            proceso = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" {1}", stub, puerto)) { UseShellExecute = false });
            // About 100 tries 100 ms apart; after that the filter fails and the SocketException
            // aborts the fixture.
            for (int intento = 0; ; intento++)
            {
                try
                {
                    new TcpClient("127.0.0.1", puerto).Close();
                    break;
                }
                catch (SocketException) when (intento < 100)
                {
                    Thread.Sleep(100);
                }
            }
            Properties.Settings.Default["wsInegi"] = string.Format("http://127.0.0.1:{0}/wscatgeo/,mgee,mgem,buscar", puerto);
        }

        public void Dispose()
        {
            proceso.Kill();
            // Waiting for exit ensures the stub is gone before the run ends.
            proceso.WaitForExit();
        }
    }
}
