using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

namespace MobileEnc.Tests
{
    /// <summary>
    /// What the receipt tests share: the client's current account typed in, the screens opened from
    /// the menu as a user opens them, and every message box answered and kept.
    /// </summary>
    static class Recibo
    {
        static Exception falha;
        // Counts the menu clicks: a dialog a failed test waited for is left alone by later tests.
        static int vez;

        /// <summary>Texts of the message boxes shown, in order.</summary>
        public static List<string> Mensagens = new List<string>();

        /// <summary>
        /// C1: invoices FAC 1 (100) and FAC 2 (50), credit note NCR 1 (30); an opening balance and a
        /// paid invoice, which are never offered. C2: invoice FAC 9. Payment kinds N and C.
        /// </summary>
        public static void ContaCorrente()
        {
            Ambiente.ClienteEProdutos();
            Documento("C1", "FAC Factura", "1", "2024-01-10", "2024-02-10", 100, 100, "D+");
            Documento("C1", "FAC Factura", "2", "2024-01-20", "2024-02-20", 50, 50, "D+");
            Documento("C1", "NCR Nota de Crédito", "1", "2024-01-25", "2024-02-25", 30, 30, "C+");
            Documento("C1", "Saldo Inicial", "0", "2024-01-01", "2024-01-01", 200, 200, "D+");
            Documento("C1", "FAC Factura", "3", "2024-01-05", "2024-02-05", 80, 0, "D+");
            Documento("C2", "FAC Factura", "9", "2024-01-15", "2024-02-15", 70, 70, "D+");
            Ambiente.Dados("insert into pagacomo (codigo,descricao) values ('N','Numerário'),('C','Cheque')");
            Mensagens.Clear();
        }

        static void Documento(string cliente, string tipo, string numero, string data, string datavenc, double total, double saldo, string afecta)
        {
            Ambiente.Dados("insert into movcliente (cliente,tipo,numero,data,datavenc,totaldoc,saldodoc,afecta) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7)",
                cliente, tipo, numero, data, datavenc, total, saldo, afecta);
        }

        /// <summary>A stored receipt with one line per document paid (doctipo, docnum, docdata, valor).</summary>
        public static void Guardado(string cliente, string tipo, string numero, string data, double valor, string enviado, params object[] linhas)
        {
            Ambiente.Dados("insert into recibos (cliente,tipo,numero,data,hora,valor,pagacomo,enviadoecn,enviadosql,observacoes) values (@p0,@p1,@p2,@p3,'10:00:00',@p4,'N',@p5,@p5,'')",
                cliente, tipo, numero, data, valor, enviado);
            for (int i = 0; i < linhas.Length; i += 4)
                Ambiente.Dados("insert into reciboslin (recibotipo,recibonum,cliente,doctipo,docnum,docdata,docvalor,creditotipo,creditonum,creditodata) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,'','','')",
                    tipo, numero, cliente, linhas[i], linhas[i + 1], linhas[i + 2], linhas[i + 3]);
        }

        public static double Saldo(string tipo, string numero)
        {
            return Convert.ToDouble(Ambiente.Dados("select saldodoc from movcliente where tipo like @p0 and numero=@p1", tipo + "%", numero));
        }

        /// <summary>
        /// Opens the receipts screen from the menu, picks the client in the picker shown at load,
        /// hands the screen to <paramref name="accao"/> and leaves by Sair; <paramref name="escolha"/>
        /// sees the picker first.
        /// </summary>
        public static void Recibos(string cliente, Action<formRecibos> accao, Action<formPesquisaClientes> escolha = null)
        {
            Quando<formPesquisaClientes>(p =>
            {
                if (escolha != null) escolha(p);
                Quando<formRecibos>(f => { accao(f); Ambiente.Menu(f, "menuSair"); });
                Ambiente.EscolheCliente(p, cliente);
            });
            Abre("butRecibos");
        }

        /// <summary>Clicks a main menu button; message boxes shown meanwhile get Yes (or OK) and are kept.</summary>
        public static void Abre(string botao)
        {
            falha = null;
            Ambiente.Caixas caixas = new Ambiente.Caixas();
            formMenu menu = new formMenu();
            menu.Show();
            try
            {
                Ambiente.Campo<Button>(menu, botao).PerformClick();
            }
            finally
            {
                vez++;
                caixas.Dispose();
                Mensagens.AddRange(caixas.Textos);
                menu.Close();
                menu.Dispose();
            }
            if (falha != null) throw new Exception(falha.Message, falha);
        }

