/*
 * Lists the voucher types by the service's codes, grouped by letter: A from 1 to 5, B from 6 to
 * 10, C from 11 to 15 with no 14, then special and MiPyMEs codes from 34 up. No member is 0, so
 * the default value of a field of this type, such as an unset CbteAsociado.Tipo, names no voucher.
 */
namespace WSFEV1
{
    /// <summary>
    /// Voucher types. The values are the service's codes, because they are sent as (int).
    /// </summary>
    public enum TIPOS_COMPROBANTES
    {
        FACTURA_A = 1,
        NOTA_DE_DEBITO_A = 2,
        NOTA_DE_CREDITO_A = 3,
        RECIBO_A = 4,
        NOTA_DE_VENTA_A = 5,
        FACTURA_B = 6,
        NOTA_DE_DEBITO_B = 7,
        NOTA_DE_CREDITO_B = 8,
        RECIBO_B = 9,
        NOTA_DE_VENTA_B = 10,
        FACTURA_C = 11,
        NOTA_DE_DEBITO_C = 12,
        NOTA_DE_CREDITO_C = 13,
        RECIBO_C = 15,
        FACTURAS_A_RgNro_1415 = 34,
        FACTURAS_B_RgNro_1415 = 35,
        /// <summary>Other A vouchers of RG 1415.</summary>
        FACTURAS_C_RgNro_1415 = 39,
        /// <summary>Other B vouchers of RG 1415.</summary>
        NOTAS_DE_DEBITO_C_RgNro_1415 = 40,
        COMPROBANTE_COMPRA_BIENES_USADOS = 49,
        FACTURA_M = 51,
        NOTA_DEBITO_M = 52,
        NOTA_CREDITO_M = 53,
        RECIBO_M = 54,
        FACTURAS_A_CTA_DE_VTA_Y_LIQUIDO_PROD_A = 60,
        FACTURAS_B_CTA_DE_VTA_Y_LIQUIDO_PROD_B = 61,
        /// <summary>
        /// MiPyMEs codes step by five per letter: A starts at 201, B at 206 and C at 211.
        /// </summary>
        FACTURA_CREDITO_ELECTRONICA_MiPyMEs_A = 201,
        NOTA_DEBITO_ELECTRONICA_MiPyMEs_A = 202,
        NOTA_CREDITO_ELECTRONICA_MiPyMEs_A = 203,
        FACTURA_CREDITO_ELECTRONICA_MiPyMEs_B = 206,
        NOTA_DEBITO_ELECTRONICA_MiPyMEs_B = 207,
        NOTA_CREDITO_ELECTRONICA_MiPyMEs_B = 208,
        FACTURA_CREDITO_ELECTRONICA_MiPyMEs_C = 211,
        NOTA_DEBITO_ELECTRONICA_MiPyMEs_C = 212,
        NOTA_CREDITO_ELECTRONICA_MiPyMEs_C = 213
    }
}
