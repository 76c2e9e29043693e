/*
 * Describes a currency by a text code and an exchange rate, and maps each TIPOS_MONEDAS value to
 * the code string kept in MonId. The two-argument constructor runs the enum through getIdFromEnumm
 * and stores the rate as passed. The MonId setter takes any string and skips that mapping, so a
 * code can also be set directly. Neither the rate nor the code is checked, so a zero or negative
 * rate is kept and read back unchanged.
 */
using WSFEV1;

namespace WSFEV1
{
    public class Moneda
    {
        private string _MonId = "";
        private double _Cotizacion = 0;

        public string MonId
        {
            set
            {
                _MonId = value;
            }
            get
            {
                return _MonId;
            }
        }

        public double Cotizacion
        {
            set
            {
                _Cotizacion = value;
            }
            get
            {
                return _Cotizacion;
            }
        }

        /// <summary>
        /// Sets the same values as the field initializers: an empty code and a rate of 0.
        /// </summary>
        public Moneda() 
        {
            _MonId = "";
            _Cotizacion = 0;
        }

        /// <summary>
        /// Example: new Moneda(TIPOS_MONEDAS.EURO, 1.1) stores MonId "060" and Cotizacion 1.1; an
        /// enum value with no case below leaves MonId empty instead of throwing.
        /// </summary>
        public Moneda(WSFEV1.TIPOS_MONEDAS Id, double Cotizacion)
        {
            _MonId = getIdFromEnumm(Id);
            _Cotizacion = Cotizacion;
        }

