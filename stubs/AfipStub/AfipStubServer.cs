// Stand-in server for the tax authority's WSAA login and WSFEv1 invoicing services: an
// HttpListener on 127.0.0.1 that reads SOAP 1.1 requests and answers them, one at a time.
// /ws/services/LoginCms goes to Wsaa, /wsfev1/service.asmx to Wsfev1. State is kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace AfipStub
{
    public class AfipStubServer
    {
        private const string SOAP_NS = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly Wsaa _wsaa = new Wsaa();
        private readonly Wsfev1 _wsfev1 = new Wsfev1();
        private Thread _hilo;

        public AfipStubServer(int port)
        {
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            _listener.Start();
            _hilo = new Thread(Escuchar);
            _hilo.IsBackground = true;
            _hilo.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Escuchar()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Atender(ctx);
            }
        }

        private void Atender(HttpListenerContext ctx)
        {
            string cuerpo;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(ctx.Request.InputStream);
                XmlElement op = Soap.Hijos((XmlElement)doc.GetElementsByTagName("Body", SOAP_NS)[0]).First();
                switch (ctx.Request.Url.AbsolutePath)
                {
                    case "/ws/services/LoginCms":
                        cuerpo = _wsaa.LoginCms(op);
                        break;
                    case "/wsfev1/service.asmx":
                        cuerpo = _wsfev1.Operar(op);
                        break;
                    default:
                        ctx.Response.StatusCode = 404;
                        ctx.Response.Close();
                        return;
                }
            }
            catch (SoapFault f)
            {
                ctx.Response.StatusCode = 500;
                cuerpo = "<soapenv:Fault><faultcode xmlns:ns1=\"http://xml.apache.org/axis/\">ns1:" + f.Codigo + "</faultcode><faultstring>" +
                         SecurityElement.Escape(f.Message) + "</faultstring></soapenv:Fault>";
            }
            catch (Exception ex)
            {
                ctx.Response.StatusCode = 500;
                cuerpo = "<soapenv:Fault><faultcode>soapenv:Server</faultcode><faultstring>" + SecurityElement.Escape(ex.Message) + "</faultstring></soapenv:Fault>";
            }
            byte[] datos = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soapenv:Envelope xmlns:soapenv=\"" + SOAP_NS + "\"><soapenv:Body>" +
                                                  cuerpo + "</soapenv:Body></soapenv:Envelope>");
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = datos.Length;
            ctx.Response.OutputStream.Write(datos, 0, datos.Length);
            ctx.Response.Close();
        }
    }

    /// <summary>
    /// A SOAP fault with its code, such as cms.bad.
    /// </summary>
    public class SoapFault : Exception
    {
        public string Codigo;

        public SoapFault(string codigo, string mensaje) : base(mensaje)
        {
            Codigo = codigo;
        }
    }

    /// <summary>
    /// Reading requests by namespace-qualified names, in any element order, and writing answers.
    /// </summary>
    public static class Soap
    {
        public static IEnumerable<XmlElement> Hijos(XmlElement e)
        {
            return e == null ? Enumerable.Empty<XmlElement>() : e.ChildNodes.OfType<XmlElement>();
        }

        public static XmlElement Hijo(XmlElement e, string nombre)
        {
            return Hijos(e).FirstOrDefault(c => c.LocalName == nombre && c.NamespaceURI == e.NamespaceURI);
        }

        /// <summary>
        /// The text of a child element, or "" when it is missing.
        /// </summary>
        public static string Texto(XmlElement e, string nombre)
        {
            XmlElement hijo = Hijo(e, nombre);
            return hijo == null ? "" : hijo.InnerText;
        }

        /// <summary>
        /// An element with a value, escaped, numbers in the invariant culture.
        /// </summary>
        public static string V(string nombre, object valor)
        {
            string texto = valor is double ? XmlConvert.ToString((double)valor) : Convert.ToString(valor);
            return "<" + nombre + ">" + SecurityElement.Escape(texto) + "</" + nombre + ">";
        }

        /// <summary>
        /// An element holding XML that is already written.
        /// </summary>
        public static string X(string nombre, params string[] hijos)
        {
            return "<" + nombre + ">" + string.Concat(hijos) + "</" + nombre + ">";
        }
    }
}
