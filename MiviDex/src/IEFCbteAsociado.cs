namespace MiviDex
{
    /// <summary>
    /// Reference to an earlier voucher, as EFCbteAsociado holds it.
    /// </summary>
    public interface IEFCbteAsociado
    {
        int Tipo { get; set; }
        int PtoVta { get; set; }
        long Nro { get; set; }
        string Cuit { get; set; }
        string CbteFch { get; set; }
    }
}
