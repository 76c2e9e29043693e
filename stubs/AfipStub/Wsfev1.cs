// Small working replacement of the tax authority's WSFEv1 invoicing service, with the operations
// that FacturaElectronicaV1 calls: every call checks the WSAA ticket (else Errors 600); vouchers
// are numbered and stored per (Cuit, PtoVta, CbteTipo) in memory; the parameter tables hold a few
// rows of the service's real codes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using static AfipStub.Soap;

namespace AfipStub
{
    public class Wsfev1
    {
        private class Registrado
        {
            public XmlElement Detalle;
            public string CbteFch, CAE, CAEFchVto, FchProceso;
        }

        private readonly Dictionary<string, long> _ultimos = new Dictionary<string, long>();
        private readonly Dictionary<string, Registrado> _registrados = new Dictionary<string, Registrado>();
        private readonly Random _azar = new Random();

        /// <summary>
        /// These are fixed rates that ignore the date asked for, unlike the real service, which
        /// answers the rate published for that day.
        /// </summary>
        private static readonly Dictionary<string, double> COTIZACIONES = new Dictionary<string, double> { { "PES", 1 }, { "DOL", 1015.5 }, { "060", 1102.25 } };

        public string Operar(XmlElement op)
        {
            XmlElement auth = Hijo(op, "Auth");
            string resultado;
            if (!Wsaa.TicketValido(Texto(auth, "Token"), Texto(auth, "Sign"), "wsfe"))
            {
                resultado = Errores(600, "ValidacionDeToken: No validaron las firmas digitales");
            }
            else
            {
                string cuit = Texto(auth, "Cuit");
                switch (op.LocalName)
                {
                    case "FECAESolicitar": resultado = Solicitar(cuit, Hijo(op, "FeCAEReq")); break;
                    case "FECompUltimoAutorizado": resultado = Ultimo(cuit, op); break;
                    case "FECompConsultar": resultado = Consultar(cuit, Hijo(op, "FeCompConsReq")); break;
                    case "FEParamGetTiposCbte": resultado = Tabla("CbteTipo", "1|Factura A", "3|Nota de Crédito A", "6|Factura B", "8|Nota de Crédito B", "11|Factura C"); break;
                    case "FEParamGetTiposDoc": resultado = Tabla("DocTipo", "80|CUIT", "86|CUIL", "96|DNI", "99|Doc. (Otro)"); break;
                    case "FEParamGetTiposMonedas": resultado = Tabla("Moneda", "PES|Pesos Argentinos", "DOL|Dólar Estadounidense", "060|Euro"); break;
                    case "FEParamGetTiposIva": resultado = Tabla("IvaTipo", "3|0%", "4|10.5%", "5|21%", "6|27%", "8|5%", "9|2.5%"); break;
                    case "FEParamGetTiposTributos": resultado = Tabla("TributoTipo", "1|Impuestos nacionales", "2|Impuestos provinciales", "3|Impuestos municipales", "4|Impuestos Internos", "99|Otro"); break;
                    case "FEParamGetTiposOpcional": resultado = Tabla("OpcionalTipo", "2101|CBU del Emisor", "2102|Alias del Emisor"); break;
                    case "FEParamGetCotizacion": resultado = Cotizacion(Texto(op, "MonId"), Texto(op, "FchCotiz")); break;
                    case "FEParamGetCondicionIvaReceptor": resultado = CondicionIva(Texto(op, "ClaseCmp")); break;
                    default: throw new SoapFault("Client", "Operacion desconocida: " + op.LocalName);
                }
            }
            return "<" + op.LocalName + "Response xmlns=\"" + op.NamespaceURI + "\">" + X(op.LocalName + "Result", resultado) + "</" + op.LocalName + "Response>";
        }

        private static string Errores(int codigo, string mensaje)
        {
            return X("Errors", X("Err", V("Code", codigo), V("Msg", mensaje)));
        }

        private static double Importe(XmlElement e, string nombre)
        {
            string texto = Texto(e, nombre);
            return texto == "" ? 0 : XmlConvert.ToDouble(texto);
        }

        private long UltimoNumero(string clave)
        {
            long ultimo;
            return _ultimos.TryGetValue(clave, out ultimo) ? ultimo : 0;
        }

