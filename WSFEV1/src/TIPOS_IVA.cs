namespace WSFEV1
{
    /// <summary>
    /// VAT rates, with the service's codes.
    /// </summary>
    public enum TIPOS_IVA
    {
        IVA_0 = 3,
        IVA_10_5 = 4,
        IVA_21 = 5,
        IVA_27 = 6,
        IVA_5 = 8,
        IVA_2_5 = 9
    }
}
