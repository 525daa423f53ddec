/*
 * Drives the order-export screen formExportaEncomendas end to end. Each test calls
 * Ambiente.NovaBase, then points one setting at a Python server process started by Substituto on a
 * free loopback port, seeds pending rows with Pendentes, opens the form with Abre and clicks its
 * menus. It then checks the labels, the grid, the files or central tables the server process
 * wrote, and the local send flags. In every test that uses Substituto, Configura comes after
 * NovaBase, and the using block's Dispose kills the process.
 */
using System;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

namespace MobileEnc.Tests
{
    public class ExportaTests
    {
        /// <summary>
        /// Dates in the yyyy-MM-dd text form that the inserts use and that the expected document
        /// text contains; set once when the class is first used, so every test in a run shares
        /// them.
        /// </summary>
        static readonly string Hoje = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// The day before Hoje, used for the already-sent rows and for the receipt line's document
        /// date.
        /// </summary>
        static readonly string Ontem = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");

        /// <summary>Orders, receipts, visits and competitor prices waiting to be sent.</summary>
        static void Pendentes()
        {
            // The rows below refer to client C1 and products P1 and P2, so ClienteEProdutos runs
            // first.
            Ambiente.ClienteEProdutos();
            // Two unsent ('N') lines for C1 on the same day; the list shows them as one row, which
            // is why the grid counts in the tests hold one order row, not two.
            Ambiente.Dados("insert into movimentos (enviadoecn,proveniencia,cliente,produto,data,hora,quantidade,preco,desconto1,desconto2,desconto3,promocao,unidade,obs,obsgeral) values ('N','E','C1','P1',@p0,'10:00:00',3,2,10,0,0,'','UN','','Entregar cedo')", Hoje);
            Ambiente.Dados("insert into movimentos (enviadoecn,proveniencia,cliente,produto,data,hora,quantidade,preco,desconto1,desconto2,desconto3,promocao,unidade,obs,obsgeral) values ('N','E','C1','P2',@p0,'10:05:00',1,12,0,0,0,'','UN','','Entregar cedo')", Hoje);
            // One receipt REC 1 with both send flags at 'N'; its line, inserted next, is dated
            // Ontem, and the ECN test looks for that date in the T5015 document.
            Ambiente.Dados("insert into recibos (cliente,tipo,numero,data,hora,valor,pagacomo,enviadoecn,enviadosql,observacoes) values ('C1','REC','1',@p0,'11:00:00',50,'N','N','N','')", Hoje);
            Ambiente.Dados("insert into reciboslin (cliente,recibotipo,recibonum,doctipo,docnum,docdata,docvalor,creditotipo,creditonum,creditodata) values ('C1','REC','1','FT','7',@p0,50,'','','')", Ontem);
            // Visit v1 at 09:30 and, next, a competitor price with guid c1;
            // FalhaNoCentralDesfazOsDoisLados seeds central rows that clash with exactly these
            // values.
            Ambiente.Dados("insert into visitas (vendedor,cliente,data,hora,guid,enviadoecn) values ('01','C1',@p0,'09:30','v1','N')", Hoje);
            Ambiente.Dados("insert into concorrencia (enviadoecn,data,produto,concorrente,preco,observa,guid) values ('N',@p0,'P1','Outra Lda',1.8,'Promoção','c1')", Hoje);
        }

        /// <summary>The export screen as formMenu creates it, shown: its Activated handler has checked SQL and ECN and loaded the list.</summary>
        static formExportaEncomendas Abre()
        {
            // Show raises Activated, and DoEvents lets that handler run before the caller reads
            // labels or the grid.
            formExportaEncomendas f = new formExportaEncomendas();
            f.Show();
            Application.DoEvents();
            return f;
        }

        static C1FlexGrid Grelha(formExportaEncomendas f)
        {
            return Ambiente.Grelha(f, "gridEncomendas");
        }

        static string Texto(Form f, string label)
        {
            return Ambiente.Campo<Label>(f, label).Text;
        }

