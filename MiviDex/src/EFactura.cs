/*
 * Wraps a FacturaElectronicaV1 client for issuing and querying electronic vouchers, with its
 * settings read through the static Configuracion class from an INI file. One of the two
 * initialization methods reads the certificate path, service URLs and log paths and builds the
 * client in _fe, keeping the cuit and point of sale for later calls. Every voucher method creates
 * an EFRespuesta and hands it to operacionComprobante, which gets a process id, picks the voucher
 * number, maps the header with loadComprobante, registers it and copies the reply with
 * loadRespuesta. Initialization failures are reported as false plus a stored message, while query
 * and registration failures are written into the returned response objects. _Punto_vta, _idProceso
 * and _idFactura are instance state that every later call reads or overwrites.
 */
using System;
using WSFEV1;

namespace MiviDex
{
    /// <summary>
    /// Facade over WSFEV1. Initialize or InitializeMultipleSecction must succeed before any query
    /// or registration, because _fe stays null until then.
    /// </summary>
    public class EFactura : IEFactura
    {
        /// <summary>
        /// Error codes are negative so they cannot be mistaken for voucher numbers or service
        /// codes.
        /// </summary>
        private const int ERROR_OBTENCION_CAE = -1;
        /// <summary>
        /// -2 and -3 mark failures before anything is registered: getting the process id and
        /// getting the last voucher number. -1 marks a failure during mapping or registration
        /// itself.
        /// </summary>
        private const int ERROR_OBTENIENDO_ID_PROC = -2;
        private const int ERROR_OBTENIENDO_NRO_DOC = -3;
        /// <summary>
        /// -10 is used by both initialization methods when an exception escapes their narrower
        /// checks, for example while reading the INI file.
        /// </summary>
        private const int ERROR_INICIALIZACION = -10;
        /// <summary>
        /// Used only in operacionComprobante, when hfactura.validated() returns false.
        /// </summary>
        private const int ERROR_VALIDACION_HEADER = -20;
        /// <summary>
        /// One code covers three cases in the multi-section path: missing file, missing section and
        /// empty required values. Only the message text tells them apart.
        /// </summary>
        private const int ERROR_ARCHIVO_CONFIGURACION = -30;
        /// <summary>
        /// Written only into EFConsultaRespuesta.ErrorsCode by consultarComprobante.
        /// </summary>
        private const int ERROR_CONSULTADO_DOCUMENTO = -40;
        /// <summary>
        /// Only InitializeMultipleSecction uses this code. Initialize reports constructor failures
        /// as -10.
        /// </summary>
        private const int ERROR_AL_INSTANCIAR_WSFEV1 = -50;

        #region Variables
        /// <summary>
        /// Replaced on every successful initialization. A failed later initialization leaves the
        /// client from the earlier success in place.
        /// </summary>
        private FacturaElectronicaV1 _fe;

        /// <summary>
        /// Passed only to the FacturaElectronicaV1 constructor in this class. It is assigned before
        /// any check, so it changes even when initialization then fails.
        /// </summary>
        private string _Cuit = "";
        /// <summary>
        /// -1 marks "not initialized". It is sent as PtoVta if no Initialize call has run.
        /// </summary>
        private int _Punto_vta = -1;
        /// <summary>
        /// Set by each voucher operation from _fe.getIdProceso() and passed to loadComprobante.
        /// Each call overwrites the value left by the previous one.
        /// </summary>
        private string _idProceso = "";
        /// <summary>
        /// Holds the voucher number chosen in operacionComprobante, either the header's own number
        /// or the last registered number plus one. -1 until the first operation gets that far.
        /// </summary>
        private long _idFactura = -1;

        /// <summary>
        /// Written by the initialization methods on failure. A successful initialization does not
        /// reset it, so it keeps the last failure code.
        /// </summary>
        private int _nroError = 0;
        /// <summary>
        /// Like _nroError, this keeps the last initialization failure text even after a later
        /// success. Query and voucher errors go into their response objects instead.
        /// </summary>
        private string _messageError = "";

        #endregion

        #region Propiedades

