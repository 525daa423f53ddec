/*
 * Drives the order screen's menu items end to end, each test against fresh databases. A test seeds
 * data with Ambiente.NovaBase, ClienteEProdutos and its own inserts, then opens formEncomendas
 * with or without a client. A handler for the dialog a menu item will show is registered with
 * Ambiente.QuandoAbrir before Ambiente.Menu fires the item, so the dialog is driven and closed
 * from inside that handler. Ambiente.Caixas is created with the answers the questions should get,
 * and its Textos is read for the message texts. The test then checks the database or what the
 * dialog showed, and closes the form with Ambiente.Fecha.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

namespace MobileEnc.Tests
{
    /// <summary>
    /// The order screen's menu once a client is chosen and the order has lines: delivery date, notes,
    /// totals, printing, visits, competitor prices, statements and the lines sent by ECN.
    /// </summary>
    public class EncomendaMenuTests
    {
        #region Ajudas

        /// <summary>Adds (or sets) an order line as the + button and the typed quantity do.</summary>
        static void Linha(formEncomendas f, string produto, double quantidade)
        {
            // Passes the code shown in lblCodigoCliente, so a client must already be chosen on the
            // form. Calling this again for the same product sets that line's quantity instead of
            // adding a second line.
            Ambiente.Chama(f, "ActualizaEncomenda", Ambiente.Campo<Label>(f, "lblCodigoCliente").Text, produto, quantidade);
        }

        /// <summary>Makes the order line of the product the current row of the order grid.</summary>
        static void Selecciona(formEncomendas f, string produto)
        {
            // The menu commands that act on "the chosen line" read the current row of this Browse,
            // not of the raw grid.
            Browse b = Ambiente.Campo<Browse>(f, "m_gridEncomenda");
            // Procura finds the row whose "produto" column holds the code, and SeleccionaItem
            // makes that row current.
            b.SeleccionaItem(b.Procura(produto, "produto"));
        }

        /// <summary>
        /// Returns the first value of a query as text, or null when there is no row or the value is
        /// a database NULL.
        /// </summary>
        static string Valor(string sql, params object[] valores)
        {
            object v = Ambiente.Dados(sql, valores);
            // Counts therefore compare as strings such as "2", and an unset column such as
            // dataentrega compares as null.
            return v == null || v == DBNull.Value ? null : v.ToString();
        }

        #endregion

        /// <summary>The delivery date is stored on the chosen line, then on the lines without one, then on all.</summary>
        [Fact]
        public void DataDeEntrega()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            formEncomendas f = Ambiente.AbreEncomendas("C1");
            Linha(f, "P1", 2);
            Linha(f, "P2", 1);
            // Tab 1 is the order tab, where the line commands act.
            Ambiente.Separador(f, 1);
            Selecciona(f, "P2");
            // Only the selected P2 gets day +1; P1 keeps no date and shows as "P1:".
            Entrega(f, 1, "radio1Item");
            Assert.Equal(new[] { "P1:", "P2:" + Ambiente.Dia(1) }, Entregas());
            // "Sem data" fills only lines without a date: P1 gets day +3 while P2 keeps day +1.
            Entrega(f, 3, "radioSemData");
            Assert.Equal(new[] { "P1:" + Ambiente.Dia(3), "P2:" + Ambiente.Dia(1) }, Entregas());
            Entrega(f, 5, "radioTodos");
            Assert.Equal(new[] { "P1:" + Ambiente.Dia(5), "P2:" + Ambiente.Dia(5) }, Entregas());
            Ambiente.Fecha(f);
        }

        /// <summary>"Data de Entrega": picks the day in the calendar, the option, and saves.</summary>
        static void Entrega(formEncomendas f, int dias, string opcao)
        {
            // Registered before the menu item fires, so the handler runs once the dialog is open.
            Ambiente.QuandoAbrir<formEncomendasEntrega>(s =>
            {
                // SelectionStart is the calendar's chosen day, counted in days from today.
                s.edatData.SelectionStart = DateTime.Today.AddDays(dias);
                Ambiente.Campo<RadioButton>(s, opcao).Checked = true;
                // The save handler is called directly, as a tap on Gravar would call it.
                Ambiente.Chama(s, "menuGravar_Click", null, EventArgs.Empty);
            });
            Ambiente.Menu(f, "menuDataEntrega");
        }

        static string[] Entregas()
        {
            // Sorting by produto puts P1 before P2. A null date concatenates as empty text, which
            // gives "P1:".
            return Ambiente.Tabela("select produto,dataentrega from movimentos order by produto").Rows.Cast<DataRow>().Select(r => r["produto"] + ":" + r["dataentrega"]).ToArray();
        }

        /// <summary>Delivery date refusal: a past date is refused and the dialog stays open until cancelled.</summary>
        [Fact]
        public void DataDeEntregaPassadaRecusada()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            formEncomendas f = Ambiente.AbreEncomendas("C1");
            Linha(f, "P1", 2);
            Ambiente.Separador(f, 1);
            Selecciona(f, "P1");
            bool aberta = false;
            using (Ambiente.Caixas c = new Ambiente.Caixas())
            {
                Ambiente.QuandoAbrir<formEncomendasEntrega>(s =>
                {
                    // Yesterday is refused as a delivery date.
                    s.edatData.SelectionStart = DateTime.Today.AddDays(-1);
                    Ambiente.Chama(s, "menuGravar_Click", null, EventArgs.Empty);
                    // DialogResult still being None after Gravar shows the refusal left the dialog
                    // open.
                    aberta = s.DialogResult == DialogResult.None;
                    // Cancel must be called here, or the dialog would stay open and Menu would not
                    // return.
                    Ambiente.Chama(s, "menuCancelar_Click", null, EventArgs.Empty);
                });
                Ambiente.Menu(f, "menuDataEntrega");
                // The refusal shows exactly one message, and cancelling shows none.
                Assert.Equal(new[] { "Data de Entrega Inválida" }, c.Textos);
            }
            Assert.True(aberta);
            // Nothing was written to the line.
            Assert.Null(Valor("select dataentrega from movimentos"));
            Ambiente.Fecha(f);
        }

        /// <summary>Observations: the general note goes on every line, a stock text picked for one line on that line; stock texts are added and deleted.</summary>
        [Fact]
        public void ObservacoesGeralELinha()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            // Two stock line texts ('L'). The grid of the second dialog lists them as Fragil in
            // row 1 and Urgente in row 2.
            Ambiente.Dados("insert into observacoes (tipo,obs) values ('L','Fragil'),('L','Urgente')");
            formEncomendas f = Ambiente.AbreEncomendas("C1");
            Linha(f, "P1", 2);
            Linha(f, "P2", 1);
            Ambiente.Separador(f, 1);
            Ambiente.QuandoAbrir<formObservacoes>(o =>
            {
                Ambiente.Campo<TextBox>(o, "txtObservacao").Text = "Entregar de manha";
                Ambiente.Chama(o, "menuAdicionar_Click", null, EventArgs.Empty);
                Ambiente.Chama(o, "menuSeleccionar_Click", null, EventArgs.Empty);
            });
            Ambiente.Menu(f, "menuObsGeral");
            Assert.Equal("2", Valor("select count(*) from movimentos where obsgeral='Entregar de manha'"));
            Assert.Equal("1", Valor("select count(*) from observacoes where tipo='G' and obs='Entregar de manha'"));

            Selecciona(f, "P1");
            Ambiente.QuandoAbrir<formObservacoes>(o =>
            {
                C1FlexGrid g = Ambiente.Grelha(o, "gridObs");
                // Clicking row 2 picks Urgente for the chosen line, P1.
                g.Row = 2;
                Ambiente.Chama(o, "gridObs_Click", null, EventArgs.Empty);
                // The Yes answers the delete question.
                using (new Ambiente.Caixas(DialogResult.Yes))
                {
                    // Row 1, Fragil, is deleted after the pick. The assertions show the line still
                    // takes the clicked Urgente, not the row current after the delete.
                    g.Row = 1;
                    Ambiente.Chama(o, "menuEliminar_Click", null, EventArgs.Empty);
                }
                Ambiente.Chama(o, "menuSeleccionar_Click", null, EventArgs.Empty);
            });
            Ambiente.Menu(f, "menuObsLinha");
            Assert.Equal("Urgente", Valor("select obs from movimentos where produto='P1'"));
            // The note for one line leaves the other line's obs empty.
            Assert.Null(Valor("select obs from movimentos where produto='P2'"));
            Assert.Null(Valor("select obs from observacoes where obs='Fragil'"));
            Ambiente.Fecha(f);
        }

        /// <summary>Observation refusals: a line already sent, and any line of a blocked client.</summary>
        [Fact]
        public void ObservacaoLinhaRecusadaEnviadaOuClienteBloqueado()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            // Seeds a P2 line for C1 already sent ('S') and an unsent P1 line for C2, the blocked
            // client.
            Ambiente.Dados("insert into movimentos (enviadoecn,proveniencia,cliente,produto,data,hora,quantidade,preco,desconto1,desconto2,desconto3) values ('S','E','C1','P2','2026-01-10','10:00:00',4,12,0,0,0),('N','E','C2','P1','2026-01-10','10:00:00',1,2,0,0,0)");
            formEncomendas f = Ambiente.AbreEncomendas("C1");
            Ambiente.Separador(f, 1);
            // Sent lines are hidden until this item is ticked, so P2 could not be selected without
            // it.
            Ambiente.Menu(f, "menuVerEnviadasECN");
            Selecciona(f, "P2");
            using (Ambiente.Caixas c = new Ambiente.Caixas())
            {
                // First refusal: the line was already sent.
                Ambiente.Menu(f, "menuObsLinha");
                // Switches the form to C2, whose P1 line is then refused because the client is
                // blocked.
                Ambiente.EscolheCliente(f, "C2");
                Selecciona(f, "P1");
                Ambiente.Menu(f, "menuObsLinha");
                // Both refusals, in the order they were triggered.
                Assert.Equal(new[] { "Não pode alterar registos já enviados", "Cliente Inactivo!\nNão pode efectuar encomendas." }, c.Textos);
            }
            // The form ends on tab 2, the client tab.
            Assert.Equal(2, Ambiente.Campo<TabControl>(f, "tabControl1").SelectedIndex);
            // Neither refused attempt stored a line note.
            Assert.Equal("0", Valor("select count(*) from movimentos where obs is not null"));
            Ambiente.Fecha(f);
        }

        /// <summary>Order totals: goods net of the client's discount, the discounts, VAT on top and the total.</summary>
        [Fact]
        public void TotaisDaEncomenda()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            formEncomendas f = Ambiente.AbreEncomendas("C1");
            Linha(f, "P1", 3);
            Linha(f, "P2", 1);
            Ambiente.Separador(f, 1);
            // P1 is 3 × 2 = 6 and P2 is 1 × 12 = 12, so goods are 18. With 10% off, the discounts
            // are 1.8 and the net is 16.2. VAT 3.73 on top gives 19.93.
            Assert.Equal(new[] { 16.2, 1.8, 3.73, 19.93 }, Totais(f));
            Ambiente.Fecha(f);
        }

        /// <summary>
        /// Order totals: discounts cascade; the tax value per unit joins the line; VAT is taken out
        /// of a VAT-included price and added on top of the others; sent lines do not count; no client gives zeros.
        /// </summary>
        [Fact]
        public void TotaisIvaIncluidoValorImpostoESemCliente()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            // P3 has a VAT-included price (23%) plus 0.5 tax value per unit. P4 has 6% VAT added
            // on top plus a tax value of 1.
            Ambiente.Dados("insert into produtos (codigo,descricao,situacao,ivaincluido,taxaiva,valorimposto) values ('P3','Vinho','1','S',23,0.5),('P4','Pao','1','N',6,1)");
            Ambiente.Dados("insert into movimentos (enviadoecn,proveniencia,cliente,produto,data,hora,quantidade,preco,desconto1,desconto2,desconto3) values " +
                "('N','E','C1','P3','2026-12-14','10:00:00',2,12.3,10,0,0),('N','E','C1','P4','2026-12-14','10:00:00',1,10,0,50,0),('S','E','C1','P4','2026-12-01','10:00:00',100,10,0,0,0)");
            formEncomendas f = Ambiente.AbreEncomendas("C1");
            Ambiente.Separador(f, 1);
            Assert.Equal(new[] { 24.81, 7.46, 4.69, 29.5 }, Totais(f));
            Ambiente.Fecha(f);

            // Opened with no client, the totals dialog shows zeros rather than refusing.
            f = Ambiente.AbreEncomendas();
            Ambiente.Separador(f, 1);
            Assert.Equal(new[] { 0.0, 0, 0, 0 }, Totais(f));
            Ambiente.Fecha(f);
        }

        static double[] Totais(formEncomendas f)
        {
            double[] vistos = null;
            Ambiente.QuandoAbrir<formTotaisEncomenda>(t =>
            {
                // Reads the four fields in order (net goods, discounts, VAT, document total), each
                // rounded to 2 decimals so the results compare exactly.
                vistos = new[] { "evalIncidencia", "evalDescontos", "evalIva", "evalTotalDoc" }.Select(n => Math.Round(Ambiente.Campo<Valor>(t, n).Val, 2)).ToArray();
                // Closing from inside the handler lets Menu return, and then the captured values
                // are returned.
                Ambiente.Chama(t, "menuFechar_Click", null, EventArgs.Empty);
            });
            Ambiente.Menu(f, "menuTotaisEncomenda");
            return vistos;
        }

        /// <summary>Printing the order: header, client, lines with price (tax value included) and discounts, totals reach the serial printer.</summary>
        [Fact]
        public void ImprimirEncomenda()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            // The tax value is added to P2's unit price on the printout: 12 + 0.5 prints as
            // 12.500.
            Ambiente.Dados("update produtos set valorimposto=0.5 where codigo='P2'");
            // The using disposes the test printer after the checks. Lido returns what the order
            // print sent to it.
            using (Ambiente.Impressora imp = Ambiente.NovaImpressora())
            {
                formEncomendas f = Ambiente.AbreEncomendas("C1");
                Linha(f, "P1", 3);
                Linha(f, "P2", 1);
                Ambiente.Separador(f, 1);
                Ambiente.Menu(f, "menuImprimirEncomenda");
                // Read before the form is closed.
                string texto = imp.Lido();
                Ambiente.Fecha(f);
                Assert.Contains("Empresa de Teste, Lda", texto);
                Assert.Contains("  Cliente Um", texto);
                Assert.Contains("  Rua A", texto);
                Assert.Contains("Data da Encomenda :" + DateTime.Today.ToString("dd-MM-yyyy"), texto);
                Assert.Contains("Produto                 Qty     Preco Descontos", texto);
                Assert.Contains("Parafuso", texto);
                // Quantity 3.00, price 2.000 and the three discounts joined by "+" print on the
                // line under the description.
                Assert.Contains("                       3.00     2.000    10+0+0", texto);
                Assert.Contains("Martelo", texto);
                Assert.Contains("                       1.00    12.500    10+0+0", texto);
                Assert.Contains("          Total Documento :               20.54", texto);
            }
        }

        /// <summary>Order printing settings: without prices the description and quantity share a line, without totals none print.</summary>
        [Fact]
        public void ImprimirSemPrecosNemTotais()
        {
            // Both print options are turned off in Configura for this base.
            Ambiente.NovaBase("update Configura set imprimeprecodescontoencomenda=0, imprimetotaisencomenda=0");
            Ambiente.ClienteEProdutos();
            // A description longer than the printed column.
            Ambiente.Dados("update produtos set descricao='Parafuso sextavado inox A2 de oito por cem' where codigo='P1'");
            using (Ambiente.Impressora imp = Ambiente.NovaImpressora())
            {
                formEncomendas f = Ambiente.AbreEncomendas("C1");
                Linha(f, "P1", 3);
                Ambiente.Separador(f, 1);
                Ambiente.Menu(f, "menuImprimirEncomenda");
                string texto = imp.Lido();
                Ambiente.Fecha(f);
                Assert.Contains("Descricao                                   Qty", texto);
                // The description is cut to its first 30 characters, "Parafuso sextavado inox A2
                // de ", padded to column 43 and followed by the quantity 3.00 and a carriage
                // return.
                Assert.Contains("Parafuso sextavado inox A2 de ".PadRight(43) + "3.00\r", texto);
                // No totals line is printed at all.
                Assert.DoesNotContain("Total", texto);
            }
        }

        /// <summary>Order printing error path: a printer port that cannot be opened gives a warning, no exception.</summary>
        [Fact]
        public void ImprimirSemImpressoraAvisa()
        {
            // Points the printer port at a path the test expects cannot be opened.
            Ambiente.NovaBase("update Configura set printer_comport='/tmp/mobileenc-teste-sem-porta'");
            Ambiente.ClienteEProdutos();
            formEncomendas f = Ambiente.AbreEncomendas("C1");
            Linha(f, "P1", 3);
            Ambiente.Separador(f, 1);
            using (Ambiente.Caixas c = new Ambiente.Caixas())
            {
                Ambiente.Menu(f, "menuImprimirEncomenda");
                // A single warning box and no exception reaching the test.
                Assert.Equal(new[] { "Ocorreu um erro ao tentar imprimir o documento!" }, c.Textos);
            }
            Ambiente.Fecha(f);
        }

        /// <summary>Visits are recorded for the client, listed (this seller's only) and deleted.</summary>
        [Fact]
        public void VisitasRegistaListaEElimina()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            // A visit by seller '02' must be neither listed nor deleted by this seller, '01'.
            Ambiente.Dados("insert into visitas (vendedor,cliente,data,hora,guid,enviadoecn) values ('02','C1','2026-01-05','10:00','x','N')");
            formEncomendas f = Ambiente.AbreEncomendas("C1");
            Ambiente.Separador(f, 2);
            // Three Yes answers. The first registration asks one question, and the second, on the
            // same day, asks two.
            using (new Ambiente.Caixas(DialogResult.Yes, DialogResult.Yes, DialogResult.Yes))
            {
                Ambiente.Menu(f, "menuRegistaVisita");
                Ambiente.Menu(f, "menuRegistaVisita");
            }
            // Both registrations are stored for today, with the date passed as yyyy-MM-dd.
            Assert.Equal("2", Valor("select count(*) from visitas where vendedor='01' and cliente='C1' and data=@p0 and enviadoecn='N'", DateTime.Today.ToString("yyyy-MM-dd")));
            int listadas = 0, restam = 0, abertos = -1;
            Ambiente.QuandoAbrir<formHistoricoVisitas>(h =>
            {
                C1FlexGrid g = Ambiente.Grelha(h, "gridVisitas");
                // Rows.Count - 1 skips the grid's header row, so the other seller's visit is not
                // among the two listed.
                listadas = g.Rows.Count - 1;
                g.Row = 1;
                // Counts the connections open on MobileEnc.sdf before the delete. The difference
                // after it must be 0.
                int antes = Ambiente.Abertos("MobileEnc.sdf");
                using (new Ambiente.Caixas(DialogResult.Yes))
                    Ambiente.Chama(h, "menuEliminar_Click", null, EventArgs.Empty);
                abertos = Ambiente.Abertos("MobileEnc.sdf") - antes;
                restam = g.Rows.Count - 1;
                Ambiente.Chama(h, "menuFechar_Click", null, EventArgs.Empty);
            });
            Ambiente.Menu(f, "menuHistoricoVisitas");
            Assert.Equal(2, listadas);
            Assert.Equal(1, restam);
            Assert.Equal(0, abertos);
            // One of this seller's visits is left.
            Assert.Equal("1", Valor("select count(*) from visitas where vendedor='01'"));
            Ambiente.Fecha(f);
        }

        /// <summary>Visits: a second visit on the same day is asked about, and a No to either question records nothing.</summary>
        [Fact]
        public void VisitaRepetidaOuNaoConfirmadaNaoFicaRegistada()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            formEncomendas f = Ambiente.AbreEncomendas("C1");
            Ambiente.Separador(f, 2);
            // Answers in order: No to the first registration, Yes to the second, No to the third.
            using (Ambiente.Caixas c = new Ambiente.Caixas(DialogResult.No, DialogResult.Yes, DialogResult.No))
            {
                Ambiente.Menu(f, "menuRegistaVisita");
                // The No leaves nothing recorded.
                Assert.Equal("0", Valor("select count(*) from visitas"));
                Ambiente.Menu(f, "menuRegistaVisita");
                Ambiente.Menu(f, "menuRegistaVisita");
                // The third registration's first box, Textos[2], is the same-day warning. The No
                // to it records nothing, so one visit remains.
                Assert.Equal("Já registou uma visita para este cliente hoje", c.Textos[2]);
            }
            Assert.Equal("1", Valor("select count(*) from visitas"));
            Ambiente.Fecha(f);
        }

        /// <summary>Competitor prices are recorded with new competitors and notes, listed and deleted.</summary>
        [Fact]
        public void PrecosConcorrencia()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            // Loja Norte already exists as a competitor. Loja Sul is added by saving a price under
            // it.
            Ambiente.Dados("insert into concorrenciaconc (concorrente) values ('Loja Norte')");
            formEncomendas f = Ambiente.AbreEncomendas("C1");
            // Lists Martelo (P2), the product the prices are recorded for.
            Ambiente.Pesquisa(f, "Martelo");
            int listados = 0, restam = 0;
            Ambiente.QuandoAbrir<formConcorrencia>(c =>
            {
                Grava(c, "Loja Norte", "Campanha", 9.5);
                Grava(c, "Loja Sul", "Campanha", 11);
                C1FlexGrid h = Ambiente.Grelha(c, "gridHistorico");
                // Two history rows, one per saved price.
                listados = h.Rows.Count - 1;
                // One Yes each for deleting the current history row, the current competitor and
                // the current note.
                using (new Ambiente.Caixas(DialogResult.Yes, DialogResult.Yes, DialogResult.Yes))
                {
                    Ambiente.Chama(c, "butEliminarHistorico_Click", null, EventArgs.Empty);
                    Ambiente.Chama(c, "butEliminarConcorrente_Click", null, EventArgs.Empty);
                    Ambiente.Chama(c, "butEliminarObservacoes_Click", null, EventArgs.Empty);
                }
                restam = h.Rows.Count - 1;
                Ambiente.Chama(c, "menuCancelar_Click", null, EventArgs.Empty);
            });
            Ambiente.Menu(f, "menuPrecosConcorrencia");
            Assert.Equal(2, listados);
            Assert.Equal(1, restam);
            DataTable t = Ambiente.Tabela("select produto,concorrente,preco,observa,enviadoecn from concorrencia");
            // Only Loja Sul's price survives, so the history row and the competitor deleted were
            // Loja Norte's. The note "Campanha" was removed from concorrenciaobs, while the price
            // row keeps it.
            Assert.Equal(new object[] { "P2", "Loja Sul", 11.0, "Campanha", "N" }, t.Rows.Cast<DataRow>().Single().ItemArray);
            Assert.Equal("Loja Sul", Valor("select group_concat(concorrente) from concorrenciaconc"));
            Assert.Equal("0", Valor("select count(*) from concorrenciaobs"));
            Ambiente.Fecha(f);
        }

        /// <summary>
        /// Typed combo texts let a new competitor or note be entered. An empty text or a 0 price
        /// exercises the refusals.
        /// </summary>
        static void Grava(formConcorrencia c, string concorrente, string obs, double preco)
        {
            Ambiente.Campo<ComboBox>(c, "comboConcorrente").Text = concorrente;
            Ambiente.Campo<ComboBox>(c, "comboObservacoes").Text = obs;
            Ambiente.Campo<Valor>(c, "evalPreco").Val = preco;
            Ambiente.Chama(c, "menuGravar_Click", null, EventArgs.Empty);
        }

        /// <summary>Competitor price refusals: no product listed, no price, no competitor.</summary>
        [Fact]
        public void PrecosConcorrenciaRecusados()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            formEncomendas f = Ambiente.AbreEncomendas("C1");
            using (Ambiente.Caixas cx = new Ambiente.Caixas())
            {
                // Fired before any product is listed, which gives the first refusal.
                Ambiente.Menu(f, "menuPrecosConcorrencia");
                Ambiente.Pesquisa(f, "Martelo");
                Ambiente.QuandoAbrir<formConcorrencia>(c =>
                {
                    // A 0 price is refused as "no price".
                    Grava(c, "Loja Norte", "", 0);
                    // An empty competitor is refused even with a price.
                    Grava(c, "", "", 9.5);
                    Ambiente.Chama(c, "menuCancelar_Click", null, EventArgs.Empty);
                });
                Ambiente.Menu(f, "menuPrecosConcorrencia");
                Assert.Equal(new[] { "Não tem nenhum produto seleccionado!", "Não pode gravar sem preço!", "Não pode gravar sem concorrente!" }, cx.Textos);
            }
            // None of the three attempts stored a price.
            Assert.Equal("0", Valor("select count(*) from concorrencia"));
            Ambiente.Fecha(f);
        }

        /// <summary>The client statement: the client's documents signed by what they do to the account, then the balance.</summary>
        [Fact]
        public void ExtratoCliente()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            // C1 has an invoice (D+, total 100, open 60) and a credit note (D-, 30). C2's row must
            // not appear.
            Ambiente.Dados("insert into movcliente (cliente,tipo,numero,data,datavenc,totaldoc,saldodoc,afecta) values " +
                "('C1','FT','7','2026-01-10','2026-02-10',100,60,'D+'),('C1','NC','2','2026-02-01','2026-02-01',30,30,'D-'),('C2','FT','8','2026-01-11','2026-02-11',50,50,'D+')");
            formEncomendas f = Ambiente.AbreEncomendas("C1");
            List<string> linhas = new List<string>();
            Ambiente.QuandoAbrir<formExtratoCliente>(e =>
            {
                C1FlexGrid g = Ambiente.Grelha(e, "gridExtracto");
                for (int r = 1; r < g.Rows.Count; r++)
                    linhas.Add(string.Join("|", new[] { "tipo", "numero", "totaldoc", "saldodoc" }.Select(c => Convert.ToString(Ambiente.Celula(g, r, c)))));
                Ambiente.Chama(e, "menuFechar_Click", null, EventArgs.Empty);
            });
            Ambiente.Menu(f, "menuExtratoCliente");
            // The D- note is shown negated in both columns. A blank row comes next, then the
            // balance 60 - 30 = 30 under saldodoc.
            Assert.Equal(new[] { "FT|7|100|60", "NC|2|-30|-30", "|||", "|SALDO||30" }, linhas);
            Ambiente.Fecha(f);
        }

        /// <summary>The client and product statements refused with no client chosen.</summary>
        [Fact]
        public void ExtratosRecusadosSemCliente()
        {
            Ambiente.NovaBase();
            formEncomendas f = Ambiente.AbreEncomendas();
            using (Ambiente.Caixas c = new Ambiente.Caixas())
            {
                Ambiente.Menu(f, "menuExtratoCliente");
                Ambiente.Menu(f, "menuExtratoProduto");
                // Both statements refuse with the same text.
                Assert.Equal(2, c.Textos.Count(t => t == "Tem que seleccionar o cliente para visualizar o extrato!"));
            }
            Ambiente.Fecha(f);
        }

        /// <summary>The product statement: the client's movements of the product clicked, then of all products.</summary>
        [Fact]
        public void ExtratoProduto()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            // Three C1 movements (two of P1, one of P2) and one C2 movement, which must not
            // appear.
            Ambiente.Dados("insert into movproduto (cliente,produto,data,tipo,numero,quantidade,preco,desconto1,desconto2,desconto3,bonus,afectastk) values " +
                "('C1','P1','2026-01-10','FT','7',5,2,10,0,0,1,'S-'),('C1','P2','2026-01-12','FT','9',2,12,0,0,0,0,'S-'),('C1','P1','2026-02-01','NC','2',1,2,0,0,0,0,'E-'),('C2','P1','2026-01-11','FT','8',4,2,0,0,0,0,'S-')");
            formEncomendas f = Ambiente.AbreEncomendas("C1");
            Linha(f, "P1", 1);
            Ambiente.Separador(f, 1);
            Selecciona(f, "P1");
            // The click makes the current order line's product the one the product statement opens
            // on.
            Ambiente.Chama(f, "gridEncomenda_Click", null, EventArgs.Empty);
            List<string> linhas = new List<string>();
            Ambiente.QuandoAbrir<formExtratoProduto>(e =>
            {
                Lista(e, linhas);
                Ambiente.Chama(e, "menuVerTodosProdutos_Click", null, EventArgs.Empty);
                Lista(e, linhas);
                Ambiente.Chama(e, "menuFechar_Click", null, EventArgs.Empty);
            });
            Ambiente.Menu(f, "menuExtratoProduto");
            // The 'S-' rows show their quantity negated (5 → -5), while the 'E-' row keeps 1.
            // After "all products", the rows run by date and gain the description column.
            Assert.Equal(new[] { "Parafuso", "FT|7|-5|2|10|1", "NC|2|1|2|0|0",
                "Todos os Produtos", "FT|7|-5|2|10|1|Parafuso", "FT|9|-2|12|0|0|Martelo", "NC|2|1|2|0|0|Parafuso" }, linhas);
            Ambiente.Fecha(f);
        }

        static void Lista(formExtratoProduto e, List<string> linhas)
        {
            C1FlexGrid g = Ambiente.Grelha(e, "gridExtrato");
            linhas.Add(Ambiente.Campo<Label>(e, "lblProduto").Text);
            string[] colunas = { "tipo", "numero", "quantidade", "preco", "desconto1", "bonus", "descricao" };
            for (int r = 1; r < g.Rows.Count; r++)
                linhas.Add(string.Join("|", colunas.Where(c => g.Cols[c].Visible).Select(c => Convert.ToString(Ambiente.Celula(g, r, c)))));
        }

        /// <summary>Orders sent by ECN: the order tab shows the lines already sent only while the menu item is ticked.</summary>
        [Fact]
        public void EncomendasEnviadasECN()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            // A sent P2 line, hidden from the order tab by default.
            Ambiente.Dados("insert into movimentos (enviadoecn,proveniencia,cliente,produto,data,hora,quantidade,preco,desconto1,desconto2,desconto3) values ('S','E','C1','P2','2026-01-10','10:00:00',4,12,0,0,0)");
            formEncomendas f = Ambiente.AbreEncomendas("C1");
            Linha(f, "P1", 1);
            Ambiente.Separador(f, 1);
            C1FlexGrid g = Ambiente.Grelha(f, "gridEncomenda");
            Browse b = Ambiente.Campo<Browse>(f, "m_gridEncomenda");
            // Header plus the unsent P1 line.
            Assert.Equal(2, g.Rows.Count);
            Ambiente.Menu(f, "menuVerEnviadasECN");
            // The sent P2 line appears as row 2, after P1.
            Assert.Equal(3, g.Rows.Count);
            Assert.Equal("P2", b.GetValorColuna("produto", 2));
            Assert.Equal("S", b.GetValorColuna("enviadoecn", 2));
            Assert.Equal(4.0, b.GetValorColuna("quantidade", 2));
            // Unticking hides it again.
            Ambiente.Menu(f, "menuVerEnviadasECN");
            Assert.Equal(2, g.Rows.Count);
            Ambiente.Fecha(f);
        }
    }
}
