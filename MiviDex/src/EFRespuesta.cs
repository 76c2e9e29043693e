namespace MiviDex
{
    /// <summary>
    /// Result of a registration, with the same members as WSFEV1.Respuesta.
    /// </summary>
    public class EFRespuesta : WSFEV1.Respuesta
    {
    }
}