        /// <summary>
        /// Returns "" if no initialization has failed yet. Otherwise it returns the message of the
        /// most recent failed initialization, even if a later call succeeded.
        /// </summary>
        public string MessageError()
        {
            return _messageError;
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Returns the current directory where the INI file is looked up, not the full path of the
        /// file itself.
        /// </summary>
        public string GetPathConfig() { return Configuracion.getAppPath(); }

        /// <summary>
        /// Useful before InitializeMultipleSecction to see which cuit sections the INI file has.
        /// The result has one name per line.
        /// </summary>
        public string GetSeccionesDisponibles() { return Configuracion.GetSecciones(); }

        /// <summary>
        /// Reads the fixed section "MiviDex" whatever the cuit, and does not check that its values
        /// are non-empty. Empty values reach the FacturaElectronicaV1 constructor.
        /// </summary>
        public bool Initialize(string cuit, int punto_vta)
        {
            // The try also covers FileIniExists and the reads of the configuration properties, so
            // INI read errors end up in the catch below.
            try
            {
                _Cuit = cuit;
                _Punto_vta = punto_vta;

                // This checks the disk on every call. The values below come from the INI object
                // Configuracion loaded on first use, so edits to the file after that are not seen.
                if (Configuracion.FileIniExists())
                {
                    // Seccion must be set before the configuration properties below are read,
                    // because each of them reads the section current at that moment.
                    Configuracion.Seccion = "MiviDex";
                    // Any exception from the constructor is reported as ERROR_INICIALIZACION with
                    // only ex.Message.
                    _fe = new FacturaElectronicaV1(_Cuit, _Punto_vta, Configuracion.CertificadoPath, Configuracion.UrlWSAA, Configuracion.UrlWSFEV1, Configuracion.PathTAXML, Configuracion.PathLogServer);
                    return true;
                }
                else
                {
                    // The message gives the file name and the directory searched, which is the
                    // current directory at the time of the call.
                    _nroError = ERROR_ARCHIVO_CONFIGURACION;
                    _messageError = "Se busca el archivo de configuracion: " + Configuracion.FileConfiguracion +
                                    " En la siguiente ruta: " + Configuracion.getAppPath();
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is kept here, while InitializeMultipleSecction keeps
                // ex.ToString(), including the stack trace.
                _nroError = ERROR_INICIALIZACION;
                _messageError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The section name is the cuit itself, so the INI file needs one section per taxpayer,
        /// titled with that exact string.
        /// </summary>
        public bool InitializeMultipleSecction(string cuit, int punto_vta)
        {
            // The outer catch handles exceptions from the INI reads and the section checks.
            // Constructor failures are handled by the inner try further down.
            try
            {
                // As in Initialize, these are stored before the file and section checks, so a
                // failed call still changes the point of sale used by later queries.
                _Cuit = cuit;
                _Punto_vta = punto_vta;

                if (Configuracion.FileIniExists())
                {
                    // Set before ExistSection and ValidateSectionValues so both of them, and the
                    // error messages, refer to this taxpayer's section.
                    Configuracion.Seccion = cuit;

                    // ExistSection compares exact, case-sensitive strings, so a cuit passed with
                    // dashes or spaces does not match a section written without them.
                    if (Configuracion.ExistSection(cuit))
                    {
                        //Chequemaos que los valores requeridos no esten vacios.
                        if (Configuracion.ValidateSectionValues())
                        {
                            // This inner try keeps constructor errors out of the outer catch, so
                            // they get code -50 instead of -10.
                            try
                            {
                                // Constructor failures get their own code (-50) and the full
                                // ex.ToString(), so they can be told apart from configuration
                                // problems (-30).
                                _fe = new FacturaElectronicaV1(_Cuit, _Punto_vta, Configuracion.CertificadoPath, Configuracion.UrlWSAA, Configuracion.UrlWSFEV1, Configuracion.PathTAXML, Configuracion.PathLogServer);
                                return true;
                            }
                            catch (Exception ex)
                            {
                                _nroError = ERROR_AL_INSTANCIAR_WSFEV1;
                                _messageError = "NO se puede crear la instancia del objeto WSFEV1.FacturaElectronicaV1 - " + ex.ToString();
                                return false;
                            }
                        }
                        else
                        {
                            // "No se puede leer" marks a section that exists but has at least one
                            // empty or missing required key.
                            _nroError = ERROR_ARCHIVO_CONFIGURACION;
                            _messageError = "No se puede leer la seccion: " + Configuracion.Seccion + " del archivo del archivo " +
                                            Configuracion.FileConfiguracion +
                                            " En la siguiente ruta: " + Configuracion.getAppPath();
                            return false;
                        }

                    }
                    else
                    {
                        // "No se encuentra" marks a missing section, while the message at the next
                        // else marks a missing file.
                        _nroError = ERROR_ARCHIVO_CONFIGURACION;
                        _messageError = "No se encuentra la seccion: " + Configuracion.Seccion + " del archivo del archivo " +
                                        Configuracion.FileConfiguracion +
                                        " En la siguiente ruta: " + Configuracion.getAppPath();
                        return false;
                    }
                }
                else
                {
                    _nroError = ERROR_ARCHIVO_CONFIGURACION;
                    _messageError = "Se busca el archivo de configuracion: " + Configuracion.FileConfiguracion +
                                    " En la siguiente ruta: " + Configuracion.getAppPath();
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Unlike Initialize, the whole exception text with stack trace is stored.
                _nroError = ERROR_INICIALIZACION;
                _messageError = ex.ToString();
                return false;
            }
        }



        /// <summary>
        /// Never throws. Any failure, including a call made before initialization, comes back as
        /// Resultado "E", ErrorsCode -40 and IdProceso "-1".
        /// </summary>
        public EFConsultaRespuesta  consultarComprobante(int tipoComprobante, long nroComprobante)
        {
            // Created before the try so the catch can fill the same object. If copying fails
            // partway, fields already copied from the service stay next to the error fields.
            EFConsultaRespuesta efcRespuesta = new EFConsultaRespuesta();
            try
            {
                // Only type, number and point of sale are set for a query. Amounts and dates in
                // the request are left at their defaults.
                WSFEV1.Comprobante cab = new WSFEV1.Comprobante();
                // Enum.ToObject does not check that the value is defined, so an unknown type
                // number is passed on as a raw enum value rather than rejected here.
                cab.CbteTipo = (WSFEV1.TIPOS_COMPROBANTES)Enum.ToObject(typeof(WSFEV1.TIPOS_COMPROBANTES), tipoComprobante);
                cab.NroComprobante = nroComprobante;
                // Queries always use the point of sale given at initialization.
                cab.PtoVta = _Punto_vta;

                // If no initialization has succeeded, _fe is null. The NullReferenceException is
                // caught below and reported as code -40.
                WSFEV1.ConsultaRespuesta respuestaConsult = _fe.consultarComprobanteV1(cab);

                loadConsultaRespuesta(efcRespuesta, respuestaConsult);

                return efcRespuesta;
            }
            catch (System.Exception ex)
            {
                efcRespuesta.Resultado = "E";
                efcRespuesta.ErrorsCode = ERROR_CONSULTADO_DOCUMENTO;
                // ex.Source is appended so the message names the assembly or object that raised
                // the error.
                efcRespuesta.ErrorsMsg = ex.Message + " " + ex.Source;
                // "-1" in IdProceso marks a locally produced error. The service's own IdProceso is
                // copied only on success.
                efcRespuesta.IdProceso = "-1";
                return efcRespuesta;
            }
        }

        /// <summary>
        /// Copies every field one to one from the service response to the public response type.
        /// </summary>
        private void loadConsultaRespuesta(EFConsultaRespuesta efConsultaRespuesta, WSFEV1.ConsultaRespuesta consultRespuesta)
        {
            // A null service response makes this first access throw, which consultarComprobante
            // catches as code -40.
            efConsultaRespuesta.CodAutorizacion = consultRespuesta.CodAutorizacion;
            efConsultaRespuesta.Resultado = consultRespuesta.Resultado;
            efConsultaRespuesta.EmisionTipo = consultRespuesta.EmisionTipo;
            efConsultaRespuesta.CbteFch = consultRespuesta.CbteFch;
            efConsultaRespuesta.CbteTipo = consultRespuesta.CbteTipo;
            efConsultaRespuesta.DocNroComprador = consultRespuesta.DocNroComprador;
            efConsultaRespuesta.DocTipo = consultRespuesta.DocTipo;
            efConsultaRespuesta.FchServDesde = consultRespuesta.FchServDesde;
            efConsultaRespuesta.FchServHasta = consultRespuesta.FchServHasta;
            efConsultaRespuesta.FchVtoPago = consultRespuesta.FchVtoPago;
            efConsultaRespuesta.ImpIVA = consultRespuesta.ImpIVA;
            efConsultaRespuesta.ImpNeto = consultRespuesta.ImpNeto;
            efConsultaRespuesta.ImpOpEx = consultRespuesta.ImpOpEx;
            efConsultaRespuesta.IdProceso = consultRespuesta.IdProceso;
            efConsultaRespuesta.ImpTotal = consultRespuesta.ImpTotal;
            efConsultaRespuesta.ImpTotConc = consultRespuesta.ImpTotConc;
            efConsultaRespuesta.ImpTrib = consultRespuesta.ImpTrib;
            efConsultaRespuesta.NroComprobante = consultRespuesta.NroComprobante;
            efConsultaRespuesta.PtoVta = consultRespuesta.PtoVta;
            // The service's own error code and message are copied unchanged. They are distinct
            // from the local -40 used when the call itself throws.
            efConsultaRespuesta.ErrorsCode = consultRespuesta.ErrorsCode;
            efConsultaRespuesta.ErrorsMsg = consultRespuesta.ErrorsMsg;
            efConsultaRespuesta.EventsCode = consultRespuesta.EventsCode;
            efConsultaRespuesta.EventsMsg = consultRespuesta.EventsMsg;
            efConsultaRespuesta.Observarciones = consultRespuesta.Observarciones;
            efConsultaRespuesta.ObservacionesMsg = consultRespuesta.ObservacionesMsg;
            efConsultaRespuesta.FchVto = consultRespuesta.FchVto;
            efConsultaRespuesta.FchProceso = consultRespuesta.FchProceso;


        }

        /// <summary>
        /// Unlike the other public calls, this one is not wrapped. Service errors and a null _fe
        /// reach the caller as exceptions.
        /// </summary>
        public long getUltimoComprobanteRegistrado(int tipoComprobante)
        {
            // The last number is for this voucher type at the point of sale set by initialization.
            // An undefined type number is passed on as a raw enum value.
            return _fe.getUltimoComprobanteRegistrado((WSFEV1.TIPOS_COMPROBANTES)Enum.ToObject(typeof(WSFEV1.TIPOS_COMPROBANTES), tipoComprobante), _Punto_vta);
        }

        /// <summary>
        /// Shared flow for every voucher type: get a process id, choose the number, build the
        /// voucher, register it. Results and errors are written into erespuesta, and nothing is
        /// returned.
        /// </summary>
        private void operacionComprobante(WSFEV1.TIPOS_COMPROBANTES tipoComprobante, HeaderFactura hfactura, EFRespuesta erespuesta)
        {

            // This call is outside every try block, so a null hfactura throws to the caller
            // instead of being written into erespuesta.
            if (hfactura.validated())
            {
                // Each step has its own try so the error code shows which stage failed. Each
                // failure path returns before the next stage runs.
                try
                {
                    // If this step fails, the error is returned and nothing is registered.
                    _idProceso = _fe.getIdProceso();
                }
                catch (Exception ex)
                {
                    // Every failure path sets IdProceso "-1" and both Resultado and
                    // ResultadoDocumento to "E". Other fields keep the defaults of a new
                    // EFRespuesta.
                    erespuesta.ErrCode = ERROR_OBTENIENDO_ID_PROC;
                    erespuesta.ErrMsg = "Error intentando optener el Id Proceso. ";
                    erespuesta.IdProceso = "-1";
                    erespuesta.Motivos_Obs = ex.Message + " " + ex.Source;
                    erespuesta.Resultado = "E";
                    erespuesta.ResultadoDocumento = "E";
                    return;
                }

                // The number lookup uses the same type and point of sale as the registration, so
                // each voucher type is numbered on its own.
                try
                {
                    // A NroFactura of zero or less asks for automatic numbering as the last
                    // registered number plus one. For example, if 41 is the last registered, 42 is
                    // used. Any positive value is sent as given.
                    _idFactura = hfactura.NroFactura <= 0 ? _fe.getUltimoComprobanteRegistrado(tipoComprobante, _Punto_vta) + 1 : hfactura.NroFactura;

                }
                catch (Exception ex)
                {
                    // After a failure here, the error is returned and registration is not
                    // attempted.
                    erespuesta.ErrCode = ERROR_OBTENIENDO_NRO_DOC;
                    // ex.Message and ex.Source go into Motivos_Obs, while ErrMsg keeps a fixed
                    // description of the stage.
                    erespuesta.ErrMsg = "Error Intenteando obtener el ultimo comprobante utilizado.";
                    erespuesta.IdProceso = "-1";
                    erespuesta.Motivos_Obs = ex.Message + " " + ex.Source;
                    erespuesta.Resultado = "E";
                    erespuesta.ResultadoDocumento = "E";
                    return;
                }

                // loadComprobante runs inside this try too, so an exception while mapping the
                // header is also reported as code -1.
                try
                {
                    // A new Comprobante is built for each operation, so nothing from an earlier
                    // voucher is carried over.
                    WSFEV1.Comprobante comprobante = new Comprobante();
                    // _idFactura and _idProceso come from the two earlier stages of this same
                    // call.
                    loadComprobante(tipoComprobante, _idFactura, _idProceso, comprobante, hfactura);

                    // On success, loadRespuesta overwrites every field. On failure, ErrCode -1 is
                    // set.
                    WSFEV1.Respuesta respuesta = this._fe.registrarComprobanteV1(comprobante);
                    loadRespuesta(erespuesta, respuesta);
                }
                catch (Exception ex)
                {
                    // The fixed ErrMsg text is the same whether mapping or the registration call
                    // failed. Motivos_Obs holds the exception text that separates them.
                    erespuesta.ErrCode = ERROR_OBTENCION_CAE;
                    erespuesta.ErrMsg = "Eerror intentando registrar el comprobante para obtener el cae. ";
                    erespuesta.IdProceso = "-1";
                    erespuesta.Motivos_Obs = ex.Message + " " + ex.Source;
                    erespuesta.Resultado = "E";
                    erespuesta.ResultadoDocumento = "E";
                }
            }
            else
            {
                // Nothing is sent to the service when the header fails its own validation.
                erespuesta.ErrCode = ERROR_VALIDACION_HEADER;
                // Motivos_Obs is not set on this path, because there is no exception message. The
                // fixed text is all the caller receives.
                erespuesta.ErrMsg = "El header de la factura no es valido, falta completar ";
                erespuesta.IdProceso = "-1";
                erespuesta.Resultado = "E";
                erespuesta.ResultadoDocumento = "E";
            }
        }

        /// <summary>
        /// Every field comes from the service reply, including IdProceso, which is not taken from
        /// _idProceso. A null reply throws, and operacionComprobante reports that as code -1.
        /// </summary>
        private void loadRespuesta(EFRespuesta efRespuesta, WSFEV1.Respuesta respuesta)
        {
            efRespuesta.Cbte_nro = respuesta.Cbte_nro;
            efRespuesta.Cuit = respuesta.Cuit;
            efRespuesta.CAE = respuesta.CAE;
            efRespuesta.CAEFchVto = respuesta.CAEFchVto;
            efRespuesta.Tipo_cbte = respuesta.Tipo_cbte;
            efRespuesta.Punto_vta = respuesta.Punto_vta;
            efRespuesta.Fch_cbte = respuesta.Fch_cbte;
            efRespuesta.Resultado = respuesta.Resultado;
            efRespuesta.Reproceso = respuesta.Reproceso;
            efRespuesta.Concepto = respuesta.Concepto;
            efRespuesta.Cod_Obs = respuesta.Cod_Obs;
            efRespuesta.Motivos_Obs = respuesta.Motivos_Obs;
            efRespuesta.ErrCode = respuesta.ErrCode;
            efRespuesta.ErrMsg = respuesta.ErrMsg;
            efRespuesta.EventCode = respuesta.EventCode;
            efRespuesta.EventMsg = respuesta.EventMsg;
            efRespuesta.DocTipo = respuesta.DocTipo;
            efRespuesta.CbteDesde = respuesta.CbteDesde;
            efRespuesta.CbteHasta = respuesta.CbteHasta;
            efRespuesta.FchProceso = respuesta.FchProceso;
            efRespuesta.CantReg = respuesta.CantReg;
            efRespuesta.DocNro = respuesta.DocNro;
            efRespuesta.ResultadoDocumento = respuesta.ResultadoDocumento;
            efRespuesta.IdProceso = respuesta.IdProceso;
        }

        /// <summary>
        /// Maps HeaderFactura to the service's Comprobante. Integer codes become service enums
        /// through Enum.ToObject, which does not reject undefined values.
        /// </summary>
        private void loadComprobante(WSFEV1.TIPOS_COMPROBANTES tipoComprobante, long NroComprobante, string idProceso, WSFEV1.Comprobante comprobante, HeaderFactura hfactura)
        {
            // The number is the one operacionComprobante chose, either from the header or by
            // automatic numbering.
            comprobante.NroComprobante = NroComprobante;
            // The point of sale always comes from initialization. The header cannot override it.
            comprobante.PtoVta = _Punto_vta;
            comprobante.CbteTipo = tipoComprobante;
            comprobante.DocNroComprador = hfactura.DocNroComprador;
            // DocTipo is an int in the header and becomes an enum here. An undefined code is
            // passed on, not rejected.
            comprobante.DocTipo = (WSFEV1.TIPOS_DOCUMENTOS)Enum.ToObject(typeof(WSFEV1.TIPOS_DOCUMENTOS), hfactura.DocTipo);
            comprobante.FchServDesde = hfactura.FchServDesde;
            comprobante.FchServHasta = hfactura.FchServHasta;
            comprobante.FchVtoPago = hfactura.FchVtoPago;
            comprobante.ImpTotal = hfactura.ImpTotal;
            comprobante.ImpTotConc = hfactura.ImpTotConc;
            comprobante.ImpNeto = hfactura.ImpNeto;
            comprobante.ImpOpEx = hfactura.ImpOpEx;
            comprobante.ImpTrib = hfactura.ImpTrib;
            comprobante.ImpIVA = hfactura.ImpIVA;
            // Dates are copied as given. This method does not check their format or order.
            comprobante.CbteFch = hfactura.CbteFch;
            // Links the voucher to the process id obtained in the first stage of
            // operacionComprobante.
            comprobante.IdProceso = idProceso;
            // The currency number is converted first to the enum and then to the service's
            // currency id through Moneda.getIdFromEnumm.
            comprobante.MonId = WSFEV1.Moneda.getIdFromEnumm((WSFEV1.TIPOS_MONEDAS)Enum.ToObject(typeof(WSFEV1.TIPOS_MONEDAS), hfactura.MonId));
            // The exchange rate is copied as given, with no check against the currency.
            comprobante.MonCotiz = hfactura.MonCotiz;
            // Concepto selects the kind of sale. It uses the same Enum.ToObject conversion, so
            // unknown codes pass through.
            comprobante.Concepto = (WSFEV1.TIPOS_CONCEPTOS)Enum.ToObject(typeof(WSFEV1.TIPOS_CONCEPTOS), hfactura.Concepto);

            //Tributos
            WSFEV1.Tributo tributo;
            // A null list means the voucher has no taxes. An empty list has the same effect. Items
            // are added in list order.
            if (hfactura.ListTributos != null)
            {
                // A new Tributo is built for each item, so the service objects do not share state
                // with the header's list.
                foreach (EFTributo item in hfactura.ListTributos)
                {
                    tributo = new WSFEV1.Tributo();
                    // The tax id goes from int to TIPOS_TRIBUTOS without validation. Importe,
                    // Alicuota, BaseImp and Desc are copied unchanged.
                    tributo.Id = (WSFEV1.TIPOS_TRIBUTOS)Enum.ToObject(typeof(WSFEV1.TIPOS_TRIBUTOS), item.Id);
                    tributo.Importe = item.Importe;
                    tributo.Alicuota = item.Alicuota;
                    tributo.BaseImp = item.BaseImp;
                    tributo.Desc = item.Desc;

                    // Each item is added separately, so duplicate entries in the header reach the
                    // service as duplicates.
                    comprobante.addTributos(tributo);
                }
            }

            //Iva
            WSFEV1.Iva iva;
            // A null IVA list is skipped and no rates are sent.
            if (hfactura.ListIva != null)
            {
                // Each EFIva item becomes one IVA rate line with its own base amount and tax
                // amount.
                foreach (EFIva item in hfactura.ListIva)
                {
                    iva = new WSFEV1.Iva();
                    // Rate ids are converted to TIPOS_IVA the same way as the other codes, without
                    // a range check.
                    iva.Id = (WSFEV1.TIPOS_IVA)Enum.ToObject(typeof(WSFEV1.TIPOS_IVA), item.Id);
                    iva.BaseImp = item.BaseImp;
                    iva.Importe = item.Importe;

                    // The amounts are not checked here against ImpIVA on the header.
                    comprobante.addIvaAlicuota(iva);
                }
            }

            //Opcionales
            WSFEV1.Opcional opc;
            // Optional entries copy their Id and Valor without conversion.
            if (hfactura.ListOpcionales != null)
            {
                // The order of the header list is kept for the optional entries.
                foreach (EFOpcional item in hfactura.ListOpcionales)
                {
                    opc = new WSFEV1.Opcional();
                    // Id here is copied as is rather than converted to an enum, unlike the tax and
                    // IVA ids.
                    opc.Id = item.Id;
                    opc.Valor = item.Valor;

                    comprobante.addOpcionales(opc);
                }
            }

            //Comprobantes Asociados
            WSFEV1.CbteAsociado comprobanteAsociado;
            // Associated vouchers, such as the invoice a credit or debit note refers to, are added
            // only when the list is not null.
            if (hfactura.ListCbreAsociados != null)
            {
                // A null list is skipped, and an empty list adds nothing.
                foreach (EFCbteAsociado item in hfactura.ListCbreAsociados)
                {
                    comprobanteAsociado = new CbteAsociado();
                    // The associated voucher's type uses the same enum as the main voucher type,
                    // converted without validation.
                    comprobanteAsociado.Tipo = (WSFEV1.TIPOS_COMPROBANTES)Enum.ToObject(typeof(WSFEV1.TIPOS_COMPROBANTES), item.Tipo);
                    comprobanteAsociado.Nro = item.Nro;
                    comprobanteAsociado.PtoVta = item.PtoVta;
                    // The point of sale and cuit here come from each item, not from
                    // initialization, so they can name another point of sale or taxpayer.
                    comprobanteAsociado.Cuit = item.Cuit;
                    comprobanteAsociado.CbteFch = item.CbteFch;
                    comprobante.addCbteAsociado(comprobanteAsociado);
                }
            }
        }

        #region Operacion Factura A
        /// <summary>
        /// Each public voucher method creates a new response and runs operacionComprobante with a fixed
        /// voucher type. The response object is never null.
        /// </summary>
        public EFRespuesta FacturaA(HeaderFactura hfactura)
        {
            // A fresh response per call means no result from an earlier voucher can leak into this
            // one.
            EFRespuesta eftRespuesta = new EFRespuesta();

            operacionComprobante(TIPOS_COMPROBANTES.FACTURA_A, hfactura, eftRespuesta);

            return eftRespuesta;
        }
        #endregion

        #region Operacion Factura B
        /// <summary>
        /// Same flow as FacturaA, with the FACTURA_B type. The type decides which numbering series
        /// automatic numbering reads.
        /// </summary>
        public EFRespuesta FacturaB(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.FACTURA_B, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion Notas De Credito A
        /// <summary>
        /// Credit notes use the same header mapping. Any associated vouchers travel in
        /// ListCbreAsociados and are added by loadComprobante.
        /// </summary>
        public EFRespuesta NotasDeCreditoA(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();

            // With NroFactura zero or less, the next number comes from the last NOTA_DE_CREDITO_A
            // at this point of sale, not from the invoice series.
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_DE_CREDITO_A, hfactura, eftRespuesta);

            return eftRespuesta;
        }
        #endregion

        #region Operacion Notas De Credito B
        public EFRespuesta NotasDeCreditoB(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_DE_CREDITO_B, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion Notas De Debito A
        /// <summary>
        /// Same flow as the other voucher methods. Only the fixed TIPOS_COMPROBANTES value differs.
        /// </summary>
        public EFRespuesta NotasDeDebitoA(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_DE_DEBITO_A, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion Notas De Debito B
        public EFRespuesta NotasDeDebitoB(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_DE_DEBITO_B, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion Recibos A
        /// <summary>
        /// Receipts go through the same validation, process id and numbering stages as invoices.
        /// </summary>
        public EFRespuesta RecibosA(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.RECIBO_A, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion Recibos B
        public EFRespuesta RecibosB(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.RECIBO_B, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion Notas De Venta Contado A
        /// <summary>
        /// Sends NOTA_DE_VENTA_A. The method name says "Contado", but nothing here sets or checks a
        /// payment condition.
        /// </summary>
        public EFRespuesta NotasVentaContadoA(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_DE_VENTA_A, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion Notas De Venta Contado B
        public EFRespuesta NotasVentaContadoB(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_DE_VENTA_B, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion Factura C
        /// <summary>
        /// Type C vouchers use the same mapping, including the IVA list if the header provides one.
        /// </summary>
        public EFRespuesta FacturaC(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.FACTURA_C, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion Notas De Credito C
        public EFRespuesta NotasDeCreditoC(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_DE_CREDITO_C, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion Notas De Debito C
        public EFRespuesta NotasDeDebitoC(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_DE_DEBITO_C, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion ReciboC
        public EFRespuesta RecibosC(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.RECIBO_C, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion FacturaA_CbtesA_AnexoI_RGNro_1415
        /// <summary>
        /// Sends FACTURAS_A_RgNro_1415 through the shared flow, with no extra fields beyond those
        /// in HeaderFactura.
        /// </summary>
        public EFRespuesta FacturaA_CbtesA_AnexoI_RGNro_1415(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.FACTURAS_A_RgNro_1415, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion FacturaB_CbtesA_AnexoI_RGNro_1415
        public EFRespuesta FacturaB_CbtesA_AnexoI_RGNro_1415(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.FACTURAS_B_RgNro_1415, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion FacturaA_Otros_Comprobantes_A_RGNro_1415
        /// <summary>
        /// The method name and the enum it passes differ. The enum value is what the service
        /// receives.
        /// </summary>
        public EFRespuesta FacturaA_Otros_Comprobantes_A_RGNro_1415(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.FACTURAS_C_RgNro_1415, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion FacturaB_Otros_Comprobantes_B_RGNro_1415
        /// <summary>
        /// The method name and the enum it passes differ. The enum value is what the service
        /// receives.
        /// </summary>
        public EFRespuesta FacturaB_Otros_Comprobantes_B_RGNro_1415(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTAS_DE_DEBITO_C_RgNro_1415, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion FACTURAS_A_CTA_DE_VTA_Y_LIQUIDO_PROD_A
        /// <summary>
        /// The method name and the enum agree here, both type A.
        /// </summary>
        public EFRespuesta FacturaA_Cta_de_Vta_y_Liquido_prod_A(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.FACTURAS_A_CTA_DE_VTA_Y_LIQUIDO_PROD_A, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion FACTURAS_B_CTA_DE_VTA_Y_LIQUIDO_PROD_B
        /// <summary>
        /// Despite the "_A" suffix, this sends the B type.
        /// </summary>
        public EFRespuesta FacturaB_Cta_de_Vta_y_Liquido_prod_A(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.FACTURAS_B_CTA_DE_VTA_Y_LIQUIDO_PROD_B, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion Compra_Bienes_Usados_Consumidor_Final
        /// <summary>
        /// Sends COMPROBANTE_COMPRA_BIENES_USADOS, with the same header fields as the other voucher
        /// types.
        /// </summary>
        public EFRespuesta Compra_Bienes_Usados_Consumidor_Final(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.COMPROBANTE_COMPRA_BIENES_USADOS, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion FacturaM
        /// <summary>
        /// Type M vouchers follow the same flow. Their numbering series is separate from types A, B
        /// and C.
        /// </summary>
        public EFRespuesta FacturaM(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.FACTURA_M, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion NotaDebitoM
        public EFRespuesta NotaDebitoM(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_DEBITO_M, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion NotaDeCreditoM
        public EFRespuesta NotaDeCreditoM(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_CREDITO_M, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion ReciboM
        public EFRespuesta ReciboM(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.RECIBO_M, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion FacturaDeCreditoElectronicaMiPyMEsA
        /// <summary>
        /// The MiPyMEs methods differ only in the enum. Any extra data for these types has to
        /// arrive through the header's optional or associated lists.
        /// </summary>
        public EFRespuesta FacturaDeCreditoElectronicaMiPyMEsA(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.FACTURA_CREDITO_ELECTRONICA_MiPyMEs_A, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion NotaDeDebitoElectronicaMiPyMEsA
        public EFRespuesta NotaDeDebitoElectronicaMiPyMEsA(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_DEBITO_ELECTRONICA_MiPyMEs_A, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion NotaDeCreditoElectronicaMiPyMEsA
        /// <summary>
        /// Sends the MiPyMEs A credit note type. Associated vouchers, if any, come from
        /// ListCbreAsociados.
        /// </summary>
        public EFRespuesta NotaDeCreditoElectronicaMiPyMEsA(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_CREDITO_ELECTRONICA_MiPyMEs_A, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion FacturaDeCreditoElectronicaMiPyMEsB
        public EFRespuesta FacturaDeCreditoElectronicaMiPyMEsB(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.FACTURA_CREDITO_ELECTRONICA_MiPyMEs_B, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion NotaDeDebitoElectronicaMiPyMEsB
        public EFRespuesta NotaDeDebitoElectronicaMiPyMEsB(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_DEBITO_ELECTRONICA_MiPyMEs_B, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion NotaDeCreditoElectronicaMiPyMEsB
        public EFRespuesta NotaDeCreditoElectronicaMiPyMEsB(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_CREDITO_ELECTRONICA_MiPyMEs_B, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion FacturaDeCreditoElectronicaMiPyMEsC
        /// <summary>
        /// Sends the MiPyMEs C invoice type through operacionComprobante like every other public
        /// voucher method.
        /// </summary>
        public EFRespuesta FacturaDeCreditoElectronicaMiPyMEsC(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.FACTURA_CREDITO_ELECTRONICA_MiPyMEs_C, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion NotaDeDebitoElectronicaMiPyMEsC
        public EFRespuesta NotaDeDebitoElectronicaMiPyMEsC(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_DEBITO_ELECTRONICA_MiPyMEs_C, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #region Operacion NotaDeCreditoElectronicaMiPyMEsC
        /// <summary>
        /// The last voucher method. The response comes back filled either by the service reply or
        /// by one of the local error paths.
        /// </summary>
        public EFRespuesta NotaDeCreditoElectronicaMiPyMEsC(HeaderFactura hfactura)
        {
            EFRespuesta eftRespuesta = new EFRespuesta();
            operacionComprobante(TIPOS_COMPROBANTES.NOTA_CREDITO_ELECTRONICA_MiPyMEs_C, hfactura, eftRespuesta);
            return eftRespuesta;
        }
        #endregion

        #endregion
    }
}
