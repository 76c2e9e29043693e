/*
 * Holds the fields of an associated voucher reference as plain settable properties, with no
 * validation, implementing IEFCbteAsociado.
 */
namespace MiviDex
{
    public class EFCbteAsociado : IEFCbteAsociado
    {
        private int _Tipo;
        public int Tipo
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

        /// <summary>
        /// Stored as long, wider than Tipo and PtoVta, which are int.
        /// </summary>
        private long _Nro;
        public long Nro
        {
            get { return _Nro; }
            set { _Nro = value; }
        }

        public string Cuit
        {
            get
            {
                return this.cuitField;
            }
            set
            {
                this.cuitField = value;
            }
        }

        private string cuitField;

        /// <summary>
        /// Kept as a string, with no date parsing or format check, so any text is accepted.
        /// </summary>
        private string _cbteFch;
        public string CbteFch
        {

            get { return _cbteFch; }
            set { _cbteFch = value; }
        }
    }
}
