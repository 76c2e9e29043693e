/*
 * Holds one row of the voucher-type table, with an int Id like the service client's CbteTipo.Id,
 * and its description and validity dates as strings.
 */
namespace WSFEV1
{
    /// <summary>
    /// Describes one voucher type, as the service's table lists it.
    /// </summary>
    public class TipoComprobante
    {
        private int idField;
        public int Id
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
        /// The dates stay raw strings, and nothing here interprets a null or empty FechaHasta.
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