        /// <summary>The export list: unsent orders (one row per client and day) and receipts, the counts, invert, show sent.</summary>
        [Fact]
        public void ListaPendentesContaEInverte()
        {
            // With the ECN server running, labelECN reads "ECN Encontrado"; leaving the using
            // block kills the process.
            using (Substituto ecn = Substituto.ECN())
            {
                Ambiente.NovaBase();
                ecn.Configura();
                Pendentes();
                // Rows dated Ontem and already sent ('S'): an order line, a receipt and a visit.
                // They are hidden until menuVerEnviadas is used.
                Ambiente.Dados("insert into movimentos (enviadoecn,cliente,produto,data,hora,quantidade) values ('S','C1','P1',@p0,'08:00:00',5)", Ontem);
                Ambiente.Dados("insert into recibos (cliente,tipo,numero,data,valor,pagacomo,enviadoecn,enviadosql) values ('C1','REC','2',@p0,10,'N','S','N')", Ontem);
                Ambiente.Dados("insert into visitas (vendedor,cliente,data,hora,enviadoecn) values ('01','C1',@p0,'09:00','S')", Ontem);
                // A second unsent visit, under vendedor '02'. The visit label still expects 1, so
                // only one of the two unsent visits is counted.
                Ambiente.Dados("insert into visitas (vendedor,cliente,data,hora,enviadoecn) values ('02','C1',@p0,'09:00','N')", Hoje);
                formExportaEncomendas f = Abre();

                Assert.Equal("ECN Encontrado", Texto(f, "labelECN"));
                Assert.Equal("Tem 1 Preços de concorrência", Texto(f, "labelPrecosConc"));
                Assert.Equal("Tem 1 Visitas a Clientes", Texto(f, "labelVisitas"));
                // Row 0 is the header, so 3 means one order row (the two lines merged) and one
                // receipt row, at rows 1 and 2.
                Assert.Equal(3, Grelha(f).Rows.Count);
                // The test does not fix which of the two rows comes first, so the Tipo values are
                // sorted before comparing.
                Assert.Equal(new[] { "E", "R" }, new[] { Ambiente.Celula(Grelha(f), 1, "Tipo"), Ambiente.Celula(Grelha(f), 2, "Tipo") }.Select(v => v.ToString()).OrderBy(v => v));

                Ambiente.Menu(f, "menuInverte");
                // Both rows read 1 after one inversion, so the list opens with nothing ticked.
                Assert.All(new[] { 1, 2 }, r => Assert.Equal(1, Ambiente.Celula(Grelha(f), r, "enviar")));

                Ambiente.Menu(f, "menuVerEnviadas");
                // Showing sent rows adds the order and the receipt from Ontem: header plus 4 rows.
                // Of rows 1 to 4, exactly the two old ones carry enviado 'S'.
                Assert.Equal(5, Grelha(f).Rows.Count);
                Assert.Equal(2, Enumerable.Range(1, 4).Count(r => Ambiente.Celula(Grelha(f), r, "enviado").ToString() == "S"));
                f.Close();
            }
        }

