namespace MiviDex
{
    /// <summary>
    /// One optional field, copied to WSFEV1.Opcional without conversion.
    /// </summary>
    public class EFOpcional
    {
        private string _Id;
        public string Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        private string _Valor;
        public string Valor
        {
            get { return _Valor; }
            set { _Valor = value; }
        }
    }
}
