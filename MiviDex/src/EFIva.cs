namespace MiviDex
{
    /// <summary>
    /// One VAT line. Id is the raw code, converted to WSFEV1.TIPOS_IVA when the voucher is built.
    /// </summary>
    public class EFIva
    {
        private int _Id;
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        private double _BaseImp;
        public double BaseImp
        {
            get { return _BaseImp; }
            set { _BaseImp = value; }
        }

        private double _Importe;
        public double Importe
        {
            get { return _Importe; }
            set { _Importe = value; }
        }
    }
}
