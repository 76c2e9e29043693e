/*
 * Starts an AfipStubServer on a free loopback port and writes a MiviDex.ini into a fresh temporary
 * folder: a working section, a section for CUIT, and sections that each break one value on
 * purpose. It then makes that folder the process's working directory so configuration reads find
 * the file. xUnit builds one instance for the whole "Afip" collection. The assembly attribute
 * turns off parallel test runs because the working directory belongs to the whole process. Dispose
 * stops the server, restores the directory and deletes the folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using AfipStub;
using WSFEV1;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiviDex.Tests
{
    /// <summary>
    /// Hosts the stand-in server on a free loopback port and prepares, in a temporary working
    /// directory, the one MiviDex.ini that Configuracion reads for the whole process.
    /// </summary>
    public class Entorno : IDisposable
    {
        public const string CUIT = "20111111112";
        /// <summary>
        /// A section whose WSFEv1 address the stand-in doesn't serve.
        /// </summary>
        public const string CUIT_SIN_SERVICIO = "20222222223";
        /// <summary>
        /// CLAVES and Valores line up by index: Valores[i] is written under key CLAVES[i]. Fe and
        /// Log read Valores by these positions, 0 through 4.
        /// </summary>
        public static readonly string[] CLAVES = { "PathTAXML", "PathLogServer", "CertificadoPath", "UrlWSAA", "UrlWSFEV1" };
        /// <summary>
        /// Computed once, when the type is first used, so every voucher in a run carries the same
        /// date.
        /// </summary>
        public static readonly string HOY = DateTime.Today.ToString("yyyy-MM-dd");

        public readonly string Dir;
        public readonly string[] Valores;
        private readonly string _dirOriginal = Environment.CurrentDirectory;
        private readonly AfipStubServer _server;

        public Entorno()
        {
            Dir = Path.Combine(Path.GetTempPath(), "mividex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            // Binding to port 0 lets the OS choose a free port. The listener is stopped right away
            // so the port is released before AfipStubServer binds to it.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            _server = new AfipStubServer(puerto);
            _server.Start();

            string url = "http://127.0.0.1:" + puerto;
            Valores = new[] { Path.Combine(Dir, "ta"), Path.Combine(Dir, "logs"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testing.pfx"),
                              url + "/ws/services/LoginCms", url + "/wsfev1/service.asmx" };
            string ini = Seccion("MiviDex", Valores) + Seccion(CUIT, Valores);
            // Cloning lets each variant change a single value while Valores and the valid sections
            // stay intact.
            string[] certMalo = (string[])Valores.Clone();
            certMalo[2] = Path.Combine(Dir, "no-existe.pfx");
            ini += Seccion("certMalo", certMalo);
            string[] sinServicio = (string[])Valores.Clone();
            sinServicio[4] = url + "/wsfev1/no-disponible.asmx";
            ini += Seccion(CUIT_SIN_SERVICIO, sinServicio);
            // Adds one section per key, named "falta" plus the key, with only that key empty; for
            // example, section "faltaUrlWSAA" contains the line "UrlWSAA=".
            for (int i = 0; i < CLAVES.Length; i++)
            {
                string[] falta = (string[])Valores.Clone();
                falta[i] = "";
                ini += Seccion("falta" + CLAVES[i], falta);
            }
            File.WriteAllText(Path.Combine(Dir, "MiviDex.ini"), ini);
            // Switched only after the ini file exists, so anything reading it from the current
            // directory finds it complete.
            Environment.CurrentDirectory = Dir;
        }

        /// <summary>
        /// Returns "[nombre]" followed by one key=value line per CLAVES entry, each ending in "\n".
        /// valores needs at least CLAVES.Length entries.
        /// </summary>
        private static string Seccion(string nombre, string[] valores)
        {
            string texto = "[" + nombre + "]\n";
            for (int i = 0; i < CLAVES.Length; i++)
            {
                texto += CLAVES[i] + "=" + valores[i] + "\n";
            }
            return texto;
        }

        /// <summary>
        /// The client made with its explicit constructor, with the shared ticket and log folders
        /// unless others are given.
        /// </summary>
        public FacturaElectronicaV1 Fe(string pathTaXml = null, string pathLog = null)
        {
            return new FacturaElectronicaV1(CUIT, 1, Valores[2], Valores[3], Valores[4], pathTaXml ?? Valores[0], pathLog ?? Valores[1]);
        }

        /// <summary>
        /// Builds the log path from the time of the call. Month and year are not zero-padded, so
        /// March gives ".../wsfev1/&lt;year&gt;/3/&lt;idProceso&gt;&lt;sufijo&gt;.xml".
        /// </summary>
        public string Log(string idProceso, string sufijo)
        {
            return Path.Combine(Valores[1], "wsfev1", DateTime.Now.Year.ToString(), DateTime.Now.Month.ToString(), idProceso + sufijo + ".xml");
        }

        public void Dispose()
        {
            _server.Stop();
            Environment.CurrentDirectory = _dirOriginal;
            // The recursive delete also removes the tickets and logs the tests wrote under Dir.
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// Ties the name "Afip" to the shared Entorno fixture, so every class marked
    /// [Collection("Afip")] receives the same instance.
    /// </summary>
    [CollectionDefinition("Afip")]
    public class AfipCollection : ICollectionFixture<Entorno>
    {
    }
}