        /// <summary>
        /// Acts on the next dialog of type T opened by this menu click; a failure is kept for the
        /// test and closes the dialog, so the program's modal loops end.
        /// </summary>
        public static void Quando<T>(Action<T> accao) where T : Form
        {
            int esta = vez;
            Ambiente.QuandoAbrir<T>(f =>
            {
                if (esta != vez) return;
                try { accao(f); }
                catch (Exception e)
                {
                    if (falha == null) falha = e;
                    f.Close();
                }
            });
        }
    }

    public class RecibosTests
    {
        /// <summary>
        /// The receipts screen asks at load for one of the clients with a current account
        /// and lists that client's receipts.
        /// </summary>
        [Fact]
        public void RecibosDoClienteEscolhido()
        {
            Ambiente.NovaBase();
            Recibo.ContaCorrente();
            Ambiente.Dados("insert into clientes (codigo,descricao,situacao) values ('C3','Sem Conta','1')");
            int oferecidos = 0;
            Recibo.Guardado("C1", "REC", "00000002", "2024-03-02", 40, "N", "FAC", "1", "2024-01-10", 40.0);
            Recibo.Guardado("C1", "REC", "00000001", "2024-03-01", 20, "N", "FAC", "2", "2024-01-20", 20.0);
            Recibo.Guardado("C2", "REC", "00000003", "2024-03-03", 70, "N", "FAC", "9", "2024-01-15", 70.0);
            string[] numeros = null;
            Recibo.Recibos("C1", f =>
            {
                C1FlexGrid g = Ambiente.Grelha(f, "gridRecibos");
                numeros = Enumerable.Range(1, g.Rows.Count - 1).Select(r => Ambiente.Celula(g, r, "Numero").ToString()).ToArray();
                Assert.Equal("Cliente Um", Ambiente.Campo<Label>(f, "lblNomeCliente").Text);
            }, p => oferecidos = Ambiente.Grelha(p, "gridClientes").Rows.Count - 1);
            Assert.Equal(2, oferecidos);
            Assert.Equal(new[] { "00000001", "00000002" }, numeros);
        }

        /// <summary>
        /// A new receipt from "Novo Recibo", settled automatically: the next number of the
        /// first series, the amount spread over the open documents by due date, the payment kind;
        /// balances go down by what was paid.
        /// </summary>
        [Fact]
        public void NovoReciboAtribuicaoAutomatica()
        {
            Ambiente.NovaBase();
            Recibo.ContaCorrente();
            int documentos = 0;
            string numero = null;
            Recibo.Recibos("C1", f =>
            {
                Ambiente.Separador(f, 1);
                Recibo.Quando<formRecibosIns>(r =>
                {
                    documentos = Ambiente.Grelha(r, "gridDocumentos").Rows.Count - 1;
                    numero = Ambiente.Campo<TextBox>(r, "txtNumero").Text;
                    Ambiente.Campo<esel>(r, "eselPagaComo").m_ctrl.SelectedIndex = 1;
                    Ambiente.Campo<Valor>(r, "evalAtribAntig").Val = 120;
                    Ambiente.Campo<Button>(r, "butAtribAuto").PerformClick();
                    Ambiente.Menu(r, "menuGravar");
                });
                Ambiente.Menu(f, "menuNovoRecibo");
                Assert.Equal(2, Ambiente.Grelha(f, "gridRecibos").Rows.Count);
            });
            Assert.Equal(3, documentos);
            Assert.Equal("00000001", numero);
            DataTable rec = Ambiente.Tabela("select tipo,numero,valor,pagacomo from recibos");
            Assert.Equal(1, rec.Rows.Count);
            Assert.Equal("REC", rec.Rows[0]["tipo"]);
            Assert.Equal("00000001", rec.Rows[0]["numero"]);
            Assert.Equal(120.0, Convert.ToDouble(rec.Rows[0]["valor"]));
            Assert.Equal("N", rec.Rows[0]["pagacomo"]);
            Assert.Equal(0.0, Recibo.Saldo("FAC", "1"));
            Assert.Equal(30.0, Recibo.Saldo("FAC", "2"));
            Assert.Equal(30.0, Recibo.Saldo("NCR", "1"));
            Assert.Equal(2L, Convert.ToInt64(Ambiente.Dados("select count(*) from reciboslin where recibonum='00000001'")));
        }