        /// <summary>
        /// FECAESolicitar: each detail must carry the next number and a total equal to the sum of
        /// its parts to the cent; else it is rejected with observation 10016 or 10048.
        /// </summary>
        private string Solicitar(string cuit, XmlElement req)
        {
            XmlElement cab = Hijo(req, "FeCabReq");
            string clave = cuit + "|" + Texto(cab, "PtoVta") + "|" + Texto(cab, "CbteTipo");
            string fchProceso = DateTime.Now.ToString("yyyyMMddHHmmss");
            string detalles = "";
            int cantidad = 0, aprobados = 0;
            foreach (XmlElement det in Hijos(Hijo(req, "FeDetReq")))
            {
                cantidad++;
                long numero = long.Parse(Texto(det, "CbteDesde"));
                string fch = Texto(det, "CbteFch");
                DateTime fecha = fch == "" ? DateTime.Today : DateTime.ParseExact(fch, "yyyyMMdd", null);
                double suma = Importe(det, "ImpTotConc") + Importe(det, "ImpNeto") + Importe(det, "ImpOpEx") + Importe(det, "ImpTrib") + Importe(det, "ImpIVA");
                string obs = "";
                // Only the number and the total are checked here; the real service also validates
                // the other fields, such as document, concept, dates and the VAT breakdown, and
                // rejects requests this stub accepts.
                if (numero != UltimoNumero(clave) + 1)
                {
                    obs = X("Obs", V("Code", 10016), V("Msg", "El numero o fecha del comprobante no se corresponde con el proximo a autorizar. Consultar metodo FECompUltimoAutorizado."));
                }
                else if (Math.Round(Importe(det, "ImpTotal") * 100) != Math.Round(suma * 100))
                {
                    obs = X("Obs", V("Code", 10048), V("Msg", "El campo 'Importe Total' ImpTotal, debe ser igual a la suma de ImpTotConc + ImpNeto + ImpOpEx + ImpTrib + ImpIVA."));
                }
                Registrado r = new Registrado { Detalle = det, CbteFch = fecha.ToString("yyyyMMdd"), CAE = "", CAEFchVto = "", FchProceso = fchProceso };
                if (obs == "")
                {
                    aprobados++;
                    // The CAE here is random digits, whereas the real service issues its own
                    // authorisation code.
                    r.CAE = _azar.Next(10000000, 100000000).ToString() + _azar.Next(100000, 1000000).ToString();
                    r.CAEFchVto = fecha.AddDays(10).ToString("yyyyMMdd");
                    _ultimos[clave] = numero;
                    _registrados[clave + "|" + numero] = r;
                }
                detalles += X("FECAEDetResponse", V("Concepto", Texto(det, "Concepto")), V("DocTipo", Texto(det, "DocTipo")), V("DocNro", Texto(det, "DocNro")),
                              V("CbteDesde", numero), V("CbteHasta", Texto(det, "CbteHasta")), V("CbteFch", r.CbteFch), V("Resultado", obs == "" ? "A" : "R"),
                              obs == "" ? "" : X("Observaciones", obs), V("CAE", r.CAE), V("CAEFchVto", r.CAEFchVto));
            }
            string resultado = aprobados == cantidad ? "A" : aprobados == 0 ? "R" : "P";
            return X("FeCabResp", V("Cuit", cuit), V("PtoVta", Texto(cab, "PtoVta")), V("CbteTipo", Texto(cab, "CbteTipo")), V("FchProceso", fchProceso),
                     V("Resultado", resultado), V("Reproceso", "N"), V("CantReg", cantidad)) + X("FeDetResp", detalles);
        }

        private string Ultimo(string cuit, XmlElement op)
        {
            string ptoVta = Texto(op, "PtoVta"), tipo = Texto(op, "CbteTipo");
            return V("PtoVta", ptoVta) + V("CbteTipo", tipo) + V("CbteNro", UltimoNumero(cuit + "|" + ptoVta + "|" + tipo));
        }

        /// <summary>
        /// FECompConsultar: the stored voucher as it was sent, with its authorisation; else 602.
        /// </summary>
        private string Consultar(string cuit, XmlElement req)
        {
            string clave = cuit + "|" + Texto(req, "PtoVta") + "|" + Texto(req, "CbteTipo");
            Registrado r;
            if (!_registrados.TryGetValue(clave + "|" + long.Parse(Texto(req, "CbteNro")), out r))
            {
                return Errores(602, "Sin Resultados: - en FECompConsultar");
            }
            string enviado = string.Concat(Hijos(r.Detalle).Where(c => c.LocalName != "CbteFch").Select(c => c.OuterXml));
            return X("ResultGet", enviado, V("CbteFch", r.CbteFch), V("Resultado", "A"), V("CodAutorizacion", r.CAE), V("EmisionTipo", "CAE"),
                     V("FchVto", r.CAEFchVto), V("FchProceso", r.FchProceso), V("PtoVta", Texto(req, "PtoVta")), V("CbteTipo", Texto(req, "CbteTipo")));
        }

        /// <summary>
        /// A parameter table from rows "Id|Desc", each in force since the service started.
        /// </summary>
        private static string Tabla(string tipo, params string[] filas)
        {
            return X("ResultGet", filas.Select(f => f.Split('|')).Select(f => X(tipo, V("Id", f[0]), V("Desc", f[1]), V("FchDesde", "20100917"), V("FchHasta", "NULL"))).ToArray());
        }

        private static string Cotizacion(string monId, string fchCotiz)
        {
            if (!COTIZACIONES.ContainsKey(monId))
            {
                return Errores(602, "Sin Resultados: - en FEParamGetCotizacion");
            }
            return X("ResultGet", V("MonId", monId), V("MonCotiz", COTIZACIONES[monId]), V("FchCotiz", fchCotiz == "" ? DateTime.Today.ToString("yyyyMMdd") : fchCotiz));
        }

        /// <summary>
        /// The receiver VAT conditions for a voucher class (A, B, C or M); all of them when empty.
        /// </summary>
        private static string CondicionIva(string claseCmp)
        {
            string[] filas = { "1|IVA Responsable Inscripto|A/M/C", "4|IVA Sujeto Exento|B/C", "5|Consumidor Final|B/C", "6|Responsable Monotributo|A/M/C", "7|Sujeto No Categorizado|B/C" };
            return X("ResultGet", filas.Select(f => f.Split('|')).Where(f => claseCmp == "" || f[2].Split('/').Contains(claseCmp))
                                       .Select(f => X("CondicionIvaReceptor", V("Id", f[0]), V("Desc", f[1]), V("Cmp_Clase", f[2]))).ToArray());
        }
    }
}
