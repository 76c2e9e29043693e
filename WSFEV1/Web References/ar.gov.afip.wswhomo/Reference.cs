/*
 * Defines a SOAP client plus the plain data classes that XmlSerializer maps to and from the
 * request and response elements. Each client method posts one operation to the electronic-voucher
 * service and casts the first returned object to the matching response type. Every operation sends
 * FEAuthRequest as its first argument. The registration call sends a FECAERequest, made of one
 * shared header and an array of details, and gets back a FECAEResponse with a result for each
 * detail. Public field names and method parameter names become XML element names, so renaming one
 * changes what is sent or read.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace WSFEV1.ar.gov.afip.wswhomo
{
    /// <summary>
    /// Client of the WSFEv1 service (SOAP 1.1, document/literal wrapped), written by hand with only
    /// the operations, types and members that FacturaElectronicaV1 uses.
    /// </summary>
    [WebServiceBinding(Name = "ServiceSoap", Namespace = Service.NS)]
    public class Service : SoapHttpClientProtocol
    {
        /// <summary>
        /// Used as the binding namespace, as the prefix of every SOAPAction and as the request and
        /// response namespace, so FECAESolicitar's action is this value followed by FECAESolicitar.
        /// </summary>
        public const string NS = "http://ar.gov.afip.dif.FEV1/";

        [SoapDocumentMethod(NS + "FECAESolicitar", RequestNamespace = NS, ResponseNamespace = NS)]
        public FECAEResponse FECAESolicitar(FEAuthRequest Auth, FECAERequest FeCAEReq)
        {
            // Invoke serializes the arguments in order under the parameter names Auth and
            // FeCAEReq. It returns an object array whose element 0 is the deserialized result, and
            // a SOAP fault surfaces as a SoapException rather than as a return value.
            return (FECAEResponse)Invoke("FECAESolicitar", new object[] { Auth, FeCAEReq })[0];
        }

        [SoapDocumentMethod(NS + "FECompUltimoAutorizado", RequestNamespace = NS, ResponseNamespace = NS)]
        public FERecuperaLastCbteResponse FECompUltimoAutorizado(FEAuthRequest Auth, int PtoVta, int CbteTipo)
        {
            // PtoVta and CbteTipo go out as plain ints, and the answer's CbteNro is an int too.
            return (FERecuperaLastCbteResponse)Invoke("FECompUltimoAutorizado", new object[] { Auth, PtoVta, CbteTipo })[0];
        }

        [SoapDocumentMethod(NS + "FECompConsultar", RequestNamespace = NS, ResponseNamespace = NS)]
        public FECompConsultaResponse FECompConsultar(FEAuthRequest Auth, FECompConsultaReq FeCompConsReq)
        {
            return (FECompConsultaResponse)Invoke("FECompConsultar", new object[] { Auth, FeCompConsReq })[0];
        }

        [SoapDocumentMethod(NS + "FEParamGetTiposCbte", RequestNamespace = NS, ResponseNamespace = NS)]
        public CbteTipoResponse FEParamGetTiposCbte(FEAuthRequest Auth)
        {
            // This call and the following parameter-table calls take only Auth, except
            // FEParamGetCotizacion and FEParamGetCondicionIvaReceptor, which add string arguments.
            return (CbteTipoResponse)Invoke("FEParamGetTiposCbte", new object[] { Auth })[0];
        }

        [SoapDocumentMethod(NS + "FEParamGetTiposDoc", RequestNamespace = NS, ResponseNamespace = NS)]
        public DocTipoResponse FEParamGetTiposDoc(FEAuthRequest Auth)
        {
            return (DocTipoResponse)Invoke("FEParamGetTiposDoc", new object[] { Auth })[0];
        }

        [SoapDocumentMethod(NS + "FEParamGetTiposMonedas", RequestNamespace = NS, ResponseNamespace = NS)]
        public MonedaResponse FEParamGetTiposMonedas(FEAuthRequest Auth)
        {
            return (MonedaResponse)Invoke("FEParamGetTiposMonedas", new object[] { Auth })[0];
        }

        [SoapDocumentMethod(NS + "FEParamGetTiposIva", RequestNamespace = NS, ResponseNamespace = NS)]
        public IvaTipoResponse FEParamGetTiposIva(FEAuthRequest Auth)
        {
            return (IvaTipoResponse)Invoke("FEParamGetTiposIva", new object[] { Auth })[0];
        }

        [SoapDocumentMethod(NS + "FEParamGetTiposTributos", RequestNamespace = NS, ResponseNamespace = NS)]
        public FETributoResponse FEParamGetTiposTributos(FEAuthRequest Auth)
        {
            return (FETributoResponse)Invoke("FEParamGetTiposTributos", new object[] { Auth })[0];
        }

        [SoapDocumentMethod(NS + "FEParamGetTiposOpcional", RequestNamespace = NS, ResponseNamespace = NS)]
        public OpcionalTipoResponse FEParamGetTiposOpcional(FEAuthRequest Auth)
        {
            return (OpcionalTipoResponse)Invoke("FEParamGetTiposOpcional", new object[] { Auth })[0];
        }

        [SoapDocumentMethod(NS + "FEParamGetCotizacion", RequestNamespace = NS, ResponseNamespace = NS)]
        public FECotizacionResponse FEParamGetCotizacion(FEAuthRequest Auth, string MonId, string FchCotiz)
        {
            return (FECotizacionResponse)Invoke("FEParamGetCotizacion", new object[] { Auth, MonId, FchCotiz })[0];
        }

        [SoapDocumentMethod(NS + "FEParamGetCondicionIvaReceptor", RequestNamespace = NS, ResponseNamespace = NS)]
        public CondicionIvaReceptorResponse FEParamGetCondicionIvaReceptor(FEAuthRequest Auth, string ClaseCmp)
        {
            return (CondicionIvaReceptorResponse)Invoke("FEParamGetCondicionIvaReceptor", new object[] { Auth, ClaseCmp })[0];
        }
    }

    /// <summary>
    /// Cuit is a long here, while IEFactura's setup methods take the CUIT as a string.
    /// </summary>
    public class FEAuthRequest { public string Token; public string Sign; public long Cuit; }

    /// <summary>
    /// Err, Evt and Obs share one shape but are separate types, so a value of one cannot be
    /// assigned to another.
    /// </summary>
    public class Err { public int Code; public string Msg; }

    public class Evt { public int Code; public string Msg; }

    public class Obs { public int Code; public string Msg; }

    /// <summary>
    /// Only the header carries PtoVta and CbteTipo, so every detail in one request shares them.
    /// </summary>
    public class FECAERequest { public FECAECabRequest FeCabReq; public FECAEDetRequest[] FeDetReq; }

    public class FECAECabRequest { public int CantReg; public int PtoVta; public int CbteTipo; }

    public class FECAEDetRequest
    {
        /// <summary>
        /// A detail holds a number range, CbteDesde to CbteHasta, rather than one voucher number.
        /// </summary>
        public int Concepto; public int DocTipo; public long DocNro; public long CbteDesde; public long CbteHasta; public string CbteFch;
        public double ImpTotal; public double ImpTotConc; public double ImpNeto; public double ImpOpEx; public double ImpTrib; public double ImpIVA;
        public string FchServDesde; public string FchServHasta; public string FchVtoPago; public string MonId; public double MonCotiz;
        /// <summary>
        /// CondicionIVAReceptorId is sent as 0 when unset, since an int field cannot be null.
        /// </summary>
        public string CanMisMonExt; public int CondicionIVAReceptorId;
        /// <summary>
        /// XmlSerializer omits a null array field from the element, so an absent list sends nothing
        /// rather than an empty element.
        /// </summary>
        public CbteAsoc[] CbtesAsoc; public Tributo[] Tributos; public AlicIva[] Iva; public Opcional[] Opcionales;
    }

    public class CbteAsoc { public int Tipo; public int PtoVta; public long Nro; public string Cuit; public string CbteFch; }

    /// <summary>
    /// Id is a short here, whereas EFTributo.Id is an int, so any int code placed here must fit in
    /// -32768 to 32767.
    /// </summary>
    public class Tributo { public short Id; public string Desc; public double BaseImp; public double Alic; public double Importe; }

    public class AlicIva { public int Id; public double BaseImp; public double Importe; }

    public class Opcional { public string Id; public string Valor; }

    /// <summary>
    /// Errors and Events sit at the top level, while each FECAEDetResponse has its own Resultado
    /// and Observaciones.
    /// </summary>
    public class FECAEResponse { public FECAECabResponse FeCabResp; public FECAEDetResponse[] FeDetResp; public Evt[] Events; public Err[] Errors; }

    public class FECAECabResponse { public long Cuit; public int PtoVta; public int CbteTipo; public string FchProceso; public string Resultado; public string Reproceso; }

    public class FECAEDetResponse { public int Concepto; public int DocTipo; public string CbteFch; public string Resultado; public Obs[] Observaciones; public string CAE; public string CAEFchVto; }

    /// <summary>
    /// CbteNro is an int, while IEFactura.getUltimoComprobanteRegistrado returns a long.
    /// </summary>
    public class FERecuperaLastCbteResponse { public int CbteNro; public Err[] Errors; }

    public class FECompConsultaReq { public int CbteTipo; public long CbteNro; public int PtoVta; }

    public class FECompConsultaResponse { public FECompConsResponse ResultGet; public Err[] Errors; public Evt[] Events; }

    /// <summary>
    /// A query answer carries CodAutorizacion and FchVto, but no Concepto, MonId or MonCotiz.
    /// </summary>
    public class FECompConsResponse
    {
        public int DocTipo; public long DocNro; public string CbteFch; public double ImpTotal; public double ImpTotConc; public double ImpNeto;
        public double ImpOpEx; public double ImpTrib; public double ImpIVA; public string FchServDesde; public string FchServHasta; public string FchVtoPago;
        public string Resultado; public string CodAutorizacion; public string EmisionTipo; public string FchVto; public string FchProceso;
        public Obs[] Observaciones; public int PtoVta; public int CbteTipo;
    }

    public class CbteTipoResponse { public CbteTipo[] ResultGet; public Err[] Errors; }

    public class CbteTipo { public int Id; public string Desc; public string FchDesde; public string FchHasta; }

    public class DocTipoResponse { public DocTipo[] ResultGet; public Err[] Errors; }

    public class DocTipo { public int Id; public string Desc; public string FchDesde; public string FchHasta; }

    public class MonedaResponse { public Moneda[] ResultGet; public Err[] Errors; }

    public class Moneda { public string Id; public string Desc; public string FchDesde; public string FchHasta; }

    public class IvaTipoResponse { public IvaTipo[] ResultGet; public Err[] Errors; }

    /// <summary>
    /// IvaTipo.Id is a string, while AlicIva.Id and TIPOS_IVA use int codes.
    /// </summary>
    public class IvaTipo { public string Id; public string Desc; public string FchDesde; public string FchHasta; }

    public class FETributoResponse { public TributoTipo[] ResultGet; public Err[] Errors; }

    /// <summary>
    /// TributoTipo.Id is a short, the same type as Tributo.Id.
    /// </summary>
    public class TributoTipo { public short Id; public string Desc; public string FchDesde; public string FchHasta; }

    public class OpcionalTipoResponse { public OpcionalTipo[] ResultGet; public Err[] Errors; }

    public class OpcionalTipo { public string Id; public string Desc; public string FchDesde; public string FchHasta; }

    /// <summary>
    /// ResultGet here is a single Cotizacion, not an array as in the other parameter responses.
    /// </summary>
    public class FECotizacionResponse { public Cotizacion ResultGet; public Err[] Errors; }

    public class Cotizacion { public string MonId; public double MonCotiz; public string FchCotiz; }

    public class CondicionIvaReceptorResponse { public CondicionIvaReceptor[] ResultGet; public Err[] Errors; }

    public class CondicionIvaReceptor { public int Id; public string Desc; public string Cmp_Clase; }
}
