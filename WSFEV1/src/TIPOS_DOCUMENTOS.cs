namespace WSFEV1
{
    /// <summary>
    /// Buyer document types, with the service's codes.
    /// </summary>
    public enum TIPOS_DOCUMENTOS
    {
        CUIT = 80,
        CUIL = 86,
        DNI = 96,
        CONSUMIDOR_FINAL = 99
    }
}
