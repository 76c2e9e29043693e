/*
 * Holds one tax line as a TIPOS_TRIBUTOS identifier, a description and three amounts: base, rate
 * and resulting amount. Each property simply stores and returns its field, so amounts start at 0
 * and the description at "".
 */
namespace WSFEV1
{
    public class Tributo
    {
        /// <summary>
        /// Starts at the enum's zero value, which an unset Tributo keeps.
        /// </summary>
        private TIPOS_TRIBUTOS _Id = 0;
        private string _Desc = "";
        private double _BaseImp = 0;
        private double _Alicuota = 0;
        private double _Importe = 0;

        public TIPOS_TRIBUTOS Id
        {
            set
            {
                _Id = value;
            }
            get
            {
                return _Id;
            }
        }

        public string Desc
        {
            set
            {
                _Desc = value;
            }
            get
            {
                return _Desc;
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

        public double Alicuota
        {
            set
            {
                _Alicuota = value;
            }
            get
            {
                return _Alicuota;
            }
        }

        /// <summary>
        /// Importe is never computed from BaseImp and Alicuota; changing either leaves Importe as
        /// last assigned, so callers must keep the three consistent themselves.
        /// </summary>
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
