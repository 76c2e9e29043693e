namespace WSFEV1
{
    /// <summary>
    /// Other taxes, with the service's codes.
    /// </summary>
    public enum TIPOS_TRIBUTOS
    {
        IMPUESTOS_NACIONALES = 1,
        IMPUESTOS_PROVINCIALES = 2,
        IMPUESTOS_MUNICIPALES = 3,
        IMPUESTOS_INTERNOS = 4,
        OTROS = 99
    }
}