        /// <summary>Sending by ECN: the visit, the ticked order and receipt and the prices go as documents; all marked sent.</summary>
        [Fact]
        public void EnviaPorECNEMarcaEnviados()
        {
            using (Substituto ecn = Substituto.ECN())
            {
                Ambiente.NovaBase();
                ecn.Configura();
                Pendentes();
                // A second visit, for C2 at 12:30. Documentos sorts by file name, and the
                // assertions expect the C1 visit first and this one second.
                Ambiente.Dados("insert into visitas (vendedor,cliente,data,hora,guid,enviadoecn) values ('01','C2',@p0,'12:30','v2','N')", Hoje);
                formExportaEncomendas f = Abre();
                // Ticks the order and the receipt. The visits and prices have no row in the grid,
                // yet they are still sent.
                Ambiente.Menu(f, "menuInverte");
                // Yes answers the confirmation; only that one text is expected, so a send that
                // succeeds shows no further message.
                using (Ambiente.Caixas m = new Ambiente.Caixas(DialogResult.Yes))
                {
                    Ambiente.Menu(f, "menuExportar");
                    Assert.Equal(new[] { "Confirma o Envio dos Movimentos?" }, m.Textos);
                }

                // Single: both order lines go in one document, which must hold both products.
                string encomenda = ecn.Documentos("T5013").Single();
                Assert.StartsWith("VEND01    FORN01    " + Hoje + "5013", encomenda);
                Assert.Contains("P1             Parafuso", encomenda);
                Assert.Contains("P2             Martelo", encomenda);
                string[] visitas = ecn.Documentos("T5023");
                Assert.Equal(2, visitas.Length);
                // Each visit document ends with CRLF, after the date, time, client and seller
                // fields.
                Assert.EndsWith(Hoje + "09:30C1        01\r\n", visitas[0]);
                Assert.EndsWith(Hoje + "12:30C2        01\r\n", visitas[1]);
                Assert.Contains("FT 7       " + Ontem, ecn.Documentos("T5015").Single());
                Assert.Contains("Outra Lda", ecn.Documentos("T5018").Single());
                // group_concat of the distinct flags gives just "S" only when every row is 'S';
                // one row left at 'N' would give "S,N" or "N,S".
                Assert.Equal("S", Ambiente.Dados("select group_concat(distinct enviadoecn) from movimentos"));
                Assert.Equal("S", Ambiente.Dados("select group_concat(distinct enviadoecn) from visitas"));
                Assert.Equal("S", Ambiente.Dados("select enviadoecn from recibos"));
                // Only the header is left, since the order and the receipt are now sent and sent
                // rows are hidden.
                Assert.Equal(1, Grelha(f).Rows.Count);
                Assert.Equal("Tem 0 Visitas a Clientes", Texto(f, "labelVisitas"));
                f.Close();
            }
        }

        /// <summary>Sending by ECN, the service gone after the screen found it: each send fails with a message and nothing is marked sent.</summary>
        [Fact]
        public void EnvioECNSemServicoFicaPorEnviar()
        {
            // Declared outside the using block so the form outlives the server. The process is
            // killed after Abre has already found it, so the label still says found while every
            // send then fails.
            formExportaEncomendas f;
            using (Substituto ecn = Substituto.ECN())
            {
                Ambiente.NovaBase();
                ecn.Configura();
                Pendentes();
                f = Abre();
                Assert.Equal("ECN Encontrado", Texto(f, "labelECN"));
            }
            Ambiente.Menu(f, "menuInverte");
            // Yes for the confirmation, then OK for each error box that follows. Of the five
            // texts, only the third and fourth are checked.
            using (Ambiente.Caixas m = new Ambiente.Caixas(DialogResult.Yes, DialogResult.OK))
            {
                Ambiente.Menu(f, "menuExportar");
                Assert.Equal(5, m.Textos.Count);
                Assert.StartsWith("Erro ao enviar a encomenda do cliente(C1)", m.Textos[2]);
                Assert.StartsWith("Erro ao enviar o recibo de cliente(C1)", m.Textos[3]);
            }
            // Nothing is marked sent, and both rows stay in the grid.
            Assert.Equal("N", Ambiente.Dados("select group_concat(distinct enviadoecn) from movimentos"));
            Assert.Equal("N", Ambiente.Dados("select enviadoecn from visitas"));
            Assert.Equal("N", Ambiente.Dados("select enviadoecn from recibos"));
            Assert.Equal(3, Grelha(f).Rows.Count);
            f.Close();
        }

