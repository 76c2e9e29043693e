/*
 * Tests FacturaElectronicaV1 against the AfipStubServer hosted by the shared Entorno. Tests build
 * clients either with explicit values through Entorno.Fe or from the MiviDex.ini section chosen
 * through EFactura. All clients share one ticket folder. A client given a different folder must
 * log in again, and the tests that check credentials depend on that. Vouchers come from FacturaB.
 * Log files are located through Entorno.Log using the IdProceso each result returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Web.Services.Protocols;
using System.Xml;
using WSFEV1;
using Xunit;

namespace MiviDex.Tests
{
    /// <summary>
    /// The service client: set-up and login, parameter tables, registration, query and logs.
    /// Each test that counts numbers uses a point of sale of its own.
    /// </summary>
    [Collection("Afip")]
    public class FacturaElectronicaV1Tests
    {
        private readonly Entorno _entorno;

        public FacturaElectronicaV1Tests(Entorno entorno)
        {
            _entorno = entorno;
        }

        /// <summary>
        /// Builds a consistent Factura B: net 100, plus a single 21% VAT line of 21 on base 100,
        /// gives a total of 121. It uses currency PES at rate 1 and the date HOY in yyyy-MM-dd
        /// form.
        /// </summary>
        private static Comprobante FacturaB(int puntoVenta, long numero)
        {
            Comprobante comprobante = new Comprobante();
            comprobante.CbteTipo = TIPOS_COMPROBANTES.FACTURA_B;
            comprobante.PtoVta = puntoVenta;
            comprobante.NroComprobante = numero;
            comprobante.Concepto = TIPOS_CONCEPTOS.PRODUCTOS;
            comprobante.DocTipo = TIPOS_DOCUMENTOS.CONSUMIDOR_FINAL;
            comprobante.CbteFch = Entorno.HOY;
            comprobante.ImpNeto = 100;
            comprobante.ImpIVA = 21;
            comprobante.ImpTotal = 121;
            comprobante.MonId = "PES";
            comprobante.MonCotiz = 1;
            Iva iva = new Iva();
            iva.Id = TIPOS_IVA.IVA_21;
            iva.BaseImp = 100;
            iva.Importe = 21;
            comprobante.addIvaAlicuota(iva);
            return comprobante;
        }

        [Fact]
        public void Ambos_constructores_obtienen_ticket()
        {
            Assert.Contains(_entorno.Fe().getTiposDocumentos(), t => t.Id == 80 && t.Desc == "CUIT");

            // Selecting the CUIT section makes it the current one, and the two-argument
            // constructor then reads its paths and URLs from there.
            Assert.True(new EFactura().InitializeMultipleSecction(Entorno.CUIT, 1));
            Assert.Contains(new FacturaElectronicaV1(Entorno.CUIT, 1).getTiposDocumentos(), t => t.Id == 96);
        }

        [Theory]
        [InlineData(0, "Falta enviar el directorio del TA.XML")]
        [InlineData(1, "Falta enviar el directorio de LOG's")]
        [InlineData(2, "Falta Ubicación del Certificado o URL de WebServices CERTIF_PATH")]
        [InlineData(3, "Falta  URL de WebServices de autentificacion")]
        [InlineData(4, "Falta  URL de WebServices Factura electronica de Exportacion")]
        public void Constructores_rechazan_un_valor_vacio(int vacio, string mensaje)
        {
            // The vacio index follows CLAVES order, so the explicit constructor and the "falta"
            // section test the same missing value and should give the same message.
            string[] v = (string[])_entorno.Valores.Clone();
            v[vacio] = "";
            Exception explicito = Assert.ThrowsAny<Exception>(() => new FacturaElectronicaV1(Entorno.CUIT, 1, v[2], v[3], v[4], v[0], v[1]));
            Assert.Equal(mensaje, explicito.Message);

            // InitializeMultipleSecction refuses the section, but leaves it as the current one.
            Assert.False(new EFactura().InitializeMultipleSecction("falta" + Entorno.CLAVES[vacio], 1));
            Exception configurado = Assert.ThrowsAny<Exception>(() => new FacturaElectronicaV1(Entorno.CUIT, 1));
            Assert.Equal(mensaje, configurado.Message);
        }

        [Fact]
        public void Ticket_de_TA_xml_se_reusa_y_no_se_pide_otro()
        {
            // The first call logs in and leaves TA.xml in the shared ticket folder. The second
            // client, built fresh, must read the ticket from that file.
            _entorno.Fe().getTiposIva();
            Assert.Contains(_entorno.Fe().getTiposIva(), t => t.Id == "5" && t.Descripcion == "21%");

            // An empty ticket folder forces a new login. The server refuses it with
            // coe.alreadyAuthenticated, which shows the earlier clients did not ask for another
            // ticket.
            SoapException otro = Assert.ThrowsAny<SoapException>(() => _entorno.Fe(Path.Combine(_entorno.Dir, "ta-otro")).getTiposIva());
            Assert.Equal("coe.alreadyAuthenticated", otro.Code.Name);
        }

        [Fact]
        public void Credenciales_no_aceptadas()
        {
            _entorno.Fe().getTiposIva();
            XmlDocument ta = new XmlDocument();
            ta.Load(Path.Combine(_entorno.Valores[0], "TA.xml"));
            // The changed sign is saved to a separate folder, so the shared TA.xml that other
            // tests use is left valid.
            ta.SelectSingleNode("//credentials/sign").InnerText = Convert.ToBase64String(new byte[32]);
            string forjado = Path.Combine(_entorno.Dir, "ta-forjado");
            Directory.CreateDirectory(forjado);
            ta.Save(Path.Combine(forjado, "TA.xml"));

            FacturaElectronicaV1 fe = _entorno.Fe(forjado);
            // Parameter queries throw with the message "ERROR: ", while registration reports the
            // failure as Resultado "E" instead of throwing.
            Assert.Equal("ERROR: ", Assert.ThrowsAny<Exception>(() => fe.getTiposDocumentos()).Message);
            Respuesta respuesta = fe.registrarComprobanteV1(FacturaB(40, 1));
            Assert.Equal("E", respuesta.Resultado);
            // A client with valid credentials sees no voucher on point of sale 40, so the rejected
            // call registered nothing.
            Assert.Equal(0, _entorno.Fe().getUltimoComprobanteRegistrado(TIPOS_COMPROBANTES.FACTURA_B, 40));
        }

        [Fact]
        public void Tablas_de_parametros()
        {
            FacturaElectronicaV1 fe = _entorno.Fe();
            Assert.Contains(fe.getTiposDocumentos(), t => t.Id == 80 && t.FchDesde == "20100917");
            Assert.Contains(fe.getTiposComprobate(), t => t.Id == 6 && t.Descripcion == "Factura B");
            Assert.Contains(fe.getTiposMonedas(), t => t.Id == "DOL");
            Assert.Contains(fe.getTiposIva(), t => t.Id == "3" && t.Descripcion == "0%");
            Assert.Contains(fe.getTiposTributos(), t => t.Id == 99 && t.FechaHasta == "NULL");
            Assert.Contains(fe.getTiposOpcional(), t => t.Id == "2101");
        }

        [Fact]
        public void Condicion_iva_receptor_por_clase()
        {
            // Assert.Equal on arrays also checks order, so the server must list the conditions for
            // class B as 4, 5, 7 in that order.
            int[] ids = _entorno.Fe().getCondicionIvaReceptor("B").ResultGet.Select(c => c.Id).ToArray();
            Assert.Equal(new[] { 4, 5, 7 }, ids);
        }

        [Fact]
        public void Cotizacion()
        {
            FacturaElectronicaV1 fe = _entorno.Fe();
            WSFEV1.ar.gov.afip.wswhomo.FECotizacionResponse dolar = fe.getCotizacion("DOL", "20261201");
            Assert.Equal(1015.5, dolar.ResultGet.MonCotiz);
            Assert.Equal("20261201", dolar.ResultGet.FchCotiz);
            // An unknown currency code with an empty date is turned into an exception with this
            // fixed message.
            Assert.Equal("Error recuperando FEParamGetCotizacion", Assert.ThrowsAny<Exception>(() => fe.getCotizacion("XXX", "")).Message);
        }

        [Fact]
        public void Registrar_con_numero_automatico()
        {
            FacturaElectronicaV1 fe = _entorno.Fe();
            // ResgistrarComprobante ignores the number it is given and asks for last+1. On the
            // unused point of sale 41, both 99 and 0 become 1 and then 2.
            Respuesta primera = fe.ResgistrarComprobante(FacturaB(41, 99));
            Respuesta segunda = fe.ResgistrarComprobante(FacturaB(41, 0));
            Assert.Equal(new long[] { 1, 2 }, new[] { primera.Cbte_nro, segunda.Cbte_nro });
            Assert.Equal("A", segunda.Resultado);
            Assert.Matches("^[0-9]{14}$", primera.CAE);
            Assert.NotEqual(primera.CAE, segunda.CAE);
            Assert.Equal(2, fe.getUltimoComprobanteRegistrado(TIPOS_COMPROBANTES.FACTURA_B, 41));
        }

        [Fact]
        public void Registrar_con_numero_dado_Moneda_y_logs()
        {
            FacturaElectronicaV1 fe = _entorno.Fe();
            Comprobante dolares = FacturaB(42, 1);
            dolares.Moneda = new Moneda(TIPOS_MONEDAS.DOLAR_ESTADOUNIDENSE, 1015.5);
            // getIdProceso gives the id that names this voucher's log files, which Entorno.Log
            // later finds.
            dolares.IdProceso = fe.getIdProceso();
            Respuesta aprobada = fe.registrarComprobanteV1(dolares);
            Assert.Equal("A", aprobada.Resultado);
            Assert.Equal(42, aprobada.Punto_vta);
            XmlDocument pedido = new XmlDocument();
            pedido.Load(_entorno.Log(aprobada.IdProceso, "_Pedido"));
            Assert.Equal("DOL", pedido.SelectSingleNode("//MonId").InnerText);
            // The request log shows Moneda replaced the PES/1 set by FacturaB with DOL at 1015.5.
            Assert.Equal("1015.5", pedido.SelectSingleNode("//MonCotiz").InnerText);
            Assert.True(File.Exists(_entorno.Log(aprobada.IdProceso, "_Respuesta")));

            // Number 3 right after 1 leaves a gap, so the server rejects it with observation
            // 10016. Only the _RespuestaERROR log is written, and no plain _Respuesta.
            Comprobante salteado = FacturaB(42, 3);
            salteado.IdProceso = fe.getIdProceso();
            Respuesta salteada = fe.registrarComprobanteV1(salteado);
            Assert.Equal("R", salteada.Resultado);
            Assert.Equal(10016, salteada.Cod_Obs);
            Assert.True(File.Exists(_entorno.Log(salteada.IdProceso, "_RespuestaERROR")));
            Assert.False(File.Exists(_entorno.Log(salteada.IdProceso, "_Respuesta")));

            // A log folder that can't be written doesn't turn an authorized voucher into an error.
            string archivo = Path.Combine(_entorno.Dir, "no-es-carpeta");
            File.WriteAllText(archivo, "");
            // Passing a file as pathLog means no log folder can be made under it. Number 2 is
            // accepted because 3 was rejected, so 2 is still next after 1.
            Respuesta sinLogs = _entorno.Fe(null, archivo).registrarComprobanteV1(FacturaB(42, 2));
            Assert.Equal("A", sinLogs.Resultado);
            Assert.Matches("^[0-9]{14}$", sinLogs.CAE);
        }

        [Fact]
        public void Consultar_con_logs()
        {
            FacturaElectronicaV1 fe = _entorno.Fe();
            Respuesta registrada = fe.ResgistrarComprobante(FacturaB(43, 0));

            // On the fresh point of sale 43 the automatic number is 1. The query returns the date
            // as yyyyMMdd even though HOY is sent as yyyy-MM-dd.
            ConsultaRespuesta consulta = fe.consultarComprobanteV1(FacturaB(43, registrada.Cbte_nro));
            Assert.Equal(registrada.CAE, consulta.CodAutorizacion);
            Assert.Equal(1, consulta.NroComprobante);
            Assert.Equal(6, consulta.CbteTipo);
            Assert.Equal(DateTime.Today.ToString("yyyyMMdd"), consulta.CbteFch);
            Assert.True(File.Exists(_entorno.Log(consulta.IdProceso, "_PedidoConsulta")));
            Assert.True(File.Exists(_entorno.Log(consulta.IdProceso, "_RespuestaConsulta")));

            // Number 5 was never registered. The query returns error 602 in the response with a
            // null Resultado and does not throw.
            ConsultaRespuesta desconocido = fe.consultarComprobanteV1(FacturaB(43, 5));
            Assert.Equal(602, desconocido.ErrorsCode);
            Assert.StartsWith("Sin Resultados", desconocido.ErrorsMsg);
            Assert.Null(desconocido.Resultado);
        }

        [Fact]
        public void Codigos_de_moneda()
        {
            // Moneda maps enum values to codes. Value 0 maps to "PES", and a value outside the
            // enum gives an empty string instead of an exception.
            Assert.Equal("060", new Moneda(TIPOS_MONEDAS.EURO, 1102.25).MonId);
            Assert.Equal("PES", Moneda.getIdFromEnumm(0));
            Assert.Equal("012", Moneda.getIdFromEnumm(TIPOS_MONEDAS.REAL));
            Assert.Equal("", Moneda.getIdFromEnumm((TIPOS_MONEDAS)999));
        }
    }
}
