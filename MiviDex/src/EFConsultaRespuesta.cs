namespace MiviDex
{
    /// <summary>
    /// Result of a query, with the same members as WSFEV1.ConsultaRespuesta.
    /// </summary>
    public class EFConsultaRespuesta : WSFEV1.ConsultaRespuesta
    {
    }
}
