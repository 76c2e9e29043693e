/*
 * Holds one tax line as an identifier of the TIPOS_IVA enum plus two amounts, a base and an
 * amount, which callers fill through plain get/set properties.
 */
namespace WSFEV1
{
    public class Iva
    {
        private TIPOS_IVA _Id;
        private double _BaseImp = 0;
        /// <summary>
        /// Importe is stored as given; no setter derives it from BaseImp, so the two change only
        /// when each is assigned.
        /// </summary>
        private double _Importe = 0;

        public TIPOS_IVA Id
        {
            set
            {
                this._Id = value;
            }
            get
            {
                return this._Id;
            }
        }

        public double BaseImp
        {
            set
            {
                _BaseImp = value;
            }
            get
            {
                return _BaseImp;
            }
        }

        public double Importe
        {
            set
            {
                _Importe = value;
            }
            get
            {
                return _Importe;
            }
        }
    }
}