        /// <summary>
        /// A new receipt's checks: automatic settling of nothing, a negative typed value (set to 0, so
        /// nothing to pay), a credit note alone (negative total), a typed value above the document's
        /// balance (cut to the balance) and a number already used are refused; then the receipt is
        /// saved with the capped value.
        /// </summary>
        [Fact]
        public void NovoReciboRecusas()
        {
            Ambiente.NovaBase();
            Recibo.ContaCorrente();
            Recibo.Guardado("C2", "REC", "00000005", "2024-03-01", 70, "N", "FAC", "9", "2024-01-15", 70.0);
            Recibo.Recibos("C1", f =>
            {
                Ambiente.Separador(f, 1);
                Recibo.Quando<formRecibosIns>(r =>
                {
                    C1FlexGrid g = Ambiente.Grelha(r, "gridDocumentos");
                    TextBox numero = Ambiente.Campo<TextBox>(r, "txtNumero");
                    Ambiente.Campo<Button>(r, "butAtribAuto").PerformClick();
                    Ambiente.Toca(g, 1, "Valor");
                    Ambiente.Escreve(g, "-5");
                    Ambiente.Menu(r, "menuGravar");
                    Ambiente.Toca(g, 3, "C");
                    Ambiente.Menu(r, "menuGravar");
                    Ambiente.Toca(g, 3, "C");
                    Ambiente.Toca(g, 2, "Valor");
                    Ambiente.Escreve(g, "80");
                    numero.Text = "00000005";
                    Ambiente.Menu(r, "menuGravar");
                    numero.Text = "00000006";
                    Ambiente.Menu(r, "menuGravar");
                });
                Ambiente.Menu(f, "menuNovoRecibo");
            });
            Assert.Equal(new[] { "So pode atribuir valores superiores a zero!", "O valor não pode ser negativo!", "Não pode gravar recibos com valor Zero!",
                "Não pode gravar recibos com valor NEGATIVO!",
                "O valor não pode ser superior ao saldo do documento!", "Já existe este número de recibo!", "Confirma ?" }, Recibo.Mensagens);
            Assert.Equal(50.0, Convert.ToDouble(Ambiente.Dados("select valor from recibos where numero='00000006'")));
            Assert.Equal(0.0, Recibo.Saldo("FAC", "2"));
            Assert.Equal(100.0, Recibo.Saldo("FAC", "1"));
            Assert.Equal(30.0, Recibo.Saldo("NCR", "1"));
        }

        /// <summary>Printing a receipt: "Imprimir Recibo" prints the client, the receipt, the amount in words and the documents paid.</summary>
        [Fact]
        public void ImprimeReciboPorExtenso()
        {
            Ambiente.NovaBase();
            Recibo.ContaCorrente();
            Recibo.Guardado("C1", "REC", "00000007", "2024-03-02", 123.45, "N", "FAC", "1", "2024-01-10", 100.0, "FAC", "2", "2024-01-20", 23.45);
            using (Ambiente.Impressora imp = Ambiente.NovaImpressora())
            {
                Recibo.Recibos("C1", f =>
                {
                    Ambiente.Separador(f, 1);
                    Ambiente.Menu(f, "menuImprimeRecibo");
                });
                string p = imp.Lido();
                Assert.Empty(Recibo.Mensagens);
                Assert.Contains("Cliente Um", p);
                Assert.Contains("Recibo Cliente (REC) No 00000007", p);
                Assert.Contains("Data : 02-03-2024", p);
                Assert.Contains("Cento e Vinte e Tres Euros e Quarenta e Cinco", p);
                Assert.Contains("Total do Recibo:", p);
                Assert.Contains("10-01-2024", p);
                Assert.Contains(23.45.ToString(MainMod.Config_Format_DecimaisGeral), p);
            }
            // A one in the units or the cents is "Um", also when the thousands read "Mil".
            Assert.Equal("Um Milhão Mil Um Euros e Um Cêntimo", Funcoes.extenso(1001001.01, "EUROS", "M"));
        }

        /// <summary>Deleting a receipt: "Eliminar Recibo" deletes the tapped receipt and gives its values back to the documents.</summary>
        [Fact]
        public void EliminaReciboRepoeSaldos()
        {
            Ambiente.NovaBase();
            Recibo.ContaCorrente();
            Ambiente.Dados("update movcliente set saldodoc=60 where tipo like 'FAC%' and numero='1'");
            Ambiente.Dados("update movcliente set saldodoc=30 where tipo like 'FAC%' and numero='2'");
            Recibo.Guardado("C1", "REC", "00000001", "2024-03-01", 20, "N", "FAC", "2", "2024-01-20", 20.0);
            Recibo.Guardado("C1", "REC", "00000002", "2024-03-02", 40, "N", "FAC", "1", "2024-01-10", 40.0);
            Recibo.Recibos("C1", f =>
            {
                Ambiente.Separador(f, 1);
                Ambiente.Toca(Ambiente.Grelha(f, "gridRecibos"), 2, "Numero");
                Ambiente.Menu(f, "menuEliminarRecibo");
                Assert.Equal(2, Ambiente.Grelha(f, "gridRecibos").Rows.Count);
            });
            Assert.Equal(new[] { "Confirma a ELIMINAÇÃO do Recibo nº00000002" }, Recibo.Mensagens);
            Assert.Equal("00000001", Ambiente.Dados("select group_concat(numero) from recibos"));
            Assert.Equal(0L, Convert.ToInt64(Ambiente.Dados("select count(*) from reciboslin where recibonum='00000002'")));
            Assert.Equal(100.0, Recibo.Saldo("FAC", "1"));
            Assert.Equal(30.0, Recibo.Saldo("FAC", "2"));
        }

