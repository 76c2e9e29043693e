// Replacement of the outside library Alpha.WSAAfip: a WSAA client with only the members that
// FacturaElectronicaV1 calls. It signs a ticket request (TRA) as CMS with the PKCS#12
// certificate, sends it to loginCms and keeps the access ticket (TA) in memory and in TA.xml.
using System;
using System.IO;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace Alpha.WSAAfip
{
    public class Login
    {
        private string _pathTaXml;
        private string _urlWsaa;
        private string _servicio;
        private X509Certificate2 _certificado;
        private DateTime _expiracion = DateTime.MinValue;

        private string _Token;
        public string Token
        {
            get { return _Token; }
        }

        private string _Sign;
        public string Sign
        {
            get { return _Sign; }
        }

        /// <summary>
        /// Loads the certificate (empty password) and throws when it can't.
        /// </summary>
        public Login(string pathTaXml, string certificadoPath, string urlWsaa, string servicio)
        {
            _pathTaXml = pathTaXml;
            _urlWsaa = urlWsaa;
            _servicio = servicio;
            _certificado = new X509Certificate2(File.ReadAllBytes(certificadoPath), "", X509KeyStorageFlags.Exportable);
        }

        /// <summary>
        /// Keeps the ticket while it has more than a few minutes left; else takes the one in TA.xml
        /// if it is still valid; else asks WSAA for a new one and writes it to TA.xml.
        /// </summary>
        public void ObtenerTicketAcceso()
        {
            if (ticketVigente())
            {
                return;
            }
            string archivoTA = Path.Combine(_pathTaXml, "TA.xml");
            if (File.Exists(archivoTA))
            {
                leerTA(File.ReadAllText(archivoTA));
                if (ticketVigente())
                {
                    return;
                }
            }

            DateTime ahora = DateTime.Now;
            string tra = "<loginTicketRequest version=\"1.0\"><header><uniqueId>" + (uint)(ahora.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds +
                         "</uniqueId><generationTime>" + XmlConvert.ToString(ahora.AddMinutes(-10), XmlDateTimeSerializationMode.Local) +
                         "</generationTime><expirationTime>" + XmlConvert.ToString(ahora.AddMinutes(10), XmlDateTimeSerializationMode.Local) +
                         "</expirationTime></header><service>" + _servicio + "</service></loginTicketRequest>";
            SignedCms cms = new SignedCms(new ContentInfo(Encoding.UTF8.GetBytes(tra)));
            cms.ComputeSignature(new CmsSigner(_certificado));

            LoginCms wsaa = new LoginCms();
            wsaa.Url = _urlWsaa;
            string ta = wsaa.loginCms(Convert.ToBase64String(cms.Encode()));
            leerTA(ta);
            Directory.CreateDirectory(_pathTaXml);
            File.WriteAllText(archivoTA, ta);
        }

        private bool ticketVigente()
        {
            return _Token != null && _expiracion > DateTime.Now.AddMinutes(5);
        }

        private void leerTA(string ta)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ta);
            _Token = doc.SelectSingleNode("//credentials/token").InnerText;
            _Sign = doc.SelectSingleNode("//credentials/sign").InnerText;
            _expiracion = XmlConvert.ToDateTime(doc.SelectSingleNode("//header/expirationTime").InnerText, XmlDateTimeSerializationMode.Local);
        }
    }

    /// <summary>
    /// The loginCms operation of WSAA. A SOAP fault reaches the caller as a SoapException.
    /// </summary>
    [WebServiceBinding(Name = "LoginCmsSoapBinding", Namespace = LoginCms.NS)]
    internal class LoginCms : SoapHttpClientProtocol
    {
        public const string NS = "http://wsaa.view.sua.dvadac.desein.afip.gov";

        [SoapDocumentMethod("", RequestNamespace = NS, ResponseNamespace = NS)]
        [return: XmlElement("loginCmsReturn")]
        public string loginCms(string in0)
        {
            return (string)Invoke("loginCms", new object[] { in0 })[0];
        }
    }
}
