/*
 * Wraps the electronic invoicing web service and its authentication service for one taxpayer. Both
 * constructors take the same settings, either from Configuracion or from their arguments, reject
 * empty values, point the service proxy at its URL and then build the Login object. Every public
 * call first asks that Login for an access ticket and copies CUIT, Sign and Token into one shared
 * auth request before calling the service. The lookup methods turn service arrays into local
 * lists. ResgistrarComprobante takes a process id, then the next free number, then calls
 * registrarComprobanteV1, which sends one record, maps the reply into a Respuesta and saves
 * request and reply as XML under the log folder. consultarComprobanteV1 does the same for a query
 * of one voucher.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

using WSFEV1.ar.gov.afip.wswhomo;
using Alpha.WSAAfip;
using MiviDex;

namespace WSFEV1
{
    /// <summary>
    /// Each instance is bound to one CUIT and one set of paths and URLs. An instance keeps state
    /// between calls: the auth request is rewritten on every call, and the log path can gain a
    /// trailing backslash.
    /// </summary>
    public class FacturaElectronicaV1
    {
        //identificacion del webservice en WSAA
        private const string ID_SERVICIO_NEGOCIO = "wsfe";
        /// <summary>
        /// Used only as the name of the first folder under the log root. The id passed to Login is
        /// the other constant.
        /// </summary>
        private const string DIR_ID_SERVICIO_NEGOCIO = "wsfev1";

        /// <summary>
        /// Kept as text and turned into a long on each call with Convert.ToInt64. A non-numeric
        /// value therefore fails at the first service call, not in the constructor.
        /// </summary>
        private string _Cuit;
        private long _PuntoVenta;
        private string _CertificadoFullPath;
        private string _UrlWsAA;
        private string _UrlWsFEV1;
        /// <summary>
        /// Folder handed to Login for its ticket file; an empty value is rejected by both
        /// constructors.
        /// </summary>
        private string _PathTaXml;
        /// <summary>
        /// Log root. The log methods append a backslash to this field when it lacks one, so after
        /// the first log it always ends in one.
        /// </summary>
        private string _PathLog;

        /// <summary>
        /// Set by CargarPedirAutentificacion in both constructors. Every call reads Sign and Token
        /// from it after ObtenerTicketAcceso.
        /// </summary>
        private Login _wsaa = null;
        /// <summary>
        /// One request object shared by all calls. Each method overwrites Cuit, Sign and Token
        /// before use, so it holds the values of the latest call.
        /// </summary>
        private FEAuthRequest _fev1AutRequest = new ar.gov.afip.wswhomo.FEAuthRequest();
        /// <summary>
        /// The proxy is created with the field. Its Url is replaced in the constructor before any
        /// call is made.
        /// </summary>
        private Service _WSFEV1 = new ar.gov.afip.wswhomo.Service();

        /// <summary>
        /// Reads every path and URL from Configuracion and validates them. The checks compare
        /// against the empty string only, so a null setting passes here and fails later where it is
        /// used.
        /// </summary>
        public FacturaElectronicaV1(string cuit, long puntoVenta)
        {
            _Cuit = cuit;
            _PuntoVenta = puntoVenta;

            _CertificadoFullPath = Configuracion.CertificadoPath;
            _UrlWsAA = Configuracion.UrlWSAA;
            _UrlWsFEV1 = Configuracion.UrlWSFEV1;
            _PathTaXml = Configuracion.PathTAXML;
            _PathLog = Configuracion.PathLogServer;

            // The checks run in this order and the first empty value throws. Later settings are
            // not examined and no Login is built.
            if (_PathTaXml=="")
            {
                throw new Exception("Falta enviar el directorio del TA.XML");
            }

            if (_PathLog == "")
            {
                throw new Exception("Falta enviar el directorio de LOG's");
            }

            if (_CertificadoFullPath == "")
            {
                throw new Exception("Falta Ubicación del Certificado o URL de WebServices CERTIF_PATH");
            }

            if (_UrlWsAA == "")
            {
                throw new Exception("Falta  URL de WebServices de autentificacion");
            }

            if (_UrlWsFEV1 == "")
            {
                throw new Exception("Falta  URL de WebServices Factura electronica de Exportacion");
            }
            //tiene que ir afuera para poder cargar el puntp
            _WSFEV1.Url = _UrlWsFEV1;
            // Runs last so that Login gets settings that have already been checked. The proxy URL
            // is already set by then.
            CargarPedirAutentificacion();
        }


        /// <summary>
        /// Same as the other constructor, except that the caller supplies every setting.
        /// Validation, order and failure behaviour are identical.
        /// </summary>
        public FacturaElectronicaV1(string cuit, long puntoVenta, string certificadoFullPath, string urlWsAA, string urlWsFEV1, string pathTaXml, string pathLog)
        {
            _Cuit = cuit;
            _PuntoVenta = puntoVenta;

            _CertificadoFullPath = certificadoFullPath;
            _UrlWsAA = urlWsAA;
            _UrlWsFEV1 = urlWsFEV1;
            _PathTaXml = pathTaXml;
            _PathLog = pathLog;

            if (_PathTaXml == "")
            {
                throw new Exception("Falta enviar el directorio del TA.XML");
            }

            if (_PathLog == "")
            {
                throw new Exception("Falta enviar el directorio de LOG's");
            }

            if (_CertificadoFullPath == "")
            {
                throw new Exception("Falta Ubicación del Certificado o URL de WebServices CERTIF_PATH");
            }

            if (_UrlWsAA == "")
            {
                throw new Exception("Falta  URL de WebServices de autentificacion");
            }

            if (_UrlWsFEV1 == "")
            {
                throw new Exception("Falta  URL de WebServices Factura electronica de Exportacion");
            }

            //tiene que ir antes del autentificar
            _WSFEV1.Url = _UrlWsFEV1;
            // The auth object is built only after every check has passed and the URL is set. A
            // failure here surfaces as the rewrapped exception from CargarPedirAutentificacion.
            CargarPedirAutentificacion();
        }

        

        /// <summary>
        /// Carga los datos para pedir la autentificacion.
        /// </summary>
        private void CargarPedirAutentificacion()
        {
            try
            {
                // Login receives the ticket folder, the certificate, the authentication URL and
                // the service id "wsfe". No ticket is requested here; each call asks for one
                // through ObtenerTicketAcceso.
                _wsaa = new Login(_PathTaXml, _CertificadoFullPath, _UrlWsAA, ID_SERVICIO_NEGOCIO);
                
            }
            catch (Exception ex)
            {
                // Only the message of the inner failure is kept, with a section tag added so the
                // caller can tell that construction failed while building Login.
                throw new Exception(ex.Message + " \n seccion (Cargar_Pedir_Autenticacion)");
            }

        }

        /// <summary>
        /// Metodo para recuperar los codigos validos de ticket tipo de documentos para la facturacion expo
        /// de WSFEV1.ar.gov.afip.wswhomo
        /// </summary>
        /// <returns></returns>
        public List<TipoDocumento> getTiposDocumentos()
        {
            // The ticket is fetched and the credentials are copied outside the try. A failure in
            // these steps reaches the caller straight from Login or Convert, before the service is
            // called.
            _wsaa.ObtenerTicketAcceso();
            _fev1AutRequest.Cuit = Convert.ToInt64(_Cuit);
            _fev1AutRequest.Sign = _wsaa.Sign;
            _fev1AutRequest.Token = _wsaa.Token;

            try
            {
                //tipos de documentos
                ar.gov.afip.wswhomo.DocTipoResponse fev1TipoDocumentoResul = _WSFEV1.FEParamGetTiposDoc(_fev1AutRequest);
                // Any non-null Errors array aborts the lookup, even if the array is empty. The
                // service's own codes and messages are not copied into the exception.
                if (fev1TipoDocumentoResul.Errors != null)
                {
                    throw new Exception("ERROR: " );
                }
                int i = 0;
                TipoDocumento item = null;
                List<TipoDocumento> lista = new List<TipoDocumento>();
                // Copies each entry one to one, keeping its order. If ResultGet is null, reading
                // Length throws, and the catch passes that exception on.
                for (i = 0; i < fev1TipoDocumentoResul.ResultGet.Length; i++)
                {
                    item = new TipoDocumento();
                    item.Id = fev1TipoDocumentoResul.ResultGet[i].Id;
                    item.Desc = fev1TipoDocumentoResul.ResultGet[i].Desc;
                    item.FchDesde = fev1TipoDocumentoResul.ResultGet[i].FchDesde;
                    item.FchHasta = fev1TipoDocumentoResul.ResultGet[i].FchHasta;
                    lista.Add(item);
                }

                return lista;

            }
            catch (Exception ex)
            {
                // The same exception object is thrown again, so callers see the original exception
                // type.
                throw ex;
            }
        }

        /// <summary>
        /// Metodo para recuperar los codigos validos de ticket tipo de comprobantes para la facturacion expo
        /// de WSFEV1.ar.gov.afip.wswhomo
        /// </summary>
        /// <returns></returns>
        public List<TipoComprobante> getTiposComprobate()
        {
            // Same flow as getTiposDocumentos: ticket, credentials, service call, Errors check,
            // then mapping. Here Desc and the two dates go into Descripcion, FechaDesde and
            // FechaHasta.
            _wsaa.ObtenerTicketAcceso();
            _fev1AutRequest.Cuit = Convert.ToInt64(_Cuit);
            _fev1AutRequest.Sign = _wsaa.Sign;
            _fev1AutRequest.Token = _wsaa.Token;

            try
            {
                //tipos de comprobantes
                ar.gov.afip.wswhomo.CbteTipoResponse fev1CbteTipoResul = _WSFEV1.FEParamGetTiposCbte(_fev1AutRequest);
                if (fev1CbteTipoResul.Errors != null)
                {
                    throw new Exception("ERROR: ");
                }
                int i = 0;
                TipoComprobante item = null;
                List<TipoComprobante> lista = new List<TipoComprobante>();
                // A service reply with an empty ResultGet gives an empty list, not an exception.
                for (i = 0; i < fev1CbteTipoResul.ResultGet.Length; i++)
                {
                    item = new TipoComprobante();
                    item.Id = fev1CbteTipoResul.ResultGet[i].Id;
                    item.Descripcion = fev1CbteTipoResul.ResultGet[i].Desc;
                    item.FechaDesde = fev1CbteTipoResul.ResultGet[i].FchDesde;
                    item.FechaHasta = fev1CbteTipoResul.ResultGet[i].FchHasta;
                    lista.Add(item);
                }

                return lista;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Metodo para recuperar los codigos validos de ticket tipo de monedas para la facturacion expo
        /// de WSFEV1.ar.gov.afip.wswhomo
        /// </summary>
        /// <returns></returns>
        public List<TipoMoneda> getTiposMonedas()
        {
            // Same ticket, credentials and Errors pattern as the other lookups, applied to the
            // currency list.
            _wsaa.ObtenerTicketAcceso();
            _fev1AutRequest.Cuit = Convert.ToInt64(_Cuit);
            _fev1AutRequest.Sign = _wsaa.Sign;
            _fev1AutRequest.Token = _wsaa.Token;

            try
            {
                //tipos de monedas
                ar.gov.afip.wswhomo.MonedaResponse fev1MonedaResul = _WSFEV1.FEParamGetTiposMonedas(_fev1AutRequest);
                if (fev1MonedaResul.Errors != null)
                {
                    throw new Exception("ERROR: ");
                }
                int i = 0;
                TipoMoneda item = null;
                List<TipoMoneda> lista = new List<TipoMoneda>();
                // Each currency entry becomes one TipoMoneda with the same four fields, in service
                // order.
                for (i = 0; i < fev1MonedaResul.ResultGet.Length; i++)
                {
                    item = new TipoMoneda();
                    item.Id = fev1MonedaResul.ResultGet[i].Id;
                    item.Descripcion = fev1MonedaResul.ResultGet[i].Desc;
                    item.FechaDesde = fev1MonedaResul.ResultGet[i].FchDesde;
                    item.FechaHasta = fev1MonedaResul.ResultGet[i].FchHasta;
                    lista.Add(item);
                }

                return lista;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Metodo para recuperar los codigos validos de ticket tipo de iva para la facturacion expo
        /// de WSFEV1.ar.gov.afip.wswhomo
        /// </summary>
        /// <returns></returns>
        public List<TipoIVA> getTiposIva()
        {
            // Same pattern for the VAT rate list. A non-null Errors array throws before any item
            // is built.
            _wsaa.ObtenerTicketAcceso();
            _fev1AutRequest.Cuit = Convert.ToInt64(_Cuit);
            _fev1AutRequest.Sign = _wsaa.Sign;
            _fev1AutRequest.Token = _wsaa.Token;

            try
            {
                //tipos de iva
                ar.gov.afip.wswhomo.IvaTipoResponse fev1IvaResul = _WSFEV1.FEParamGetTiposIva(_fev1AutRequest);
                if (fev1IvaResul.Errors != null)
                {
                    throw new Exception("ERROR: ");
                }
                int i = 0;
                TipoIVA item = null;
                List<TipoIVA> lista = new List<TipoIVA>();
                for (i = 0; i < fev1IvaResul.ResultGet.Length; i++)
                {
                    item = new TipoIVA();
                    item.Id = fev1IvaResul.ResultGet[i].Id;
                    item.Descripcion = fev1IvaResul.ResultGet[i].Desc;
                    item.FechaDesde = fev1IvaResul.ResultGet[i].FchDesde;
                    item.FechaHasta = fev1IvaResul.ResultGet[i].FchHasta;
                    lista.Add(item);
                }

                return lista;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Metodo para recuperar los codigos validos de ticket tipo de tributos para la facturacion expo
        /// de WSFEV1.ar.gov.afip.wswhomo
        /// </summary>
        /// <returns></returns>
        public List<TipoTributo> getTiposTributos()
        {
            // Same pattern for the tax list. Credentials are refreshed first because the shared
            // auth request may hold another call's values.
            _wsaa.ObtenerTicketAcceso();
            _fev1AutRequest.Cuit = Convert.ToInt64(_Cuit);
            _fev1AutRequest.Sign = _wsaa.Sign;
            _fev1AutRequest.Token = _wsaa.Token;

            try
            {
                //tipos de tributos
                ar.gov.afip.wswhomo.FETributoResponse fev1TributoResul = _WSFEV1.FEParamGetTiposTributos(_fev1AutRequest);
                if (fev1TributoResul.Errors != null)
                {
                    throw new Exception("ERROR: ");
                }
                int i = 0;
                TipoTributo item = null;
                List<TipoTributo> lista = new List<TipoTributo>();
                for (i = 0; i < fev1TributoResul.ResultGet.Length; i++)
                {
                    item = new TipoTributo();
                    item.Id = fev1TributoResul.ResultGet[i].Id;
                    item.Descripcion = fev1TributoResul.ResultGet[i].Desc;
                    item.FechaDesde = fev1TributoResul.ResultGet[i].FchDesde;
                    item.FechaHasta = fev1TributoResul.ResultGet[i].FchHasta;
                    lista.Add(item);
                }

                return lista;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Metodo para recuperar los codigos validos de ticket tipo de opcional para la facturacion expo
        /// de WSFEV1.ar.gov.afip.wswhomo
        /// </summary>
        /// <returns></returns>
        public List<TipoOpcional> getTiposOpcional()
        {
            // Same pattern for the optional-data types, mapped into TipoOpcional with the same
            // four fields.
            _wsaa.ObtenerTicketAcceso();
            _fev1AutRequest.Cuit = Convert.ToInt64(_Cuit);
            _fev1AutRequest.Sign = _wsaa.Sign;
            _fev1AutRequest.Token = _wsaa.Token;

            try
            {
                //tipos de opcionales
                ar.gov.afip.wswhomo.OpcionalTipoResponse fev1OpcionalResul = _WSFEV1.FEParamGetTiposOpcional(_fev1AutRequest);
                if (fev1OpcionalResul.Errors != null)
                {
                    throw new Exception("ERROR: ");
                }
                int i = 0;
                TipoOpcional item = null;
                List<TipoOpcional> lista = new List<TipoOpcional>();
                for (i = 0; i < fev1OpcionalResul.ResultGet.Length; i++)
                {
                    item = new TipoOpcional();
                    item.Id = fev1OpcionalResul.ResultGet[i].Id;
                    item.Descripcion = fev1OpcionalResul.ResultGet[i].Desc;
                    item.FechaDesde = fev1OpcionalResul.ResultGet[i].FchDesde;
                    item.FechaHasta = fev1OpcionalResul.ResultGet[i].FchHasta;
                    lista.Add(item);
                }

                return lista;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        ///Metodo para recupear la condicion de IVA del receptor
        /// </summary>
        /// <param name="ClaseCmp"></param>
        /// <returns></returns>
        public ar.gov.afip.wswhomo.CondicionIvaReceptorResponse getCondicionIvaReceptor(string ClaseCmp)
        {
            // Unlike the lookups above, the ticket and credential steps are inside the try here.
            // The raw service reply is returned and is not mapped.
            try
            {
                _wsaa.ObtenerTicketAcceso();
                _fev1AutRequest.Cuit = Convert.ToInt64(_Cuit);
                _fev1AutRequest.Sign = _wsaa.Sign;
                _fev1AutRequest.Token = _wsaa.Token;

                // ClaseCmp is passed through unchanged; this code does not validate it.
                ar.gov.afip.wswhomo.CondicionIvaReceptorResponse result = _WSFEV1.FEParamGetCondicionIvaReceptor(_fev1AutRequest, ClaseCmp);
                if (result.Errors != null)
                {
                    throw new Exception("Error recuperando ResponseCondicionIvaReceptor");
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        ///Metodo que retorna la cotizacion del dia para el moneda
        /// </summary>
        /// <param name="MonId"></param>
        /// <param name="FchCotiz"></param>
        /// <returns></returns>
        public ar.gov.afip.wswhomo.FECotizacionResponse getCotizacion(string MonId, string FchCotiz)
        {
            // Returns the service's quote reply as is. MonId and FchCotiz go out exactly as given,
            // without passing through formatearFecha, so the caller must supply the date in the
            // format the service expects.
            try
            {
                _wsaa.ObtenerTicketAcceso();
                _fev1AutRequest.Cuit = Convert.ToInt64(_Cuit);
                _fev1AutRequest.Sign = _wsaa.Sign;
                _fev1AutRequest.Token = _wsaa.Token;

                ar.gov.afip.wswhomo.FECotizacionResponse result = _WSFEV1.FEParamGetCotizacion(_fev1AutRequest, MonId, FchCotiz);
                if (result.Errors != null)
                {
                    throw new Exception("Error recuperando FEParamGetCotizacion");
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Metodo para verificar si el ultimo numero registrado
        /// en el server de afip, si es correcto nos indica el siguiente comprante
        /// </summary>
        /// <param name="TipoComprobante"></param>
        /// <param name="puntoDeVenta"></param>
        /// <returns></returns>
        public int getUltimoComprobanteRegistrado(TIPOS_COMPROBANTES TipoComprobante, int puntoDeVenta)
        {
            // The point of sale comes from the argument, not from the one stored at construction.
            try
            {
                _wsaa.ObtenerTicketAcceso();
                _fev1AutRequest.Cuit = Convert.ToInt64(_Cuit);
                _fev1AutRequest.Sign = _wsaa.Sign;
                _fev1AutRequest.Token = _wsaa.Token;

                // The voucher type enum is sent as its int value. CbteNro is the last number the
                // service has authorized for that type and point of sale; for example, a reply of
                // 152 makes ResgistrarComprobante use 153.
                ar.gov.afip.wswhomo.FERecuperaLastCbteResponse result = _WSFEV1.FECompUltimoAutorizado(_fev1AutRequest, puntoDeVenta,(int) TipoComprobante);
                if (result.Errors != null)
                {
                    throw new Exception("Error recuperando ultimo comprobante valido");
                }
                return result.CbteNro;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Turns any date text that DateTime.TryParse accepts under the current culture into the
        /// eight-digit yyyyMMdd form. Null, empty or unparseable text gives "", so that field goes
        /// to the service empty.
        /// </summary>
        private string formatearFecha(string value)
        {
            DateTime fecha = new DateTime();

            if (DateTime.TryParse(value, out fecha))
            {
                return fecha.ToString("yyyyMMdd");
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Metodo para crear un nuevo comprobante
        /// </summary>
        /// <param name="comprobante"></param>
        /// <returns></returns>
        public Respuesta ResgistrarComprobante(Comprobante comprobante)
        {
            // Each of the three steps below has its own catch and code: -2 for the process id, -3
            // for the last number, -1 for registration. Each failure returns at once with
            // Resultado and ResultadoDocumento set to "E" and IdProceso set to "-1".
            Respuesta resultado = new Respuesta();
            try
            {
                // The id is a timestamp from getIdProceso. It later names the log files of this
                // registration.
                comprobante.IdProceso = getIdProceso();
            }
            catch (Exception ex)
            {
                resultado.ErrCode = -2;
                resultado.ErrMsg = "Error intentando optener el Id Proceso. ";
                resultado.IdProceso = "-1";
                resultado.Motivos_Obs = ex.Message + " " + ex.Source;
                resultado.Resultado = "E";
                resultado.ResultadoDocumento = "E";
                return resultado;
            }
              

            try
            {
                // The next number is computed locally as last authorized plus one. It is written
                // into comprobante, so the caller's object is changed.
                comprobante.NroComprobante = (getUltimoComprobanteRegistrado(comprobante.CbteTipo, comprobante.PtoVta)+1);
            }
            catch (Exception ex)
            {
                resultado.ErrCode = -3;
                resultado.ErrMsg = "Error Intenteando obtener el ultimo comprobante utilizado.";
                resultado.IdProceso = "-1";
                resultado.Motivos_Obs = ex.Message + " " + ex.Source;
                resultado.Resultado = "E";
                resultado.ResultadoDocumento = "E";
                return resultado;
            }

            try
            {
                // registrarComprobanteV1 turns its own failures into a Respuesta, so this catch
                // only sees exceptions that escape that method.
                resultado = registrarComprobanteV1(comprobante);
               
                return resultado;
            }
            catch(Exception ex)
            {
                resultado.ErrCode = -1;
                resultado.ErrMsg = "Eerror intentando registrar el comprobante para obtener el cae. ";
                resultado.IdProceso = "-1";
                resultado.Motivos_Obs = ex.Message + " " + ex.Source;
                resultado.Resultado = "E";
                resultado.ResultadoDocumento = "E";
                return resultado;
            }          
        }

        /// <summary>
        /// metodo para registrar un comprobante
        /// </summary>
        /// <param name="comprobante"></param>
        /// <returns></returns>
        public Respuesta registrarComprobanteV1(Comprobante comprobante)
        {
         
            // A new request is built for each registration; only the auth request is shared
            // between calls.
            ar.gov.afip.wswhomo.FECAERequest FECAERequest = new ar.gov.afip.wswhomo.FECAERequest();
            ar.gov.afip.wswhomo.FECAEResponse FECAEResponse = null;

            Respuesta sr = new Respuesta();
            try
            {
                _wsaa.ObtenerTicketAcceso();
                _fev1AutRequest.Cuit = Convert.ToInt64(_Cuit);
                _fev1AutRequest.Sign = _wsaa.Sign;
                _fev1AutRequest.Token = _wsaa.Token;
                //**********HEADERS**********
                FECAERequest.FeCabReq = new ar.gov.afip.wswhomo.FECAECabRequest();
                // Exactly one detail record is sent, so CbteDesde and CbteHasta below both carry
                // the same single number.
                FECAERequest.FeCabReq.CantReg = 1;
                FECAERequest.FeCabReq.CbteTipo = (int)comprobante.CbteTipo;
                FECAERequest.FeCabReq.PtoVta = comprobante.PtoVta;

                FECAERequest.FeDetReq = new ar.gov.afip.wswhomo.FECAEDetRequest[1];
                FECAERequest.FeDetReq[0] = new ar.gov.afip.wswhomo.FECAEDetRequest();
                //**********ITEMS**********
                FECAERequest.FeDetReq[0].Concepto = (int)comprobante.Concepto; //Productos y servicios
                FECAERequest.FeDetReq[0].DocTipo = (int)comprobante.DocTipo;
                FECAERequest.FeDetReq[0].DocNro = comprobante.DocNroComprador;
                FECAERequest.FeDetReq[0].CbteDesde = comprobante.NroComprobante;
                FECAERequest.FeDetReq[0].CbteHasta = comprobante.NroComprobante;
                // All four dates go through formatearFecha, so a date that cannot be parsed is
                // sent as "".
                FECAERequest.FeDetReq[0].CbteFch = formatearFecha(comprobante.CbteFch);
                FECAERequest.FeDetReq[0].ImpTotal = comprobante.ImpTotal;
                FECAERequest.FeDetReq[0].ImpTotConc = comprobante.ImpTotConc;
                FECAERequest.FeDetReq[0].ImpNeto = comprobante.ImpNeto;
                FECAERequest.FeDetReq[0].ImpOpEx = comprobante.ImpOpEx;
                FECAERequest.FeDetReq[0].ImpIVA = comprobante.ImpIVA;
                FECAERequest.FeDetReq[0].ImpTrib = comprobante.ImpTrib;
                FECAERequest.FeDetReq[0].FchServDesde = formatearFecha(comprobante.FchServDesde);
                FECAERequest.FeDetReq[0].FchServHasta = formatearFecha(comprobante.FchServHasta);
                FECAERequest.FeDetReq[0].FchVtoPago = formatearFecha(comprobante.FchVtoPago);

                // When a Moneda object is present, it overrides the flat MonId and MonCotiz fields
                // of the voucher.
                if (comprobante.Moneda == null) {
                    FECAERequest.FeDetReq[0].MonId = comprobante.MonId;
                    FECAERequest.FeDetReq[0].MonCotiz = comprobante.MonCotiz;
                } else
                {
                    FECAERequest.FeDetReq[0].MonId = comprobante.Moneda.MonId;
                    FECAERequest.FeDetReq[0].MonCotiz = comprobante.Moneda.Cotizacion;
                }
                
                FECAERequest.FeDetReq[0].CanMisMonExt = comprobante.CanMisMonExt;
                FECAERequest.FeDetReq[0].CondicionIVAReceptorId = comprobante.CondicionIVAReceptorId;

                //**********IVA**********
                if (comprobante.ListIva != null)
                {
                    // The array is sized to the list count and filled in list order. A null list
                    // leaves Iva null, so no VAT block is sent.
                    FECAERequest.FeDetReq[0].Iva = new ar.gov.afip.wswhomo.AlicIva[comprobante.ListIva.Count];
                    int i = 0;
                    foreach (Iva iva in comprobante.ListIva)
                    {
                        FECAERequest.FeDetReq[0].Iva[i] = new ar.gov.afip.wswhomo.AlicIva();
                        // Id is an enum, so it is cast to the int the service expects.
                        FECAERequest.FeDetReq[0].Iva[i].Id = (int)iva.Id;
                        FECAERequest.FeDetReq[0].Iva[i].BaseImp = iva.BaseImp;
                        FECAERequest.FeDetReq[0].Iva[i].Importe = iva.Importe;
                        i++;
                    }
                }

                //**********OPCIONALES**********
                if (comprobante.ListOpcionales != null)
                {
                    // Same scheme as VAT: a null list sends no optional data, and an empty list
                    // sends an empty array.
                    FECAERequest.FeDetReq[0].Opcionales = new ar.gov.afip.wswhomo.Opcional[comprobante.ListOpcionales.Count];
                    int i = 0;
                    foreach (Opcional opcional in comprobante.ListOpcionales)
                    {
                        FECAERequest.FeDetReq[0].Opcionales[i] = new ar.gov.afip.wswhomo.Opcional();
                        FECAERequest.FeDetReq[0].Opcionales[i].Id = opcional.Id;
                        FECAERequest.FeDetReq[0].Opcionales[i].Valor = opcional.Valor;
                        i++;
                    }
                }
               
                //**********TRIBUTOS*********
                if (comprobante.ListTributos != null)
                {
                    // Tax ids are narrowed to short, the type the proxy uses for this field.
                    FECAERequest.FeDetReq[0].Tributos = new ar.gov.afip.wswhomo.Tributo[comprobante.ListTributos.Count];
                    int i = 0;
                    foreach (Tributo tributo in comprobante.ListTributos) {
                        FECAERequest.FeDetReq[0].Tributos[i] = new ar.gov.afip.wswhomo.Tributo();
                        FECAERequest.FeDetReq[0].Tributos[i].Id = (short)tributo.Id;
                        FECAERequest.FeDetReq[0].Tributos[i].Alic = tributo.Alicuota;
                        FECAERequest.FeDetReq[0].Tributos[i].BaseImp = tributo.BaseImp;
                        FECAERequest.FeDetReq[0].Tributos[i].Desc = tributo.Desc;
                        FECAERequest.FeDetReq[0].Tributos[i].Importe = tributo.Importe;
                        i++;
                    }
                }



                //**********COMPROBANTES ASOCIADOS*******
                if (comprobante.ListCbreAsociados != null)
                {
                    // Associated vouchers are copied in list order, with their type enum cast to
                    // int; each one's date is sent as given, without formatearFecha.
                    FECAERequest.FeDetReq[0].CbtesAsoc = new ar.gov.afip.wswhomo.CbteAsoc[comprobante.ListCbreAsociados.Count];
                    int i = 0;
                    foreach (CbteAsociado cbteAsociado in comprobante.ListCbreAsociados)
                    {
                        FECAERequest.FeDetReq[0].CbtesAsoc[i] = new ar.gov.afip.wswhomo.CbteAsoc();
                        FECAERequest.FeDetReq[0].CbtesAsoc[i].Tipo = (int)cbteAsociado.Tipo;
                        FECAERequest.FeDetReq[0].CbtesAsoc[i].Nro = cbteAsociado.Nro;
                        FECAERequest.FeDetReq[0].CbtesAsoc[i].PtoVta = cbteAsociado.PtoVta;
                        FECAERequest.FeDetReq[0].CbtesAsoc[i].Cuit = cbteAsociado.Cuit;
                        FECAERequest.FeDetReq[0].CbtesAsoc[i].CbteFch = cbteAsociado.CbteFch;
                        i++;
                    }
                }

                //AutorizarComprobante
                FECAEResponse = _WSFEV1.FECAESolicitar(_fev1AutRequest, FECAERequest);

                // Events are read only when the detail reply is present. The first code is kept,
                // and all messages are joined, each ended with a newline.
                if (FECAEResponse.FeDetResp != null)
                {
                    if (FECAEResponse.Events != null)
                    {
                        if (FECAEResponse.Events[0] != null)
                        {
                            sr.EventCode = FECAEResponse.Events[0].Code;
                        }

                        for (int i = 0; i < FECAEResponse.Events.Length; i++)
                        {
                            sr.EventMsg = sr.EventMsg + FECAEResponse.Events[i].Msg + "\n";
                        }
                    }
                }

                // Only the first detail is read, which matches the single record sent. The first
                // observation code and all messages, joined with newlines, go into Cod_Obs and
                // Motivos_Obs.
                if (FECAEResponse.FeDetResp != null)
                {
                    if (FECAEResponse.FeDetResp[0].Observaciones != null)
                    {
                        if (FECAEResponse.FeDetResp[0].Observaciones[0] != null)
                        {
                            sr.Cod_Obs = FECAEResponse.FeDetResp[0].Observaciones[0].Code;
                        }

                        for (int i = 0; i < FECAEResponse.FeDetResp[0].Observaciones.Length; i++)
                        {
                            sr.Motivos_Obs = sr.Motivos_Obs + FECAEResponse.FeDetResp[0].Observaciones[i].Msg + "\n";
                        }
                    }
                }

                // When errors come back, the first code is kept and all messages are joined with
                // newlines. A reply with errors may carry no header or detail; Resultado is then
                // "E" and the service's code and messages stand.
                if (FECAEResponse.Errors != null)
                {
                    if (FECAEResponse.Errors[0] != null)
                    {
                        sr.ErrCode = FECAEResponse.Errors[0].Code;
                    }

                    for (int i = 0; i < FECAEResponse.Errors.Length; i++)
                    {
                        sr.ErrMsg = sr.ErrMsg + FECAEResponse.Errors[i].Msg + "\n";
                    }
                }
                else
                {
                    string _CAE = FECAEResponse.FeDetResp[0].CAE;
                }

                // Without a header in the reply the result is forced to "E". Otherwise CUIT, point
                // of sale, type, process date, Resultado and Reproceso come from the service.
                if (FECAEResponse.FeCabResp == null)
                {
                    sr.Resultado = "E";
                }
                else
                {
                    sr.Cuit = FECAEResponse.FeCabResp.Cuit;
                    sr.Punto_vta = FECAEResponse.FeCabResp.PtoVta;
                    sr.Tipo_cbte = FECAEResponse.FeCabResp.CbteTipo;

                    sr.FchProceso = FECAEResponse.FeCabResp.FchProceso;
                    sr.Resultado = FECAEResponse.FeCabResp.Resultado;
                    sr.Reproceso = FECAEResponse.FeCabResp.Reproceso;
                }

                //Del detalle de la respuesta
                if (FECAEResponse.FeDetResp != null)
                {
                    // The CAE, its due date and the document result come from the first detail
                    // only. When there is no detail, these fields keep their defaults.
                    sr.Concepto = FECAEResponse.FeDetResp[0].Concepto;
                    sr.DocTipo = FECAEResponse.FeDetResp[0].DocTipo;
                    sr.CAE = FECAEResponse.FeDetResp[0].CAE;
                    sr.Fch_cbte = FECAEResponse.FeDetResp[0].CbteFch;
                    sr.CAEFchVto = FECAEResponse.FeDetResp[0].CAEFchVto;
                    sr.ResultadoDocumento = FECAEResponse.FeDetResp[0].Resultado;
                }

                // The voucher number comes from the request side, since the header reply does not
                // carry it.
                sr.Cbte_nro = comprobante.NroComprobante;
                sr.IdProceso = comprobante.IdProceso;
                // Only the string "A" makes the reply file name _Respuesta.xml; any other value,
                // including null, writes _RespuestaERROR.xml.
                logProcesos(FECAERequest, FECAEResponse, sr.Resultado, comprobante.IdProceso);

                return sr;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the ticket or the request build, becomes
                // ErrCode -1 with the CAE and its due date cleared. The caller receives a
                // Respuesta rather than an exception.
                sr.ErrCode = -1;
                sr.ErrMsg = ex.Message;
                sr.Resultado = "E";
                sr.Motivos_Obs = "ERROR: " + ex.Message + " " + ex.Source + " " + ex.TargetSite;
                sr.CAE = "";
                sr.CAEFchVto = "";

                // A log is written only if a reply had already arrived before the failure. It is
                // tagged "R", so the reply file gets the error name.
                if (FECAERequest!=null && FECAEResponse != null)
                {
                    logProcesos(FECAERequest, FECAEResponse, "R", comprobante.IdProceso);
                }
                return sr;
            }
        }


        /// <summary>
        /// Queries one voucher by type, point of sale and number, taken from comprobante. Event,
        /// error and observation messages are joined with no separator, unlike in registration.
        /// </summary>
        public ConsultaRespuesta consultarComprobanteV1(Comprobante comprobante)
        {
            ar.gov.afip.wswhomo.FECompConsultaReq FECompConsultaReq = new ar.gov.afip.wswhomo.FECompConsultaReq();
            ar.gov.afip.wswhomo.FECompConsultaResponse FECompConsultaResponse = null;
            ConsultaRespuesta consultaResultado = new ConsultaRespuesta();
            try
            {
                _wsaa.ObtenerTicketAcceso();
                _fev1AutRequest.Cuit = Convert.ToInt64(_Cuit);
                _fev1AutRequest.Sign = _wsaa.Sign;
                _fev1AutRequest.Token = _wsaa.Token;
                //**********HEADERS**********
                FECompConsultaReq.CbteTipo = (int)comprobante.CbteTipo;
                FECompConsultaReq.PtoVta = comprobante.PtoVta;
                FECompConsultaReq.CbteNro = comprobante.NroComprobante;

                FECompConsultaResponse = _WSFEV1.FECompConsultar(_fev1AutRequest, FECompConsultaReq);

                // The first event code is copied only when the first element is non-null, but the
                // message loop runs over every event.
                if (FECompConsultaResponse.Events != null)
                {
                    if (FECompConsultaResponse.Events[0] != null)
                    {
                        consultaResultado.EventsCode = FECompConsultaResponse.Events[0].Code;
                    }

                    for (int i = 0; i < FECompConsultaResponse.Events.Length; i++)
                    {
                        consultaResultado.EventsMsg += FECompConsultaResponse.Events[i].Msg;
                    }
                }

                // Here the error messages are collected only when the first error element is
                // non-null.
                if (FECompConsultaResponse.Errors != null)
                {
                    if (FECompConsultaResponse.Errors[0] != null)
                    {
                        consultaResultado.ErrorsCode = FECompConsultaResponse.Errors[0].Code;
                        for (int i = 0; i < FECompConsultaResponse.Errors.Length; i++)
                        {
                            consultaResultado.ErrorsMsg += FECompConsultaResponse.Errors[i].Msg;
                        }
                    }
                }

                // All voucher data comes from ResultGet, except the number, which is copied from
                // the request and cast to int.
                if (FECompConsultaResponse.ResultGet != null)
                {
                    consultaResultado.CodAutorizacion = FECompConsultaResponse.ResultGet.CodAutorizacion;
                    consultaResultado.Resultado = FECompConsultaResponse.ResultGet.Resultado;		
                    consultaResultado.EmisionTipo = FECompConsultaResponse.ResultGet.EmisionTipo;						
                    consultaResultado.CbteFch = FECompConsultaResponse.ResultGet.CbteFch;					
                    consultaResultado.CbteTipo = FECompConsultaResponse.ResultGet.CbteTipo;
                    consultaResultado.DocNroComprador = FECompConsultaResponse.ResultGet.DocNro;
                    consultaResultado.DocTipo = FECompConsultaResponse.ResultGet.DocTipo;
                    consultaResultado.FchServDesde = FECompConsultaResponse.ResultGet.FchServDesde;
                    consultaResultado.FchServHasta = FECompConsultaResponse.ResultGet.FchServHasta;
                    consultaResultado.FchVtoPago = FECompConsultaResponse.ResultGet.FchVtoPago;
                    consultaResultado.ImpIVA = FECompConsultaResponse.ResultGet.ImpIVA;
                    consultaResultado.ImpNeto= FECompConsultaResponse.ResultGet.ImpNeto;
	                consultaResultado.ImpOpEx = FECompConsultaResponse.ResultGet.ImpOpEx;				
                    consultaResultado.ImpTotal = FECompConsultaResponse.ResultGet.ImpTotal;					
                    consultaResultado.ImpTotConc = FECompConsultaResponse.ResultGet.ImpTotConc;					
                    consultaResultado.ImpTrib = FECompConsultaResponse.ResultGet.ImpTrib;							
                    consultaResultado.NroComprobante = (int)comprobante.NroComprobante;					
                    consultaResultado.PtoVta = FECompConsultaResponse.ResultGet.PtoVta;		
               

                    // Only the first observation's code is kept; the messages of all observations
                    // are appended.
                    if (FECompConsultaResponse.ResultGet.Observaciones != null)
                    {
                        if (FECompConsultaResponse.ResultGet.Observaciones[0] != null)
                        {
                            consultaResultado.Observarciones = FECompConsultaResponse.ResultGet.Observaciones[0].Code;
                            for (int i = 0; i < FECompConsultaResponse.ResultGet.Observaciones.Length; i++)
                            {
                                consultaResultado.ObservacionesMsg += FECompConsultaResponse.ResultGet.Observaciones[i].Msg;
                            }
                        }
                    }

                    consultaResultado.FchVto = FECompConsultaResponse.ResultGet.FchVto;					
                    consultaResultado.FchProceso = FECompConsultaResponse.ResultGet.FchProceso;	
			
                }

                // A new process id is created after the query and used only to name this query's
                // log files.
                consultaResultado.IdProceso = getIdProceso();
                logProcesosConsulta(FECompConsultaReq, FECompConsultaResponse, consultaResultado.IdProceso);
                return consultaResultado;
            }
            catch (Exception ex)
            {
                consultaResultado.ErrorsCode = -1;
                consultaResultado.ErrorsMsg = ex.Message;
                consultaResultado.Resultado = "E";
                consultaResultado.EventsCode = -1;
                consultaResultado.EventsMsg = "ERROR: " + ex.Message + " " + ex.Source + " " + ex.TargetSite;

                // On failure the log uses the id already stored on comprobante, not a new one, and
                // it is written only if a reply had arrived.
                if(FECompConsultaReq!=null && FECompConsultaResponse != null)
                {
                    logProcesosConsulta(FECompConsultaReq, FECompConsultaResponse, comprobante.IdProceso);
                }
                return consultaResultado;
            }
        }

        /// <summary>
        /// Local time formatted to 18 digits: year 4, then month, day, hour, minute and second 2
        /// each, then 4 fraction digits. Two calls that read the same clock value give the same id,
        /// and so the same log file names.
        /// </summary>
        public string getIdProceso()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmssffff");
        }

        /// <summary>
        /// metodo para guardar el log de procesos aprobados y con errores
        /// </summary>
        /// <param name="fev1Request"></param>
        /// <param name="fev1Response"></param>
        /// <param name="resultado"></param>
        /// <param name="idProceso"></param>
        private void logProcesos(ar.gov.afip.wswhomo.FECAERequest fev1Request, ar.gov.afip.wswhomo.FECAEResponse fev1Response, string resultado, string idProceso)
        {
            // The month is not zero-padded, so single-digit months make folders "1" to "9" next to
            // "10" to "12".
            string anioActual = DateTime.Now.Year.ToString();
            string mesActual = DateTime.Now.Month.ToString();
            string carpetaAnio = null;
            string carpetaMes = null;
            string carpetaProceso = null;
            string fileNamePedido = null;
            string fileNameRespuesta = null;

            try
            {


                // The constructors reject an empty log path, so Length - 1 is never negative here.
                // The backslash is added to the field itself, not to a local copy.
                if (_PathLog.Substring(_PathLog.Length - 1) != "\\")
                {
                    _PathLog = _PathLog + "\\";
                }

                // Builds root\wsfev1\year\month one level at a time, creating each folder that is
                // missing.
                carpetaAnio = _PathLog + DIR_ID_SERVICIO_NEGOCIO;
                if (!Directory.Exists(carpetaAnio))
                {
                    Directory.CreateDirectory(carpetaAnio);
                }
                carpetaAnio = carpetaAnio + "\\" + anioActual;
                if (!Directory.Exists(carpetaAnio))
                {
                    Directory.CreateDirectory(carpetaAnio);
                }
                carpetaMes = carpetaAnio + "\\" + mesActual;
                if (!Directory.Exists(carpetaMes))
                {
                    Directory.CreateDirectory(carpetaMes);
                }
                carpetaProceso = carpetaMes + "\\";

                fileNamePedido = carpetaProceso + idProceso + "_Pedido.xml";
                // The request file name is fixed; the reply file name depends on the result passed
                // in.
                if (resultado != "A")
                {
                    fileNameRespuesta = carpetaProceso + idProceso + "_RespuestaERROR.xml";
                }
                else
                {
                    fileNameRespuesta = carpetaProceso + idProceso + "_Respuesta.xml";
                }

                // The request is written before the reply. If writing the request throws, the
                // reply file is not written and the catch below handles the error.
                XmlSerializer xmlS = new XmlSerializer(typeof(ar.gov.afip.wswhomo.FECAERequest));
                StreamWriter sw = new StreamWriter(fileNamePedido);
                xmlS.Serialize(sw, fev1Request);
                sw.Close();

                XmlSerializer xmlS2 = new XmlSerializer(typeof(ar.gov.afip.wswhomo.FECAEResponse));
                sw = new StreamWriter(fileNameRespuesta);
                xmlS2.Serialize(sw, fev1Response);
                sw.Close();


            }
            catch (Exception ex)
            {
                // When logging itself fails, a timestamped text file is written in the log root
                // instead, with a name accurate to the second. When that fails too, nothing is
                // logged and the caller's result stands.
                try
                {
                    StreamWriter sw = new StreamWriter(_PathLog + "\\ERRORES" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt");
                    sw.Write("error GENERAR LOG: " + DateTime.Now.ToString() + " " + ex.Message);
                    sw.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// metodo para guardar el log de consultas de comprobantes
        /// </summary>
        /// <param name="fev1ConsultaReq"></param>
        /// <param name="fev1Response"></param>
        /// <param name="idProceso"></param>
        private void logProcesosConsulta(ar.gov.afip.wswhomo.FECompConsultaReq fev1ConsultaReq, ar.gov.afip.wswhomo.FECompConsultaResponse fev1Response, string idProceso)
        {
            // Same folder layout as logProcesos, built with Path.Combine below the first folder.
            // The reply file name here does not depend on any result.
            string anioActual = DateTime.Now.Year.ToString();
            string mesActual = DateTime.Now.Month.ToString();
            string carpetaAnio, carpetaMes, fileNamePedido, fileNameRespuesta;

            try
            {

                // The same trailing-backslash rule on the shared field as in logProcesos, so the
                // two methods keep one form of the path.
                if (_PathLog.Substring(_PathLog.Length - 1) != "\\")
                {
                    _PathLog = _PathLog + "\\";
                }

                carpetaAnio = _PathLog + DIR_ID_SERVICIO_NEGOCIO;
                if (!Directory.Exists(carpetaAnio))
                {
                    Directory.CreateDirectory(carpetaAnio);
                }
                carpetaAnio = Path.Combine(carpetaAnio,anioActual);
                if (!Directory.Exists(carpetaAnio))
                {
                    Directory.CreateDirectory(carpetaAnio);
                }
                carpetaMes = Path.Combine(carpetaAnio,mesActual);
                if (!Directory.Exists(carpetaMes))
                {
                    Directory.CreateDirectory(carpetaMes);
                }
                

                // The Consulta suffixes keep these files apart from registration logs in the same
                // month folder, even when process ids match.
                fileNamePedido = Path.Combine(carpetaMes ,idProceso + "_PedidoConsulta.xml");
                fileNameRespuesta = Path.Combine(carpetaMes, idProceso + "_RespuestaConsulta.xml");

                // As in the registration log, a failure while writing the request skips the reply
                // file and goes to the fallback error file.
                XmlSerializer xmlS = new XmlSerializer(typeof(ar.gov.afip.wswhomo.FECompConsultaReq));
                StreamWriter sw = new StreamWriter(fileNamePedido);
                xmlS.Serialize(sw, fev1ConsultaReq);
                sw.Close();

                XmlSerializer xmlS2 = new XmlSerializer(typeof(ar.gov.afip.wswhomo.FECompConsultaResponse));
                sw = new StreamWriter(fileNameRespuesta);
                xmlS2.Serialize(sw, fev1Response);
                sw.Close();

  



            }
            catch (Exception ex)
            {
                // Fallback error file, named and skipped with the same rules as in the registration log.
                try
                {
                    StreamWriter sw = new StreamWriter(_PathLog + "\\ERRORES" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt");
                    sw.Write("error GENERAR LOG: " + DateTime.Now.ToString() + " " + ex.Message);
                    sw.Close();
                }
                catch (Exception)
                {
                }
            }

        }

    }
}
