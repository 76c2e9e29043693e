/*
 * Holds one optional item as an id and a value, both strings that start empty and are stored
 * exactly as assigned.
 */
namespace WSFEV1
{
    public class Opcional
    {
        private string _Id = "";
        private string _Valor = "";

        public string Id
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

        public string Valor
        {
            set
            {
                _Valor = value;
            }
            get
            {
                return _Valor;
            }
        }
    }
}
