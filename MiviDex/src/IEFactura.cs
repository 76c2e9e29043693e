/*
 * Declares what callers can do: set up with a CUIT and a point of sale, query a registered voucher
 * or the last number used for a type, and register a voucher through one method per voucher type.
 * The interface enforces no order of calls; any sequencing lives in the implementation.
 */
namespace MiviDex
{
    /// <summary>
    /// The public surface of EFactura, for callers that work through the interface.
    /// </summary>
    public interface IEFactura
    {
        string MessageError();
        string GetPathConfig();
        string GetSeccionesDisponibles();
        /// <summary>
        /// Both setup methods take the CUIT as a string, whereas the service's FEAuthRequest.Cuit
        /// is a long.
        /// </summary>
        bool Initialize(string cuit, int punto_vta);
        bool InitializeMultipleSecction(string cuit, int punto_vta);
        /// <summary>
        /// The voucher type is a raw int here, not the TIPOS_COMPROBANTES enum, and the number is a
        /// long.
        /// </summary>
        EFConsultaRespuesta consultarComprobante(int tipoComprobante, long nroComprobante);
        long getUltimoComprobanteRegistrado(int tipoComprobante);
        /// <summary>
        /// Every registration method takes the same HeaderFactura, which has no voucher-type field,
        /// so the type is chosen by which method is called; the same header can be sent through any
        /// of them.
        /// </summary>
        EFRespuesta FacturaA(HeaderFactura hfactura);
        EFRespuesta FacturaB(HeaderFactura hfactura);
        EFRespuesta NotasDeCreditoA(HeaderFactura hfactura);
        EFRespuesta NotasDeCreditoB(HeaderFactura hfactura);
        EFRespuesta NotasDeDebitoA(HeaderFactura hfactura);
        EFRespuesta NotasDeDebitoB(HeaderFactura hfactura);
        EFRespuesta RecibosA(HeaderFactura hfactura);
        EFRespuesta RecibosB(HeaderFactura hfactura);
        EFRespuesta NotasVentaContadoA(HeaderFactura hfactura);
        EFRespuesta NotasVentaContadoB(HeaderFactura hfactura);
        EFRespuesta FacturaC(HeaderFactura hfactura);
        EFRespuesta NotasDeCreditoC(HeaderFactura hfactura);
        EFRespuesta NotasDeDebitoC(HeaderFactura hfactura);
        EFRespuesta RecibosC(HeaderFactura hfactura);
        EFRespuesta FacturaA_CbtesA_AnexoI_RGNro_1415(HeaderFactura hfactura);
        EFRespuesta FacturaB_CbtesA_AnexoI_RGNro_1415(HeaderFactura hfactura);
        EFRespuesta FacturaA_Otros_Comprobantes_A_RGNro_1415(HeaderFactura hfactura);
        EFRespuesta FacturaB_Otros_Comprobantes_B_RGNro_1415(HeaderFactura hfactura);
        EFRespuesta FacturaA_Cta_de_Vta_y_Liquido_prod_A(HeaderFactura hfactura);
        EFRespuesta FacturaB_Cta_de_Vta_y_Liquido_prod_A(HeaderFactura hfactura);
        EFRespuesta Compra_Bienes_Usados_Consumidor_Final(HeaderFactura hfactura);
        EFRespuesta FacturaM(HeaderFactura hfactura);
        EFRespuesta NotaDebitoM(HeaderFactura hfactura);
        EFRespuesta NotaDeCreditoM(HeaderFactura hfactura);
        EFRespuesta ReciboM(HeaderFactura hfactura);
        /// <summary>
        /// The last nine methods cover the MiPyMEs credit invoice, debit note and credit note for
        /// each of the letters A, B and C.
        /// </summary>
        EFRespuesta FacturaDeCreditoElectronicaMiPyMEsA(HeaderFactura hfactura);
        EFRespuesta NotaDeDebitoElectronicaMiPyMEsA(HeaderFactura hfactura);
        EFRespuesta NotaDeCreditoElectronicaMiPyMEsA(HeaderFactura hfactura);
        EFRespuesta FacturaDeCreditoElectronicaMiPyMEsB(HeaderFactura hfactura);
        EFRespuesta NotaDeDebitoElectronicaMiPyMEsB(HeaderFactura hfactura);
        EFRespuesta NotaDeCreditoElectronicaMiPyMEsB(HeaderFactura hfactura);
        EFRespuesta FacturaDeCreditoElectronicaMiPyMEsC(HeaderFactura hfactura);
        EFRespuesta NotaDeDebitoElectronicaMiPyMEsC(HeaderFactura hfactura);
        EFRespuesta NotaDeCreditoElectronicaMiPyMEsC(HeaderFactura hfactura);
    }
}
