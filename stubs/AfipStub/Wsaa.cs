// Stand-in for the tax authority's WSAA login (a sign-in service): checks the CMS signature of the
// ticket request and hands out a 12-hour access ticket (TA) whose token carries the certificate
// subject, the service and the expiry, and whose sign is an HMAC of the token with the stand-in's
// key, so that Wsfev1 checks a pair without state.
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Text;
using System.Xml;

namespace AfipStub
{
    public class Wsaa
    {
        private static readonly byte[] CLAVE = Encoding.UTF8.GetBytes("AfipStub, clave de la firma de los tickets");

        // Expiry of the ticket given to each certificate and service.
        private readonly Dictionary<string, DateTime> _emitidos = new Dictionary<string, DateTime>();

        public string LoginCms(XmlElement op)
        {
            SignedCms cms = new SignedCms();
            try
            {
                cms.Decode(Convert.FromBase64String(Soap.Texto(op, "in0")));
                cms.CheckSignature(true);
            }
            catch (Exception ex)
            {
                throw new SoapFault("cms.bad", "CMS no es valido: " + ex.Message);
            }
            XmlDocument tra = new XmlDocument();
            tra.LoadXml(Encoding.UTF8.GetString(cms.ContentInfo.Content));
            string servicio = tra.SelectSingleNode("/loginTicketRequest/service").InnerText;
            string sujeto = cms.SignerInfos[0].Certificate.Subject;
            string clave = cms.SignerInfos[0].Certificate.Thumbprint + "|" + servicio;

            DateTime vence;
            if (_emitidos.TryGetValue(clave, out vence) && vence > DateTime.Now)
            {
                throw new SoapFault("coe.alreadyAuthenticated", "El CEE ya posee un TA valido para el acceso al WSN solicitado");
            }
            DateTime ahora = DateTime.Now;
            vence = ahora.AddHours(12);
            _emitidos[clave] = vence;

            string expira = XmlConvert.ToString(vence, XmlDateTimeSerializationMode.Local);
            string token = Convert.ToBase64String(Encoding.UTF8.GetBytes(sujeto + "|" + servicio + "|" + expira));
            string ta = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><loginTicketResponse version=\"1.0\">" +
                        Soap.X("header", Soap.V("source", "CN=wsaahomo, O=AfipStub"), Soap.V("destination", sujeto),
                               Soap.V("uniqueId", (uint)ahora.Ticks), Soap.V("generationTime", XmlConvert.ToString(ahora, XmlDateTimeSerializationMode.Local)),
                               Soap.V("expirationTime", expira)) +
                        Soap.X("credentials", Soap.V("token", token), Soap.V("sign", Firmar(token))) + "</loginTicketResponse>";
            return "<loginCmsResponse xmlns=\"" + op.NamespaceURI + "\"><loginCmsReturn>" + SecurityElement.Escape(ta) + "</loginCmsReturn></loginCmsResponse>";
        }

        /// <summary>
        /// True when sign is this stand-in's HMAC of token and the ticket, for service, has not
        /// expired.
        /// </summary>
        public static bool TicketValido(string token, string sign, string servicio)
        {
            try
            {
                string[] partes = Encoding.UTF8.GetString(Convert.FromBase64String(token)).Split('|');
                return sign == Firmar(token) && partes[1] == servicio &&
                       XmlConvert.ToDateTime(partes[2], XmlDateTimeSerializationMode.Local) > DateTime.Now;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string Firmar(string token)
        {
            using (HMACSHA256 hmac = new HMACSHA256(CLAVE))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(token)));
            }
        }
    }
}