        /// <summary>Sending to the central SQL Server: everything goes to the PDA_* tables, the local rows are cleared and the export time stored.</summary>
        [Fact]
        public void ExportaParaSQLCentralELimpaLocal()
        {
            // null makes SQL create a new central file under the temp folder.
            using (Substituto sql = Substituto.SQL(null))
            {
                // With codigoecnvendedor emptied, the screen reports ECN as not configured, so
                // only the SQL path runs.
                Ambiente.NovaBase("update Configura set codigoecnvendedor=''");
                sql.Configura();
                Pendentes();
                // An inventory row and a product flagged paracriar=1 are exported too, and later
                // must be gone locally.
                Ambiente.Dados("insert into produtosinventario (produto,armazem,produtodescricao,quantidade,localizacao) values ('P1','001','Parafuso',7,'A1')");
                Ambiente.Dados("update produtos set paracriar=1 where codigo='P2'");
                formExportaEncomendas f = Abre();
                Assert.Equal("Servidor SQL Encontrado", Texto(f, "labelSQL"));
                Assert.Equal("ECN não configurado", Texto(f, "labelECN"));
                Assert.Equal(3, Grelha(f).Rows.Count);
                using (Ambiente.Caixas m = new Ambiente.Caixas(DialogResult.Yes))
                {
                    Ambiente.Menu(f, "menuExportar");
                    // The confirmation is the only box; the form then closes itself, as IsDisposed
                    // shows.
                    Assert.Single(m.Textos);
                }

                Assert.True(f.IsDisposed);
                // The quantities 3 and 1 of the two order lines, ordered by produto, give
                // "P1:3;P2:1".
                Assert.Equal("P1:3;P2:1", sql.Valor("select group_concat(produto||':'||quantidade,';') from (select * from PDA_Encomendas order by produto)"));
                Assert.Equal("01C1" + Hoje + "09:30", sql.Valor("select vendedor||cliente||data||hora from PDA_visitas"));
                Assert.Equal("Outra Lda", sql.Valor("select concorrente from PDA_concorrencia"));
                // REC, 1, FT, 7 and the line value 50 concatenate to "REC1FT750".
                Assert.Equal("REC1FT750", sql.Valor("select rectipo||recnumero||doctipo||docnumero||docvalor from PDA_Recibos"));
                Assert.Equal("P1001", sql.Valor("select trim(produto)||trim(armazem) from PDA_ProdutosInventarioRecolha"));
                Assert.Equal("P2", sql.Valor("select trim(codigo) from PDA_ProdutosEnviar"));
                // The central service table gets whatever command MainMod.cria_ai returns.
                Assert.Equal(MainMod.cria_ai(), sql.Valor("select comando from PDA_Servico"));
                // The five counts must add up to 0: every exported local row is removed.
                Assert.Equal(0, Convert.ToInt32(Ambiente.Dados("select (select count(*) from movimentos)+(select count(*) from visitas)+(select count(*) from concorrencia)+(select count(*) from produtosinventario)+(select count(*) from produtos where paracriar=1)")));
                // Receipts stay in the local table, flagged enviadosql 'S' instead of being
                // deleted.
                Assert.Equal("S", Ambiente.Dados("select enviadosql from recibos"));
                Assert.Equal(2, Convert.ToInt32(Ambiente.Dados("select count(*) from histobjectivos")));
                // ultimaexportacao must be set; the failing case below checks that it stays empty.
                Assert.NotEqual("", Ambiente.Config("select ultimaexportacao from Configura").ToString());
            }
        }

