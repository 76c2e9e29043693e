/*
 * Holds one document-type entry as an integer id, a description and two date strings, through
 * get/set properties over private fields. No field has an initializer, so Id reads 0 and the three
 * strings read null until assigned.
 */
namespace WSFEV1
{
    public class TipoDocumento
    {
        private int idField;

        private string descField;

        private string fchDesdeField;

        private string fchHastaField;

        public int Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        public string Desc
        {
            get
            {
                return this.descField;
            }
            set
            {
                this.descField = value;
            }
        }

        /// <summary>
        /// Both dates are kept as strings; nothing here parses them or checks that FchDesde comes
        /// before FchHasta.
        /// </summary>
        public string FchDesde
        {
            get
            {
                return this.fchDesdeField;
            }
            set
            {
                this.fchDesdeField = value;
            }
        }

        public string FchHasta
        {
            get
            {
                return this.fchHastaField;
            }
            set
            {
                this.fchHastaField = value;
            }
        }
    }
}
