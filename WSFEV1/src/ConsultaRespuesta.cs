/*
 * Holds the flattened answer to a voucher query: plain properties for the voucher's dates, amounts
 * and identifiers, plus one code and one message each for errors, events and observations. The
 * service's FECompConsultaResponse, by contrast, carries arrays of these. No member computes
 * anything; the class only stores values that a caller sets.
 */
namespace WSFEV1
{
    /// <summary>
    /// The service's answer to a voucher query. Texts stay null and numbers 0 when the answer does
    /// not carry them.
    /// </summary>
    public class ConsultaRespuesta
    {
        /// <summary>
        /// CodAutorizacion matches the field of the same name in FECompConsResponse.
        /// </summary>
        private string _CodAutorizacion;
        public string CodAutorizacion
        {
            get { return _CodAutorizacion; }
            set { _CodAutorizacion = value; }
        }

        private string _Resultado;
        public string Resultado
        {
            get { return _Resultado; }
            set { _Resultado = value; }
        }

        private string _EmisionTipo;
        public string EmisionTipo
        {
            get { return _EmisionTipo; }
            set { _EmisionTipo = value; }
        }

        private string _CbteFch;
        public string CbteFch
        {
            get { return _CbteFch; }
            set { _CbteFch = value; }
        }

        /// <summary>
        /// CbteTipo and DocTipo are ints here, not the enums that Comprobante uses.
        /// </summary>
        private int _CbteTipo;
        public int CbteTipo
        {
            get { return _CbteTipo; }
            set { _CbteTipo = value; }
        }

        /// <summary>
        /// Corresponds to DocNro in FECompConsResponse, under a different name.
        /// </summary>
        private long _DocNroComprador;
        public long DocNroComprador
        {
            get { return _DocNroComprador; }
            set { _DocNroComprador = value; }
        }

        private int _DocTipo;
        public int DocTipo
        {
            get { return _DocTipo; }
            set { _DocTipo = value; }
        }

        private string _FchServDesde;
        public string FchServDesde
        {
            get { return _FchServDesde; }
            set { _FchServDesde = value; }
        }

        private string _FchServHasta;
        public string FchServHasta
        {
            get { return _FchServHasta; }
            set { _FchServHasta = value; }
        }

        private string _FchVtoPago;
        public string FchVtoPago
        {
            get { return _FchVtoPago; }
            set { _FchVtoPago = value; }
        }

        /// <summary>
        /// Amounts are doubles, the same type that the service's query answer uses.
        /// </summary>
        private double _ImpIVA;
        public double ImpIVA
        {
            get { return _ImpIVA; }
            set { _ImpIVA = value; }
        }

        private double _ImpNeto;
        public double ImpNeto
        {
            get { return _ImpNeto; }
            set { _ImpNeto = value; }
        }

        private double _ImpOpEx;
        public double ImpOpEx
        {
            get { return _ImpOpEx; }
            set { _ImpOpEx = value; }
        }

        private double _ImpTotal;
        public double ImpTotal
        {
            get { return _ImpTotal; }
            set { _ImpTotal = value; }
        }

        private double _ImpTotConc;
        public double ImpTotConc
        {
            get { return _ImpTotConc; }
            set { _ImpTotConc = value; }
        }

        private double _ImpTrib;
        public double ImpTrib
        {
            get { return _ImpTrib; }
            set { _ImpTrib = value; }
        }

        /// <summary>
        /// FECompConsResponse has no IdProceso field, so this stays null unless a caller sets it.
        /// </summary>
        private string _IdProceso;
        public string IdProceso
        {
            get { return _IdProceso; }
            set { _IdProceso = value; }
        }

        private int _NroComprobante;
        public int NroComprobante
        {
            get { return _NroComprobante; }
            set { _NroComprobante = value; }
        }

        private int _PtoVta;
        public int PtoVta
        {
            get { return _PtoVta; }
            set { _PtoVta = value; }
        }

        /// <summary>
        /// Holds one error code and one message, while the service answer carries an Err array; an
        /// ErrorsCode of 0 cannot tell an absent error from a code of 0.
        /// </summary>
        private int _ErrorsCode;
        public int ErrorsCode
        {
            get { return _ErrorsCode; }
            set { _ErrorsCode = value; }
        }

        private string _ErrorsMsg;
        public string ErrorsMsg
        {
            get { return _ErrorsMsg; }
            set { _ErrorsMsg = value; }
        }

        /// <summary>
        /// Events follow the same single code and message shape as errors.
        /// </summary>
        private int _EventsCode;
        public int EventsCode
        {
            get { return _EventsCode; }
            set { _EventsCode = value; }
        }

        private string _EventsMsg;
        public string EventsMsg
        {
            get { return _EventsMsg; }
            set { _EventsMsg = value; }
        }

        /// <summary>
        /// Observarciones is an int paired with ObservacionesMsg, in the same shape as ErrorsCode
        /// and ErrorsMsg.
        /// </summary>
        private int _Observarciones;
        public int Observarciones
        {
            get { return _Observarciones; }
            set { _Observarciones = value; }
        }

        private string _ObservacionesMsg;
        public string ObservacionesMsg
        {
            get { return _ObservacionesMsg; }
            set { _ObservacionesMsg = value; }
        }

        /// <summary>
        /// FchVto and FchProceso are kept as strings, with no date parsing here.
        /// </summary>
        private string _FchVto;
        public string FchVto
        {
            get { return _FchVto; }
            set { _FchVto = value; }
        }

        private string _FchProceso;
        public string FchProceso
        {
            get { return _FchProceso; }
            set { _FchProceso = value; }
        }
    }
}
