/*
 * Holds one optional-type entry with a string id, a description and two date strings. The
 * properties are named Descripcion, FechaDesde and FechaHasta, which differs from TipoDocumento's
 * Desc, FchDesde and FchHasta, so code handling both types cannot share property names.
 */
namespace WSFEV1
{
    public class TipoOpcional
    {
        /// <summary>
        /// No initializers here, so all four values, Id included, read null until set.
        /// </summary>
        private string idField;

        private string descField;

        private string fchDesdeField;

        private string fchHastaField;

        public string Id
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

        public string Descripcion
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

        public string FechaDesde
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

        public string FechaHasta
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
