/*
 * Runs the facade once against whatever service MiviDex.ini points to. It registers the invoice
 * first because the credit note must cite the invoice's returned number and date. It then prints a
 * query of that invoice and the last Factura B number. The process exits with 1 if set-up fails or
 * if either voucher is not approved.
 */
using System;
using System.Collections.Generic;
using MiviDex;
using WSFEV1;

namespace Example
{
    /// <summary>
    /// The caller's part: set up from MiviDex.ini, register a Factura B and a Nota de Credito B
    /// that refers to it, query the Factura B back and ask for the last number.
    /// </summary>
    public static class Program
    {
        private const string CUIT = "20111111112";
        private const int FACTURA_B = (int)TIPOS_COMPROBANTES.FACTURA_B;

        public static int Main()
        {
            EFactura efactura = new EFactura();
            // The first argument names the MiviDex.ini section to read, here the CUIT's own
            // section. When set-up fails, MessageError holds the reason.
            if (!efactura.InitializeMultipleSecction(CUIT, 1))
            {
                Console.WriteLine(efactura.MessageError());
                return 1;
            }

            EFRespuesta factura = efactura.FacturaB(Header(null));
            Mostrar("Factura B", factura);

            EFCbteAsociado asociado = new EFCbteAsociado();
            asociado.Tipo = FACTURA_B;
            asociado.PtoVta = 1;
            // The note cites the invoice by the number and date the service gave back. It
            // therefore depends on the invoice call above having run first.
            asociado.Nro = factura.Cbte_nro;
            asociado.Cuit = CUIT;
            asociado.CbteFch = factura.Fch_cbte;
            EFRespuesta nota = efactura.NotasDeCreditoB(Header(new List<EFCbteAsociado> { asociado }));
            Mostrar("Nota de Credito B", nota);

            EFConsultaRespuesta consulta = efactura.consultarComprobante(FACTURA_B, factura.Cbte_nro);
            Console.WriteLine("Consulta Factura B " + consulta.NroComprobante + ": Resultado " + consulta.Resultado + ", CAE " + consulta.CodAutorizacion +
                              ", fecha " + consulta.CbteFch + ", total " + consulta.ImpTotal + ", neto " + consulta.ImpNeto + ", IVA " + consulta.ImpIVA +
                              ", vence " + consulta.FchVto);
            Console.WriteLine("Ultimo Factura B registrado: " + efactura.getUltimoComprobanteRegistrado(FACTURA_B));
            // The exit code reflects only the two registrations; the query and the last number are
            // printed but never checked.
            return factura.Resultado == "A" && nota.Resultado == "A" ? 0 : 1;
        }

        /// <summary>
        /// Products for a final consumer in pesos: 100 net plus 21% VAT.
        /// </summary>
        private static HeaderFactura Header(List<EFCbteAsociado> asociados)
        {
            EFIva iva = new EFIva();
            iva.Id = (int)TIPOS_IVA.IVA_21;
            iva.BaseImp = 100;
            iva.Importe = 21;

            HeaderFactura header = new HeaderFactura();
            // 0 leaves the number to the facade, which takes the one after the last registered; on
            // a fresh point of sale that gives 1.
            header.NroFactura = 0;
            header.Concepto = (int)TIPOS_CONCEPTOS.PRODUCTOS;
            header.DocTipo = (int)TIPOS_DOCUMENTOS.CONSUMIDOR_FINAL;
            header.CbteFch = DateTime.Today.ToString("yyyy-MM-dd");
            header.ImpNeto = 100;
            header.ImpIVA = 21;
            // 121 = 100 net + 21 VAT; a total that differs from the sum of its parts by a cent or
            // more is rejected with observation 10048.
            header.ImpTotal = 121;
            header.MonCotiz = 1;
            header.ListIva = new List<EFIva> { iva };
            header.ListCbreAsociados = asociados;
            return header;
        }

        private static void Mostrar(string nombre, EFRespuesta respuesta)
        {
            // For any result other than A, the error message and the observations are appended,
            // joined with no separator between them.
            Console.WriteLine(nombre + " " + respuesta.Cbte_nro + ": Resultado " + respuesta.Resultado + ", CAE " + respuesta.CAE + ", vence " + respuesta.CAEFchVto +
                              (respuesta.Resultado == "A" ? "" : " (" + respuesta.ErrMsg + respuesta.Motivos_Obs + ")"));
        }
    }
}