        /// <summary>
        /// Maps with one switch of 50 cases, in no sorted order, so finding a code means reading
        /// the whole switch. PES and DOL are letter codes; every other case returns three digits
        /// kept as text, which preserves leading zeros such as "002". No two cases return the same
        /// string, so each listed code points back to one enum value.
        /// </summary>
        public static string getIdFromEnumm(WSFEV1.TIPOS_MONEDAS id)
        {
            switch (id)
            {
                case WSFEV1.TIPOS_MONEDAS.PESOS_ARGENTINOS:
                    return "PES";

                case WSFEV1.TIPOS_MONEDAS.DOLAR_ESTADOUNIDENSE:
                    return "DOL";

                case WSFEV1.TIPOS_MONEDAS.DOLAR_LIBRE_EEUU:
                    return "002";

                case WSFEV1.TIPOS_MONEDAS.FLORINES_HOLANDESES:
                    return "007";

                case WSFEV1.TIPOS_MONEDAS.PESOS_MEJICANOS:
                    return "010";

                case WSFEV1.TIPOS_MONEDAS.PESOS_URUGUAYOS:
                    return "011";

                case WSFEV1.TIPOS_MONEDAS.CORONAS_DANESAS:
                    return "014";

                case WSFEV1.TIPOS_MONEDAS.CORONAS_NORUEGAS:
                    return "015";

                case WSFEV1.TIPOS_MONEDAS.CORONAS_SUECAS:
                    return "016";

                case WSFEV1.TIPOS_MONEDAS.DOLAR_CANADIENSE:
                    return "018";

                case WSFEV1.TIPOS_MONEDAS.YENS:
                    return "019";

                case WSFEV1.TIPOS_MONEDAS.LIBRA_ESTERLINA:
                    return "021";

                case WSFEV1.TIPOS_MONEDAS.BOLIVAR_VENEZOLANO:
                    return "023";

                case WSFEV1.TIPOS_MONEDAS.CORONA_CHECA:
                    return "024";

                case WSFEV1.TIPOS_MONEDAS.DINAR_YUGOSLAVO:
                    return "025";

                case WSFEV1.TIPOS_MONEDAS.DOLAR_AUSTRALIANO:
                    return "026";

                case WSFEV1.TIPOS_MONEDAS.DRACMA_GRIEGO:
                    return "027";

                case WSFEV1.TIPOS_MONEDAS.FLORIN_ANTILLAS_HOLANDESAS:
                    return "028";

                case WSFEV1.TIPOS_MONEDAS.GUARANI:
                    return "029";

                case WSFEV1.TIPOS_MONEDAS.PESO_BOLIVIANO:
                    return "031";

                case WSFEV1.TIPOS_MONEDAS.PESO_COLOMBIANO:
                    return "032";

                case WSFEV1.TIPOS_MONEDAS.PESO_CHILENO:
                    return "033";

                case WSFEV1.TIPOS_MONEDAS.RAND_SUDAFRICANO:
                    return "034";

                case WSFEV1.TIPOS_MONEDAS.SUCRE_ECUATORIANO:
                    return "036";

                case WSFEV1.TIPOS_MONEDAS.DOLAR_DE_HONG_KONG:
                    return "051";

                case WSFEV1.TIPOS_MONEDAS.DOLAR_DE_SINGAPUR:
                    return "052";

                case WSFEV1.TIPOS_MONEDAS.DOLAR_DE_JAMAICA:
                    return "053";

                case WSFEV1.TIPOS_MONEDAS.DOLAR_DE_TAIWAN:
                    return "054";

                case WSFEV1.TIPOS_MONEDAS.QUETZAL_GUATEMALTECO:
                    return "055";

                case WSFEV1.TIPOS_MONEDAS.FORINT_HUNGRIA:
                    return "056";

                case WSFEV1.TIPOS_MONEDAS.BAHT_TAILANDIA:
                    return "057";

                case WSFEV1.TIPOS_MONEDAS.DINAR_KUWAITI:
                    return "059";

                // Cases from here on are out of numeric order; REAL returns "012" even though it
                // is placed after "059".
                case WSFEV1.TIPOS_MONEDAS.REAL:
                    return "012";

                case WSFEV1.TIPOS_MONEDAS.SHEKEL_ISRAEL:
                    return "030";

                case WSFEV1.TIPOS_MONEDAS.NUEVO_SOL_PERUANO:
                    return "035";

                case WSFEV1.TIPOS_MONEDAS.EURO:
                    return "060";

                case WSFEV1.TIPOS_MONEDAS.LEI_RUMANO:
                    return "040";

                case WSFEV1.TIPOS_MONEDAS.PESO_DOMINICANO:
                    return "042";

                case WSFEV1.TIPOS_MONEDAS.BALBOAS_PANAMENAS:
                    return "043";

                case WSFEV1.TIPOS_MONEDAS.CORDOBA_NICARAGUENSE:
                    return "044";

                case WSFEV1.TIPOS_MONEDAS.DIRHAM_MARROQUI:
                    return "045";

                case WSFEV1.TIPOS_MONEDAS.LIBRA_EGIPCIA:
                    return "046";

                case WSFEV1.TIPOS_MONEDAS.RIYAL_SAUDITA:
                    return "047";

                case WSFEV1.TIPOS_MONEDAS.ZLOTY_POLACO:
                    return "061";

                case WSFEV1.TIPOS_MONEDAS.RUPIA_HINDU:
                    return "062";

                case WSFEV1.TIPOS_MONEDAS.LEMPIRA_HONDURENA:
                    return "063";

                case WSFEV1.TIPOS_MONEDAS.YUAN_REP_POP_CHINA:
                    return "064";

                case WSFEV1.TIPOS_MONEDAS.FRANCO_SUIZO:
                    return "009";
 
                case WSFEV1.TIPOS_MONEDAS.DERECHOS_ESPECIALES_DE_GIRO:
                    return "041";

                case WSFEV1.TIPOS_MONEDAS.GRAMOS_DE_ORO_FINO:
                    return "049";

                // Any value not listed, including an integer cast to the enum, yields an empty
                // string instead of an exception, so callers must check for "" to catch an
                // unmapped currency.
                default:
                    return "";
            }
        }
    }
}
