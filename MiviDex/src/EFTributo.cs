namespace MiviDex
{
    /// <summary>
    /// One other-tax line. Id is the raw code, converted to WSFEV1.TIPOS_TRIBUTOS when the voucher
    /// is built.
    /// </summary>
    public class EFTributo
    {
        private int _Id;
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        private string _Desc;
        public string Desc
        {
            get { return _Desc; }
            set { _Desc = value; }
        }

        private double _BaseImp;
        public double BaseImp
        {
            get { return _BaseImp; }
            set { _BaseImp = value; }
        }

        private double _Alicuota;
        public double Alicuota
        {
            get { return _Alicuota; }
            set { _Alicuota = value; }
        }

        private double _Importe;
        public double Importe
        {
            get { return _Importe; }
            set { _Importe = value; }
        }
    }
}
