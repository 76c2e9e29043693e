/*
 * Gathers the result of one request as settable fields: document type and number, voucher numbers
 * and range, CAE with its expiry, dates, result strings, observation, error and event codes with
 * messages, and a process id. The class performs no checks and ties no fields together, so
 * CantReg, CbteDesde and CbteHasta can disagree. Some fields start at "" or 0 while others have no
 * initializer, so an unset string may read as either empty or null depending on the field.
 */
namespace WSFEV1
{
    public class Respuesta
    {
        /// <summary>
        /// Fields from here down to _ResultadoDocumento have initializers, so their strings read ""
        /// rather than null before they are set.
        /// </summary>
        private string _Reproceso = "";

        private int _Concepto = 0;

        /// <summary>
        /// ErrCode, like EventCode, starts at 0, so an unset code cannot be told apart from one
        /// explicitly set to 0.
        /// </summary>
        private int _ErrCode = 0;

        private string _ErrMsg = "";

        private long _DocTipo = 0;

        /// <summary>
        /// The voucher range is held as strings while Cbte_nro is a long, so comparing the range
        /// with a voucher number needs a parse first.
        /// </summary>
        private string _CbteDesde = "";

        private string _CbteHasta = "";

        /// <summary>
        /// Dates here, in Fch_cbte and in CAEFchVto are kept as plain strings; no parsing or format
        /// check happens in this class.
        /// </summary>
        private string _FchProceso = "";

        private int _CantReg = 0;

        private long _DocNro = 0;

        private string _ResultadoDocumento = "";

        /// <summary>
        /// From this field to _EventMsg there is no initializer: numeric fields read 0 and string
        /// fields read null until assigned.
        /// </summary>
        private long _Cbte_nro;

        private long _Cuit;

        /// <summary>
        /// CAE stays null until set, so code reading it must allow for null as well as for an empty
        /// string.
        /// </summary>
        private string _CAE;

        private string _CAEFchVto;

        private int _Tipo_cbte;

        private int _Punto_vta;

        private string _Fch_cbte;

        private string _Resultado;

        private int _Cod_Obs;

        private string _Motivos_Obs;

        private int _EventCode;

        private string _EventMsg;

        /// <summary>
        /// Unlike the fields just above it, IdProceso starts as "", so it never reads null unless
        /// null is assigned.
        /// </summary>
        private string _IdProceso = "";

        public string ResultadoDocumento
        {
            set
            {
                _ResultadoDocumento = value;
            }
            get
            {
                return _ResultadoDocumento;
            }
        }

        public long DocNro
        {
            set
            {
                _DocNro = value;
            }
            get
            {
                return _DocNro;
            }
        }

        public int CantReg
        {
            set
            {
                _CantReg = value;
            }
            get
            {
                return _CantReg;
            }
        }

        public string FchProceso
        {
            set
            {
                _FchProceso = value;
            }
            get
            {
                return _FchProceso;
            }
        }

        public long Cbte_nro
        {
            set
            {
                _Cbte_nro = value;
            }
            get
            {
                return _Cbte_nro;
            }
        }

        public long Cuit
        {
            set
            {
                _Cuit = value;
            }
            get
            {
                return _Cuit;
            }
        }

        public string CAE
        {
            set
            {
                _CAE = value;
            }
            get
            {
                return _CAE;
            }
        }

        public int Tipo_cbte
        {
            set
            {
                _Tipo_cbte = value;
            }
            get
            {
                return _Tipo_cbte;
            }
        }

        public int Punto_vta
        {
            set
            {
                _Punto_vta = value;
            }
            get
            {
                return _Punto_vta;
            }
        }

        public string Fch_cbte
        {
            set
            {
                _Fch_cbte = value;
            }
            get
            {
                return _Fch_cbte;
            }
        }

        public string Resultado
        {
            set
            {
                _Resultado = value;
            }
            get
            {
                return _Resultado;
            }
        }

        public string Reproceso
        {
            set
            {
                _Reproceso = value;
            }
            get
            {
                return _Reproceso;
            }
        }

        public int Cod_Obs
        {
            set
            {
                _Cod_Obs = value;
            }
            get
            {
                return _Cod_Obs;
            }
        }

        public string Motivos_Obs
        {
            set
            {
                _Motivos_Obs = value;
            }
            get
            {
                return _Motivos_Obs;
            }
        }

        public int ErrCode
        {
            set
            {
                _ErrCode = value;
            }
            get
            {
                return _ErrCode;
            }
        }

        public string ErrMsg
        {
            set
            {
                _ErrMsg = value;
            }
            get
            {
                return _ErrMsg;
            }
        }

        public int EventCode
        {
            set
            {
                _EventCode = value;
            }
            get
            {
                return _EventCode;
            }
        }

        public string EventMsg
        {
            set
            {
                _EventMsg = value;
            }
            get
            {
                return _EventMsg;
            }
        }

        public int Concepto
        {
            set
            {
                _Concepto = value;
            }
            get
            {
                return _Concepto;
            }
        }

        public long DocTipo
        {
            set
            {
                _DocTipo = value;
            }
            get
            {
                return _DocTipo;
            }
        }

        public string CbteDesde
        {
            set
            {
                _CbteDesde = value;
            }
            get
            {
                return _CbteDesde;
            }
        }

        public string CbteHasta
        {
            set
            {
                _CbteHasta = value;
            }
            get
            {
                return _CbteHasta;
            }
        }

        public string CAEFchVto
        {
            set
            {
                _CAEFchVto = value;
            }
            get
            {
                return _CAEFchVto;
            }
        }

        public string IdProceso
        {
            set
            {
                _IdProceso = value;
            }
            get
            {
                return _IdProceso;
            }
        }
    }
}
