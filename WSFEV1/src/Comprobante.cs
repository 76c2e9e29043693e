/*
 * Holds one voucher with typed codes from the service enums, its amounts and dates, and four
 * detail lists. The add methods create a list on first use and append to it, so a caller can build
 * the details item by item. The list setters replace a whole list, and a later add appends to
 * whatever list is then set, or creates a fresh one if it was set to null. No member checks values
 * or totals.
 */
using System.Collections.Generic;

namespace WSFEV1
{
    /// <summary>
    /// One voucher to register or query. Moneda, when set, overrides MonId and MonCotiz. The lists
    /// stay null until the first item is added.
    /// </summary>
    public class Comprobante
    {
        private TIPOS_COMPROBANTES _CbteTipo;
        public TIPOS_COMPROBANTES CbteTipo
        {
            get { return _CbteTipo; }
            set { _CbteTipo = value; }
        }

        private long _NroComprobante;
        public long NroComprobante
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

        private long _DocNroComprador;
        public long DocNroComprador
        {
            get { return _DocNroComprador; }
            set { _DocNroComprador = value; }
        }

        /// <summary>
        /// Enum-typed fields default to 0, which is not a member of TIPOS_DOCUMENTOS or
        /// TIPOS_CONCEPTOS, so an unset DocTipo or Concepto holds a value that none of their names
        /// match.
        /// </summary>
        private TIPOS_DOCUMENTOS _DocTipo;
        public TIPOS_DOCUMENTOS DocTipo
        {
            get { return _DocTipo; }
            set { _DocTipo = value; }
        }

        private TIPOS_CONCEPTOS _Concepto;
        public TIPOS_CONCEPTOS Concepto
        {
            get { return _Concepto; }
            set { _Concepto = value; }
        }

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
        /// IdProceso has a counterpart in ConsultaRespuesta but none in the service's
        /// FECAEDetRequest.
        /// </summary>
        private string _IdProceso;
        public string IdProceso
        {
            get { return _IdProceso; }
            set { _IdProceso = value; }
        }

        /// <summary>
        /// MonId and CanMisMonExt are strings, as in FECAEDetRequest.
        /// </summary>
        private string _MonId;
        public string MonId
        {
            get { return _MonId; }
            set { _MonId = value; }
        }

        private string _CanMisMonExt;
        public string CanMisMonExt
        {
            get { return _CanMisMonExt; }
            set { _CanMisMonExt = value; }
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

        private double _MonCotiz;
        public double MonCotiz
        {
            get { return _MonCotiz; }
            set { _MonCotiz = value; }
        }

        /// <summary>
        /// Defaults to 0 and is not checked here.
        /// </summary>
        private int _CondicionIVAReceptorId;
        public int CondicionIVAReceptorId
        {
            get { return _CondicionIVAReceptorId; }
            set { _CondicionIVAReceptorId = value; }
        }

        /// <summary>
        /// Moneda is null until set.
        /// </summary>
        private Moneda _Moneda;
        public Moneda Moneda
        {
            get { return _Moneda; }
            set { _Moneda = value; }
        }

        /// <summary>
        /// A public setter lets a caller replace or null any list directly, bypassing the add
        /// methods.
        /// </summary>
        private List<Iva> _ListIva;
        public List<Iva> ListIva
        {
            get { return _ListIva; }
            set { _ListIva = value; }
        }

        private List<Opcional> _ListOpcionales;
        public List<Opcional> ListOpcionales
        {
            get { return _ListOpcionales; }
            set { _ListOpcionales = value; }
        }

        private List<Tributo> _ListTributos;
        public List<Tributo> ListTributos
        {
            get { return _ListTributos; }
            set { _ListTributos = value; }
        }

        private List<CbteAsociado> _ListCbreAsociados;
        public List<CbteAsociado> ListCbreAsociados
        {
            get { return _ListCbreAsociados; }
            set { _ListCbreAsociados = value; }
        }

        /// <summary>
        /// Trace: on a new Comprobante the first call creates the list and leaves Count at 1, and a
        /// second call makes it 2; duplicate and null items are appended as given.
        /// </summary>
        public void addIvaAlicuota(Iva item)
        {
            if (_ListIva == null)
            {
                _ListIva = new List<Iva>();
            }
            _ListIva.Add(item);
        }

        /// <summary>
        /// Same lazy pattern as addIvaAlicuota, applied to the optional-field list.
        /// </summary>
        public void addOpcionales(Opcional item)
        {
            if (_ListOpcionales == null)
            {
                _ListOpcionales = new List<Opcional>();
            }
            _ListOpcionales.Add(item);
        }

        /// <summary>
        /// Creates the tax list on the first call, then appends; nothing checks for a repeated tax
        /// code.
        /// </summary>
        public void addTributos(Tributo item)
        {
            if (_ListTributos == null)
            {
                _ListTributos = new List<Tributo>();
            }
            _ListTributos.Add(item);
        }

        /// <summary>
        /// Appends to ListCbreAsociados, creating it first if it is null, so the list is non-null
        /// after any call.
        /// </summary>
        public void addCbteAsociado(CbteAsociado item)
        {
            if (_ListCbreAsociados == null)
            {
                _ListCbreAsociados = new List<CbteAsociado>();
            }
            _ListCbreAsociados.Add(item);
        }
    }
}
