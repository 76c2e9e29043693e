/*
 * Exercises the EFactura facade as a caller would: set-up from MiviDex.ini sections, vouchers with
 * automatic or given numbers, the logged request, queries and the last number. The expected codes
 * (10016, 10048, 602) are the ones the Wsfev1 stub answers. That stub numbers vouchers per CUIT,
 * point of sale and type, so a point of sale no other test uses starts at zero. The xUnit
 * collection runs these tests one after another and hands each one the shared Entorno.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Xunit;

namespace MiviDex.Tests
{
    /// <summary>
    /// The facade as callers use it: set-up from MiviDex.ini, registration, query and last
    /// number. Each test that counts numbers uses a point of sale of its own.
    /// </summary>
    [Collection("Afip")]
    public class EFacturaTests
    {
        private readonly Entorno _entorno;

        public EFacturaTests(Entorno entorno)
        {
            _entorno = entorno;
        }

        /// <summary>
        /// Set-up failure fails the test with the facade's own message, so no later assert runs on
        /// a facade that is not initialised.
        /// </summary>
        private static EFactura Iniciar(int puntoVenta)
        {
            EFactura efactura = new EFactura();
            Assert.True(efactura.InitializeMultipleSecction(Entorno.CUIT, puntoVenta), efactura.MessageError());
            return efactura;
        }

        /// <summary>
        /// Products for a final consumer in pesos: 100 net plus 21 VAT.
        /// </summary>
        private static HeaderFactura Header(double total = 121)
        {
            HeaderFactura header = new HeaderFactura();
            header.Concepto = 1;
            header.DocTipo = 99;
            header.CbteFch = Entorno.HOY;
            header.ImpNeto = 100;
            header.ImpIVA = 21;
            // The default of 121 equals 100 + 21, the sum the stub checks; any other total gives
            // the 10048 case. NroFactura is left unset, which yields the automatic number.
            header.ImpTotal = total;
            header.MonCotiz = 1;
            return header;
        }

        [Fact]
        public void Initialize_lee_la_seccion_MiviDex()
        {
            EFactura efactura = new EFactura();
            // Nothing is registered on point of sale 21, so the last Factura B (type 6) must read
            // 0.
            Assert.True(efactura.Initialize(Entorno.CUIT, 21));
            Assert.Equal(0, efactura.getUltimoComprobanteRegistrado(6));
        }

        [Fact]
        public void InitializeMultipleSecction_lee_la_seccion_del_cuit()
        {
            EFactura efactura = Iniciar(22);
            Assert.Equal(0, efactura.getUltimoComprobanteRegistrado(6));
        }

        [Fact]
        public void Configuracion_carpeta_y_secciones()
        {
            EFactura efactura = new EFactura();
            Assert.Equal(_entorno.Dir, efactura.GetPathConfig());
            // Section names come back separated by newlines, MiviDex first and then the CUIT
            // section; StartsWith lets further sections follow.
            Assert.StartsWith("MiviDex\n" + Entorno.CUIT + "\n", efactura.GetSeccionesDisponibles());
        }

        [Fact]
        public void Sin_MiviDex_ini_no_inicializa()
        {
            string vacia = Path.Combine(_entorno.Dir, "vacia");
            Directory.CreateDirectory(vacia);
            // CurrentDirectory is process-wide, hence the finally block that restores it. The
            // expected message shows that MiviDex.ini is looked for in the current directory.
            Environment.CurrentDirectory = vacia;
            try
            {
                EFactura efactura = new EFactura();
                Assert.False(efactura.Initialize(Entorno.CUIT, 1));
                Assert.Equal("Se busca el archivo de configuracion: MiviDex.ini En la siguiente ruta: " + vacia, efactura.MessageError());
                Assert.False(efactura.InitializeMultipleSecction(Entorno.CUIT, 1));
                Assert.StartsWith("Se busca el archivo de configuracion", efactura.MessageError());
            }
            finally
            {
                Environment.CurrentDirectory = _entorno.Dir;
            }
        }

        /// <summary>
        /// Each row gives a section name and the start of the expected message; for certMalo the
        /// message must also contain (Cargar_Pedir_Autenticacion).
        /// </summary>
        [Theory]
        [InlineData("no-existe", "No se encuentra la seccion: no-existe del archivo")]
        [InlineData("faltaUrlWSAA", "No se puede leer la seccion: faltaUrlWSAA del archivo")]
        [InlineData("certMalo", "NO se puede crear la instancia del objeto WSFEV1.FacturaElectronicaV1")]
        public void Seccion_que_falla_no_inicializa(string seccion, string mensaje)
        {
            EFactura efactura = new EFactura();
            Assert.False(efactura.InitializeMultipleSecction(seccion, 1));
            Assert.StartsWith(mensaje, efactura.MessageError());
            if (seccion == "certMalo")
            {
                Assert.Contains("(Cargar_Pedir_Autenticacion)", efactura.MessageError());
            }
        }

        [Fact]
        public void FacturaB_con_numero_automatico_obtiene_CAE()
        {
            EFRespuesta respuesta = Iniciar(23).FacturaB(Header());
            Assert.Equal("A", respuesta.Resultado);
            // This is the first voucher on point of sale 23, so the automatic number is 1.
            Assert.Equal(1, respuesta.Cbte_nro);
            Assert.Equal(6, respuesta.Tipo_cbte);
            // The stub joins an 8-digit and a 6-digit random number, which makes exactly 14
            // digits.
            Assert.Matches("^[0-9]{14}$", respuesta.CAE);
            // The stub sets the expiry to the voucher date plus 10 days, so this expects the
            // header's date to be today.
            Assert.Equal(DateTime.Today.AddDays(10).ToString("yyyyMMdd"), respuesta.CAEFchVto);

            // When the last number can't be read, that error is returned and nothing is sent.
            EFactura sinServicio = new EFactura();
            // Reusing point of sale 23 is harmless, because the stub also keys its numbers by
            // CUIT.
            Assert.True(sinServicio.InitializeMultipleSecction(Entorno.CUIT_SIN_SERVICIO, 23));
            EFRespuesta fallida = sinServicio.FacturaB(Header());
            Assert.Equal(-3, fallida.ErrCode);
            Assert.Equal("E", fallida.Resultado);
        }

        /// <summary>
        /// The rows, in order, are: concept 0; DocTipo 0; exchange rate 0; services (2) with no
        /// service dates; and concept 3 with service dates but no payment due date.
        /// </summary>
        [Theory]
        [InlineData(0, 99, 1.0, null)]
        [InlineData(1, 0, 1.0, null)]
        [InlineData(1, 99, 0.0, null)]
        [InlineData(2, 99, 1.0, null)]
        [InlineData(3, 99, 1.0, "2026-12-01")]
        public void Header_incompleto_no_se_envia(int concepto, int docTipo, double monCotiz, string fechas)
        {
            EFactura efactura = Iniciar(24);
            HeaderFactura header = Header();
            header.Concepto = concepto;
            header.DocTipo = docTipo;
            header.MonCotiz = monCotiz;
            header.FchServDesde = fechas;
            header.FchServHasta = fechas;

            EFRespuesta respuesta = efactura.FacturaB(header);
            Assert.Equal(-20, respuesta.ErrCode);
            Assert.Equal("E", respuesta.Resultado);
            // All rows share point of sale 24. The last number staying at 0 shows that none of
            // them reached the service.
            Assert.Equal(0, efactura.getUltimoComprobanteRegistrado(6));
        }

        [Fact]
        public void Numero_dado_se_envia_y_uno_salteado_se_rechaza()
        {
            EFactura efactura = Iniciar(25);
            HeaderFactura servicios = Header();
            // Number 1 matches the next one on a fresh point of sale. Concept 2 carries all three
            // dates that the incomplete-header rows lack.
            servicios.NroFactura = 1;
            servicios.Concepto = 2;
            servicios.FchServDesde = Entorno.HOY;
            servicios.FchServHasta = Entorno.HOY;
            servicios.FchVtoPago = Entorno.HOY;
            EFRespuesta aprobada = efactura.FacturaC(servicios);
            Assert.Equal("A", aprobada.Resultado);
            Assert.Equal(2, aprobada.Concepto);

            HeaderFactura salteada = Header();
            // 3 skips 2. The stub expects last + 1 = 2, so it answers 10016 and keeps the last
            // Factura C (type 11) at 1.
            salteada.NroFactura = 3;
            EFRespuesta rechazada = efactura.FacturaC(salteada);
            Assert.Equal("R", rechazada.Resultado);
            Assert.Equal(3, rechazada.Cbte_nro);
            Assert.Equal(10016, rechazada.Cod_Obs);
            Assert.Contains("FECompUltimoAutorizado", rechazada.Motivos_Obs);
            Assert.Equal(1, efactura.getUltimoComprobanteRegistrado(11));
        }

        [Fact]
        public void Total_que_no_suma_se_rechaza()
        {
            // 120 against 100 + 21: the stub compares 12000 with 12100 cents, rejects the voucher
            // and leaves CAE empty.
            EFRespuesta respuesta = Iniciar(26).FacturaB(Header(120));
            Assert.Equal("R", respuesta.Resultado);
            Assert.Equal(10048, respuesta.Cod_Obs);
            Assert.Equal("", respuesta.CAE);
        }

        [Fact]
        public void Iva_tributos_opcionales_y_asociados_llegan_al_pedido()
        {
            // 124 = 100 net + 21 VAT + 3 other taxes, so the total check passes once ImpTrib is
            // set.
            HeaderFactura header = Header(124);
            header.ImpTrib = 3;
            EFIva iva = new EFIva();
            iva.Id = 5;
            iva.BaseImp = 100;
            iva.Importe = 21;
            header.ListIva = new List<EFIva> { iva };
            EFTributo tributo = new EFTributo();
            tributo.Id = 99;
            tributo.Desc = "Percepcion";
            tributo.BaseImp = 100;
            tributo.Alicuota = 3;
            tributo.Importe = 3;
            header.ListTributos = new List<EFTributo> { tributo };
            EFOpcional opcional = new EFOpcional();
            opcional.Id = "2101";
            opcional.Valor = "0140000000000000000001";
            header.ListOpcionales = new List<EFOpcional> { opcional };
            EFCbteAsociado asociado = new EFCbteAsociado();
            asociado.Tipo = 1;
            asociado.PtoVta = 27;
            asociado.Nro = 7;
            asociado.Cuit = Entorno.CUIT;
            asociado.CbteFch = "20261201";
            header.ListCbreAsociados = new List<EFCbteAsociado> { asociado };

            // A Nota de Credito A must go out as type 3. The cited voucher (point of sale 27,
            // number 7) need not exist, because the stub never reads CbtesAsoc.
            EFRespuesta respuesta = Iniciar(27).NotasDeCreditoA(header);
            Assert.Equal("A", respuesta.Resultado);

            XmlDocument pedido = new XmlDocument();
            // Entorno.Log gives the path of the request logged for this IdProceso, which shows how
            // each list was mapped into the request.
            pedido.Load(_entorno.Log(respuesta.IdProceso, "_Pedido"));
            XmlNode det = pedido.SelectSingleNode("/FECAERequest/FeDetReq/FECAEDetRequest");
            Assert.Equal("3", pedido.SelectSingleNode("/FECAERequest/FeCabReq/CbteTipo").InnerText);
            // The header sets no currency, so PES has to come from the facade.
            Assert.Equal("PES", det.SelectSingleNode("MonId").InnerText);
            Assert.Equal("5|100|21", Fila(det, "Iva/AlicIva", "Id", "BaseImp", "Importe"));
            // EFTributo.Alicuota is expected to be sent as Alic.
            Assert.Equal("99|Percepcion|100|3|3", Fila(det, "Tributos/Tributo", "Id", "Desc", "BaseImp", "Alic", "Importe"));
            Assert.Equal("2101|0140000000000000000001", Fila(det, "Opcionales/Opcional", "Id", "Valor"));
            Assert.Equal("1|27|7|" + Entorno.CUIT + "|20261201", Fila(det, "CbtesAsoc/CbteAsoc", "Tipo", "PtoVta", "Nro", "Cuit", "CbteFch"));
        }

        /// <summary>
        /// Requires exactly one row at ruta and joins the text of the named children with |, for
        /// example 5|100|21 for the VAT row.
        /// </summary>
        private static string Fila(XmlNode det, string ruta, params string[] campos)
        {
            XmlNodeList filas = det.SelectNodes(ruta);
            Assert.Equal(1, filas.Count);
            return string.Join("|", Array.ConvertAll(campos, c => filas[0].SelectSingleNode(c).InnerText));
        }

        [Fact]
        public void Consulta_devuelve_el_comprobante_registrado()
        {
            EFactura efactura = Iniciar(28);
            EFRespuesta registrada = efactura.FacturaB(Header());

            EFConsultaRespuesta consulta = efactura.consultarComprobante(6, registrada.Cbte_nro);
            Assert.Equal("A", consulta.Resultado);
            Assert.Equal(registrada.CAE, consulta.CodAutorizacion);
            Assert.Equal("CAE", consulta.EmisionTipo);
            Assert.Equal(registrada.CAEFchVto, consulta.FchVto);
            // PtoVta and ImpTotal come from what was sent on point of sale 28 and stored by the
            // stub.
            Assert.Equal(28, consulta.PtoVta);
            Assert.Equal(121, consulta.ImpTotal);
        }

        [Fact]
        public void Consulta_que_falla()
        {
            EFConsultaRespuesta desconocido = Iniciar(29).consultarComprobante(6, 999);
            // An unknown number gets 602 and leaves the authorisation code null, not empty.
            Assert.Equal(602, desconocido.ErrorsCode);
            Assert.Null(desconocido.CodAutorizacion);

            // Without set-up, the facade answers locally with E, -40 and IdProceso -1.
            EFConsultaRespuesta sinIniciar = new EFactura().consultarComprobante(6, 1);
            Assert.Equal("E", sinIniciar.Resultado);
            Assert.Equal(-40, sinIniciar.ErrorsCode);
            Assert.Equal("-1", sinIniciar.IdProceso);
        }

        [Fact]
        public void Ultimo_comprobante_registrado()
        {
            EFactura efactura = Iniciar(30);
            Assert.Equal(0, efactura.getUltimoComprobanteRegistrado(6));
            efactura.FacturaB(Header());
            efactura.FacturaB(Header());
            Assert.Equal(2, efactura.getUltimoComprobanteRegistrado(6));
            // Type 8 on the same point of sale has its own counter, which is still 0.
            Assert.Equal(0, efactura.getUltimoComprobanteRegistrado(8));
        }
    }
}
