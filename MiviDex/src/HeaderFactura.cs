/*
 * Carries one voucher's buyer data, dates, totals, currency and detail lists as plain properties
 * whose setters check nothing. validated() is the only logic, and a caller can use it as a gate
 * before the data is turned into a voucher. It checks only that values are present, not their
 * format or range, nor whether the totals add up.
 */
using System.Collections.Generic;
using WSFEV1;

namespace MiviDex
{
    /// <summary>
    /// The caller's data for one voucher. Codes are raw integers, converted to the service enums
    /// when the voucher is built. The lists stay null until the caller sets them.
    /// </summary>
    public class HeaderFactura
    {
        /// <summary>
        /// Neither the voucher number nor DocNroComprador is checked by validated(), so 0 passes
        /// for both.
        /// </summary>
        private long _NroFactura;
        public long NroFactura
        {
            get { return _NroFactura; }
            set { _NroFactura = value; }
        }

        private long _DocNroComprador;
        public long DocNroComprador
        {
            get { return _DocNroComprador; }
            set { _DocNroComprador = value; }
        }

        /// <summary>
        /// Raw document-type code; validated() rejects only 0, so a code outside TIPOS_DOCUMENTOS,
        /// such as 1, still passes.
        /// </summary>
        private int _DocTipo;
        public int DocTipo
        {
            get { return _DocTipo; }
            set { _DocTipo = value; }
        }

        /// <summary>
        /// Raw concept code: validated() rejects 0 and asks for the three service dates when it is
        /// 2 or 3; any other nonzero value, such as 4, passes with no date check.
        /// </summary>
        private int _Concepto;
        public int Concepto
        {
            get { return _Concepto; }
            set { _Concepto = value; }
        }

        /// <summary>
        /// Held as an int, whereas Comprobante.MonId is a string.
        /// </summary>
        private int _MonId;
        public int MonId
        {
            get { return _MonId; }
            set { _MonId = value; }
        }

        /// <summary>
        /// Dates are strings; validated() only tests them for null or empty, so a malformed date
        /// passes.
        /// </summary>
        private string _CbteFch;
        public string CbteFch
        {
            get { return _CbteFch; }
            set { _CbteFch = value; }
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
        /// None of the totals is checked, and nothing here confirms that ImpTotal equals the sum of
        /// the others.
        /// </summary>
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

        private double _ImpTrib;
        public double ImpTrib
        {
            get { return _ImpTrib; }
            set { _ImpTrib = value; }
        }

        private double _ImpIVA;
        public double ImpIVA
        {
            get { return _ImpIVA; }
            set { _ImpIVA = value; }
        }

        /// <summary>
        /// validated() rejects only an exact 0.0, so a negative or tiny rate such as 0.0001 passes.
        /// </summary>
        private double _MonCotiz;
        public double MonCotiz
        {
            get { return _MonCotiz; }
            set { _MonCotiz = value; }
        }

        /// <summary>
        /// validated() does not inspect the lists, so null or empty lists pass.
        /// </summary>
        private List<EFTributo> _ListTributos;
        public List<EFTributo> ListTributos
        {
            get { return _ListTributos; }
            set { _ListTributos = value; }
        }

        private List<EFIva> _ListIva;
        public List<EFIva> ListIva
        {
            get { return _ListIva; }
            set { _ListIva = value; }
        }

        private List<EFOpcional> _ListOpcionales;
        public List<EFOpcional> ListOpcionales
        {
            get { return _ListOpcionales; }
            set { _ListOpcionales = value; }
        }

        private List<EFCbteAsociado> _ListCbreAsociados;
        public List<EFCbteAsociado> ListCbreAsociados
        {
            get { return _ListCbreAsociados; }
            set { _ListCbreAsociados = value; }
        }

        /// <summary>
        /// True when the fields that the service needs and that have no usable zero are filled:
        /// Concepto, DocTipo and MonCotiz, and for services (Concepto 2 or 3) the service dates and
        /// the payment due date.
        /// </summary>
        public bool validated()
        {
            // Trace: Concepto 1, DocTipo 80 and MonCotiz 1 pass this test, skip the next one, and
            // the method returns true.
            if (_Concepto == 0 || _DocTipo == 0 || _MonCotiz == 0)
            {
                return false;
            }
            // Trace: Concepto 2 with FchServDesde and FchServHasta set but FchVtoPago empty
            // returns false, even though every other field is filled.
            if (_Concepto == (int)TIPOS_CONCEPTOS.SERVICIOS || _Concepto == (int)TIPOS_CONCEPTOS.PRODUCTOS_Y_SERVICIOS)
            {
                return !string.IsNullOrEmpty(_FchServDesde) && !string.IsNullOrEmpty(_FchServHasta) && !string.IsNullOrEmpty(_FchVtoPago);
            }
            return true;
        }
    }
}
