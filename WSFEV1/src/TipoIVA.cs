/*
 * Holds one VAT-rate row. Its Id is a string, as in the service's IvaTipo, whereas TIPOS_IVA and
 * AlicIva use int codes, so comparing them needs a conversion.
 */
namespace WSFEV1
{
    /// <summary>
    /// Describes one VAT rate, as the service's table lists it.
    /// </summary>
    public class TipoIVA
    {
        private string idField;
        public string Id
        {
            get { return idField; }
            set { idField = value; }
        }

        private string descField;
        public string Descripcion
        {
            get { return descField; }
            set { descField = value; }
        }

        /// <summary>
        /// FechaDesde and FechaHasta stay unparsed strings.
        /// </summary>
        private string fchDesdeField;
        public string FechaDesde
        {
            get { return fchDesdeField; }
            set { fchDesdeField = value; }
        }

        private string fchHastaField;
        public string FechaHasta
        {
            get { return fchHastaField; }
            set { fchHastaField = value; }
        }
    }
}
