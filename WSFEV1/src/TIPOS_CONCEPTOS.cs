namespace WSFEV1
{
    /// <summary>
    /// What the voucher bills, with the service's codes.
    /// </summary>
    public enum TIPOS_CONCEPTOS
    {
        PRODUCTOS = 1,
        SERVICIOS = 2,
        PRODUCTOS_Y_SERVICIOS = 3
    }
}
