/*
 * Holds the reference as five plain properties that check nothing, so each value, including a null
 * Cuit or CbteFch, is kept as given.
 */
namespace WSFEV1
{
    /// <summary>
    /// A voucher that this one refers to, such as the invoice of a credit note.
    /// </summary>
    public class CbteAsociado
    {
        /// <summary>
        /// Typed as the enum, unlike the int Tipo of MiviDex.IEFCbteAsociado, so an int code needs
        /// a cast, which succeeds even for a code with no named member.
        /// </summary>
        private TIPOS_COMPROBANTES _Tipo;
        public TIPOS_COMPROBANTES Tipo
        {
            get { return _Tipo; }
            set { _Tipo = value; }
        }

        private int _PtoVta;
        public int PtoVta
        {
            get { return _PtoVta; }
            set { _PtoVta = value; }
        }

        private long _Nro;
        public long Nro
        {
            get { return _Nro; }
            set { _Nro = value; }
        }

        private string _Cuit;
        public string Cuit
        {
            get { return _Cuit; }
            set { _Cuit = value; }
        }

        private string _CbteFch;
        public string CbteFch
        {
            get { return _CbteFch; }
            set { _CbteFch = value; }
        }
    }
}