        /// <summary>Refusals to delete a receipt: a receipt already sent to the server, and any delete when the setting forbids it.</summary>
        [Fact]
        public void EliminaReciboRecusado()
        {
            Ambiente.NovaBase();
            Recibo.ContaCorrente();
            Recibo.Guardado("C1", "REC", "00000001", "2024-03-01", 20, "S", "FAC", "2", "2024-01-20", 20.0);
            Recibo.Recibos("C1", f =>
            {
                Ambiente.Separador(f, 1);
                Ambiente.Menu(f, "menuEliminarRecibo");
            });
            Ambiente.Config("update Configura set eliminarecibos='N'");
            bool activo = true;
            Recibo.Recibos("C1", f =>
            {
                Ambiente.Separador(f, 1);
                activo = Ambiente.Campo<MenuItem>(f, "menuEliminarRecibo").Enabled;
            });
            Assert.Equal(new[] { "Não pode eliminar recibos já enviados para o servidor!" }, Recibo.Mensagens);
            Assert.False(activo);
            Assert.Equal(1L, Convert.ToInt64(Ambiente.Dados("select count(*) from reciboslin")));
            Assert.Equal(50.0, Recibo.Saldo("FAC", "2"));
        }

        /// <summary>The list of all receipts with their total, and "Imprimir" prints it.</summary>
        [Fact]
        public void ListaDeRecibosImpressa()
        {
            Ambiente.NovaBase();
            Recibo.ContaCorrente();
            Recibo.Guardado("C1", "REC", "00000001", "2024-03-01", 20, "N", "FAC", "2", "2024-01-20", 20.0);
            Recibo.Guardado("C2", "RC1", "00000004", "2024-03-02", 70.5, "N", "FAC", "9", "2024-01-15", 70.5);
            List<string> linhas = new List<string>();
            using (Ambiente.Impressora imp = Ambiente.NovaImpressora())
            {
                Recibo.Quando<formListaRecibos>(l =>
                {
                    C1FlexGrid g = Ambiente.Grelha(l, "gridListaRecibos");
                    for (int r = 1; r < g.Rows.Count; r++)
                        linhas.Add(string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}", Ambiente.Celula(g, r, "Numero"), Ambiente.Celula(g, r, "Cliente"), Ambiente.Celula(g, r, "Valor")));
                    Ambiente.Menu(l, "menuImprimir");
                    Ambiente.Menu(l, "menuFechar");
                });
                Recibo.Abre("butListaRecibos");
                string p = imp.Lido();
                Assert.Contains("Listagem de Recibos", p);
                Assert.Contains("00000004", p);
                Assert.Contains("Cliente Bloqueado", p);
                Assert.Contains("TOTAL :", p);
                Assert.Contains(90.5.ToString(MainMod.Config_Format_DecimaisGeral), p);
            }
            Assert.Equal(new[] { "00000001|Cliente Um|20", "00000004|Cliente Bloqueado|70.5", "||", "|Total:|90.5" }, linhas);
            Assert.Empty(Recibo.Mensagens);
        }

        /// <summary>The client statement from receipts: "Extrato Cliente" lists the client's documents signed by their kind, with the balance.</summary>
        [Fact]
        public void ExtratoDoClienteNosRecibos()
        {
            Ambiente.NovaBase();
            Recibo.ContaCorrente();
            List<string> linhas = new List<string>();
            Recibo.Recibos("C1", f =>
            {
                Recibo.Quando<formExtratoCliente>(e =>
                {
                    C1FlexGrid g = Ambiente.Grelha(e, "gridExtracto");
                    for (int r = 1; r < g.Rows.Count; r++)
                        linhas.Add(string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}", Ambiente.Celula(g, r, "tipo"), Ambiente.Celula(g, r, "numero"), Ambiente.Celula(g, r, "saldodoc")));
                    Ambiente.Menu(e, "menuFechar");
                });
                Ambiente.Menu(f, "menuExtrato");
            });
            Assert.Equal(new[] { "Saldo Inicial|0|200", "FAC Factura|3|0", "FAC Factura|1|100", "FAC Factura|2|50",
                "NCR Nota de Crédito|1|-30", "||", "|SALDO|320" }, linhas);
        }
    }
}