        /// <summary>
        /// Sending to the central SQL Server: the central server refuses a receipt, a competitor price or a visit it already holds; both sides
        /// are rolled back.
        /// </summary>
        [Theory]
        [InlineData("create table PDA_Recibos (enviadoecn varchar(1), vendedor varchar(2), cliente varchar(10), rectipo varchar(3), recnumero varchar(8), recdata varchar(10), doctipo varchar(3), docnumero varchar(8), docdata varchar(10), docvalor money, pagacomo varchar(1), creditotipo varchar(3), creditonumero varchar(8), creditodata varchar(10), unique (rectipo, recnumero, doctipo, docnumero));" +
            "insert into PDA_Recibos (rectipo,recnumero,doctipo,docnumero) values ('REC','1','FT','7')")]
        [InlineData("create table PDA_concorrencia (vendedor varchar(2), data varchar(10), produto varchar(15), concorrente varchar(50), preco money, observa varchar(50), guid varchar(40) unique, utilizador varchar(2), datasys datetime);" +
            "insert into PDA_concorrencia (guid) values ('c1')")]
        [InlineData("create table PDA_visitas (vendedor varchar(2), cliente varchar(10), data varchar(10), hora varchar(5), utilizador varchar(2), datasys datetime, unique (cliente, hora));" +
            "insert into PDA_visitas (cliente,hora) values ('C1','09:30')")]
        public void FalhaNoCentralDesfazOsDoisLados(string jaGuardado)
        {
            // A fresh central file for each case, filled before the server starts so the clashing
            // row is already there.
            string central = Path.Combine(Path.GetTempPath(), "mobileenc-central-" + Guid.NewGuid().ToString("N") + ".db");
            using (SqlCeConnection conn = new SqlCeConnection("Data Source=" + central))
            {
                conn.Open();
                // Each case creates one central table with a unique constraint and a row that
                // clashes with Pendentes: receipt REC 1 line FT 7, price guid c1, or visit C1 at
                // 09:30.
                new SqlCeCommand(jaGuardado, conn).ExecuteNonQuery();
            }
            using (Substituto sql = Substituto.SQL(central))
            {
                Ambiente.NovaBase("update Configura set codigoecnvendedor=''");
                sql.Configura();
                Pendentes();
                formExportaEncomendas f = Abre();
                using (Ambiente.Caixas m = new Ambiente.Caixas(DialogResult.Yes, DialogResult.OK))
                {
                    Ambiente.Menu(f, "menuExportar");
                    // The confirmation, then one error box whose text names the UNIQUE violation.
                    Assert.Equal(2, m.Textos.Count);
                    Assert.Contains("UNIQUE", m.Textos[1]);
                }

                // No orders reached the central file, and the filter on vendedor skips the bare
                // row seeded for the visit case.
                Assert.Equal(0, Convert.ToInt32(sql.Valor("select count(*) from PDA_Encomendas")));
                Assert.Equal(0, Convert.ToInt32(sql.Valor("select count(*) from PDA_visitas where vendedor is not null")));
                // Locally all rows are still there, the receipt is still unsent, and no export
                // time was stored.
                Assert.Equal(2, Convert.ToInt32(Ambiente.Dados("select count(*) from movimentos")));
                Assert.Equal(1, Convert.ToInt32(Ambiente.Dados("select count(*) from visitas")));
                Assert.Equal(1, Convert.ToInt32(Ambiente.Dados("select count(*) from concorrencia")));
                Assert.Equal("N", Ambiente.Dados("select enviadosql from recibos"));
                Assert.Equal("", Ambiente.Config("select ultimaexportacao from Configura").ToString());
            }
            // Dispose deletes only a folder, so the central file is removed here, after the
            // process has stopped.
            File.Delete(central);
        }

        /// <summary>With the central server and the ECN service not running, the screen says so and offers no send.</summary>
        [Fact]
        public void SemServidoresNaoEnvia()
        {
            Ambiente.NovaBase();
            // Two ports that were free a moment ago have nothing listening, so both connections
            // are refused. The values use the same host,port and URL forms as
            // Substituto.Configura.
            Ambiente.Config("update Configura set sql_servidor=@p0, ecn_url=@p1", "127.0.0.1," + Substituto.PortaLivre(), "http://127.0.0.1:" + Substituto.PortaLivre() + "/ECNService.asmx");
            // Config only writes the table; the settings are reread so the form sees the new
            // addresses.
            MainMod.LerConfiguracao();
            formExportaEncomendas f = Abre();
            Assert.Equal("Servidor SQL Inexistente", Texto(f, "labelSQL"));
            Assert.Equal("ECN Inexistente", Texto(f, "labelECN"));
            Assert.False(Ambiente.Campo<MenuItem>(f, "menuExportar").Enabled);
            f.Close();
        }
    }

    /// <summary>
    /// A stand-in from stubs/ (the ECN service or the central SQL Server) run on a free port, with its settings
    /// pointed at it; stopped on Dispose.
    /// </summary>
    sealed class Substituto : IDisposable
    {
        /// <summary>
        /// Set by the field initializer before the constructor body runs, so the port is ready for
        /// the command line.
        /// </summary>
        public readonly int Porta = PortaLivre();
        /// <summary>
        /// A folder for ECN documents or a SQLite file for the central server.
        /// </summary>
        public readonly string Destino;
        readonly Process processo;
        /// <summary>
        /// The Configura column this instance sets: "ecn_url" or "sql_servidor".
        /// </summary>
        readonly string definicao;

        Substituto(string script, string destino, string definicao)
        {
            Destino = destino;
            this.definicao = definicao;
            // Runs python3 "<root>/<script>" <port> "<destino>", with the script path taken from
            // the folder Raiz finds.
            ProcessStartInfo psi = new ProcessStartInfo("python3", string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(Raiz(), script), Porta, destino));
            psi.UseShellExecute = false;
            // LD_PRELOAD is taken out of the environment the child inherits.
            psi.EnvironmentVariables.Remove("LD_PRELOAD");
            processo = Process.Start(psi);
            // Polls until the server accepts a connection: up to 201 tries, 50 ms apart (about 10
            // s), then rethrows the last SocketException. The probe connection is closed at once.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Porta)) return;
                }
                catch (SocketException)
                {
                    if (i == 200) throw;
                    System.Threading.Thread.Sleep(50);
                }
            }
        }

        public static Substituto ECN()
        {
            // A unique path under the temp folder, passed to the script; nothing here creates it.
            string pasta = Path.Combine(Path.GetTempPath(), "mobileenc-ecn-" + Guid.NewGuid().ToString("N"));
            return new Substituto("stubs/ECN/server.py", pasta, "ecn_url");
        }

        /// <summary>The central server on the SQLite file given, or on a new one.</summary>
        public static Substituto SQL(string ficheiro)
        {
            return new Substituto("stubs/SqlServer/server.py", ficheiro ?? Path.Combine(Path.GetTempPath(), "mobileenc-central-" + Guid.NewGuid().ToString("N") + ".db"), "sql_servidor");
        }

        /// <summary>Points the setting (Configura.ecn_url or sql_servidor) at this instance and rereads the settings.</summary>
        public void Configura()
        {
            string valor = definicao == "ecn_url" ? "http://127.0.0.1:" + Porta + "/ECNService.asmx" : "127.0.0.1," + Porta;
            Ambiente.Config("update Configura set " + definicao + "=@p0", valor);
            MainMod.LerConfiguracao();
        }

        /// <summary>The ECN documents whose file name holds the type (T5013 …), as text, in the order sent.</summary>
        public string[] Documentos(string tipo)
        {
            // Matches the type anywhere in the file name, sorts by full path and reads each file
            // with Encoding.Default.
            return Directory.GetFiles(Destino, "*" + tipo + "*").OrderBy(f => f).Select(f => File.ReadAllText(f, System.Text.Encoding.Default)).ToArray();
        }

        /// <summary>A value from the central tables (read from the SQLite file).</summary>
        public object Valor(string sql)
        {
            // Opens a new connection on each call and returns the first column of the first row.
            using (SqlCeConnection conn = new SqlCeConnection("Data Source=" + Destino))
            {
                conn.Open();
                return new SqlCeCommand(sql, conn).ExecuteScalar();
            }
        }

        public void Dispose()
        {
            // Waiting for exit before deleting releases the port and the folder; Directory.Exists
            // is false for the central file, so that file is left alone.
            if (!processo.HasExited) processo.Kill();
            processo.WaitForExit();
            if (Directory.Exists(Destino)) Directory.Delete(Destino, true);
        }

        public static int PortaLivre()
        {
            // Port 0 lets the system pick a free port, which is released again at Stop so the
            // child process can bind it.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }

        /// <summary>The folder holding MobileEnc.sln, above the test assembly.</summary>
        static string Raiz()
        {
            // Walks up the parent folders until one holds MobileEnc.sln; if none does,
            // GetDirectoryName reaches null and Path.Combine throws.
            string d = Path.GetDirectoryName(typeof(Substituto).Assembly.Location);
            while (!File.Exists(Path.Combine(d, "MobileEnc.sln"))) d = Path.GetDirectoryName(d);
            return d;
        }
    }
}
