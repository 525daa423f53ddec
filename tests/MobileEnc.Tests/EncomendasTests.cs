/*
 * Exercises formEncomendas itself: choosing the client, finding products, the product sheet, order
 * lines and their edits, deleting the order, bonus tiers, price and discount settings, promotions,
 * scanner entry and creating a product. Abre builds fresh databases with the shared client and
 * products and opens the form with no client chosen. Tests then pick a client, search products
 * into gridProdutos, and tap or type into cells through MostraEToca and Escreve. Results are read
 * back from movimentos through Movimento, which also requires exactly one row per client and
 * product, or from a sheet grid through Ficha, keyed by caption.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

namespace MobileEnc.Tests
{
    /// <summary>The order screen (formEncomendas), what it opens and the sales rules they rest on.</summary>
    public class EncomendasTests
    {
        /// <summary>Fresh databases with the client and products, and the order screen opened as formMenu opens it.</summary>
        static formEncomendas Abre(string configExtra = null)
        {
            // configExtra is extra SQL for the new base, such as an "update Configura" that sets
            // options before the form reads them.
            Ambiente.NovaBase(configExtra);
            Ambiente.ClienteEProdutos();
            return Ambiente.AbreEncomendas();
        }

        /// <summary>Scrolls the cell into view, then taps it.</summary>
        static void MostraEToca(C1FlexGrid grid, int row, string coluna)
        {
            // The column name is turned into the index that ShowCell takes.
            grid.ShowCell(row, grid.Cols[coluna].Index);
            Ambiente.Toca(grid, row, coluna);
        }

        /// <summary>Taps a cell and types a value into the editor it opened, ended with Enter.</summary>
        static void Escreve(C1FlexGrid grid, int row, string coluna, string texto)
        {
            MostraEToca(grid, row, coluna);
            Ambiente.Escreve(grid, texto);
            // The false argument tells FinishEditing not to cancel, so the typed text is committed
            // as if Enter were pressed.
            grid.FinishEditing(false);
        }

        /// <summary>First data row whose column holds the value, or -1.</summary>
        static int Linha(C1FlexGrid grid, string coluna, string valor)
        {
            // Starts at 1 to skip the header row. Trim lets codes stored with padding match.
            for (int r = 1; r < grid.Rows.Count; r++)
                if (Convert.ToString(Ambiente.Celula(grid, r, coluna)).Trim() == valor) return r;
            // Callers that pass -1 on as a row are expected to fail, which exposes a missing
            // product.
            return -1;
        }

        /// <summary>The data sheet (client or product) as caption → value.</summary>
        static Dictionary<string, string> Ficha(C1FlexGrid grid)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            // Row 0 is the header. A repeated caption keeps the value of its last row.
            for (int r = 1; r < grid.Rows.Count; r++)
                d[Convert.ToString(Ambiente.Celula(grid, r, "Caption"))] = Convert.ToString(Ambiente.Celula(grid, r, "Value"));
            return d;
        }

        /// <summary>Taps a letter of the A..Z (listViewLetras) or Aa..Zz (listViewLetras1) list.</summary>
        static void Letra(formEncomendas f, string lista, string letra)
        {
            ListView lv = Ambiente.Campo<ListView>(f, lista);
            // Clears any previous selection so only the wanted letter is selected when the handler
            // reads it.
            lv.SelectedItems.Clear();
            foreach (ListViewItem i in lv.Items)
                if (i.Text == letra) i.Selected = true;
            // The ListView is passed as sender.
            Ambiente.Chama(f, lista + "_ItemActivate", lv, EventArgs.Empty);
        }

        static DataRow Movimento(string cliente, string produto)
        {
            DataTable t = Ambiente.Tabela("select * from movimentos where cliente=@p0 and produto=@p1", cliente, produto);
            // Fails if +, - or a typed quantity created a second line for the same client and
            // product, or none.
            Assert.Equal(1, t.Rows.Count);
            return t.Rows[0];
        }

        const string Promocao = "insert into tabdescontos (produto,armazem,cliente,datainicial,datafinal,promo,preco,desconto1,desconto2,desconto3,codigopromocao,designacao,info,codigobonus) values (@p0,'001','C1',@p1,@p2,'S',9.5,10,5,0,'PX','Promo','',@p3)";

        /// <summary>Choosing the client: the Cliente tab opens the picker; the chosen client's sheet and name are shown.</summary>
        [Fact]
        public void ClienteEscolhidoMostraFicha()
        {
            formEncomendas f = Abre();
            // Registered first because opening tab 2 without a client opens the client picker.
            Ambiente.QuandoAbrir<formPesquisaClientes>(fp => Ambiente.EscolheCliente(fp, "C1"));
            Ambiente.Separador(f, 2);
            Dictionary<string, string> ficha = Ficha(Ambiente.Grelha(f, "gridCliente"));
            Assert.Equal("C1", ficha["Código:"]);
            Assert.Equal("Cliente Um", ficha["Nome:"]);
            // C1's price list is 2 and its first discount is 10.
            Assert.Equal("2", ficha["Preçário:"]);
            Assert.Equal("10.00", ficha["Desc.1:"]);
            Assert.Equal("Cliente Um", Ambiente.Campo<Label>(f, "lblNomeCliente").Text);
            Ambiente.Fecha(f);
        }

        /// <summary>Choosing the client: a blocked client is picked but refused on ordering unless the setting allows it.</summary>
        [Fact]
        public void ClienteBloqueadoSoEncomendaComADefinicao()
        {
            formEncomendas f = Abre();
            // C2 is the blocked client. Choosing it is allowed, and only ordering is refused.
            Ambiente.EscolheCliente(f, "C2");
            Ambiente.Pesquisa(f, "Parafuso");
            C1FlexGrid gp = Ambiente.Grelha(f, "gridProdutos");
            using (Ambiente.Caixas caixas = new Ambiente.Caixas(DialogResult.OK))
            {
                MostraEToca(gp, 1, "Mais");
                Assert.Equal("Cliente Inactivo!\nNão pode efectuar encomendas.", caixas.Textos[0]);
            }
            // The refused tap wrote no line.
            Assert.Equal(0, Ambiente.Dados("select count(*) from movimentos"));
            // After the refusal the form shows the client tab.
            Assert.Equal(2, Ambiente.Campo<TabControl>(f, "tabControl1").SelectedIndex);

            // Changed in the database; LerConfiguracao reloads it into MainMod so the open form
            // sees it.
            Ambiente.Config("update Configura set movimentaclientesbloqueados='S'");
            MainMod.LerConfiguracao();
            // Back to the products tab before tapping +.
            Ambiente.Separador(f, 0);
            MostraEToca(gp, 1, "Mais");
            Assert.Equal(1.0, Movimento("C2", "P1")["quantidade"]);
            Ambiente.Fecha(f);
        }

        /// <summary>Finding products: search by description, code and family, the letter lists and the promotions, with the client's prices.</summary>
        [Fact]
        public void ProdutosPorPesquisaLetrasEPromocoes()
        {
            formEncomendas f = Abre();
            // A P2 promotion for C1 that the letter list "Pp" later shows.
            Ambiente.Dados(Promocao, "P2", "", "", "");
            Ambiente.EscolheCliente(f, "C1");
            C1FlexGrid gp = Ambiente.Grelha(f, "gridProdutos");

            Ambiente.Pesquisa(f, "rafu");
            // "rafu" matches inside "Parafuso": one data row plus the header.
            Assert.Equal(2, gp.Rows.Count);
            Assert.Equal("P1", Ambiente.Celula(gp, 1, "Codigo"));
            Assert.Equal(2.0, Ambiente.Celula(gp, 1, "Preco"));
            // The client's price list (2.0) and first discount (10) fill the row.
            Assert.Equal(10.0, Ambiente.Celula(gp, 1, "Desconto1"));

            Ambiente.Campo<esel>(f, "eselTipoPesq").m_ctrl.SelectedIndex = 1;
            Ambiente.Campo<CheckBox>(f, "checkSoInicio").Checked = true;
            // With the code search and "only at start", "P" matches P1 and P2, giving 3 rows with
            // the header.
            Ambiente.Pesquisa(f, "P");
            Assert.Equal(3, gp.Rows.Count);

            Ambiente.Campo<esel>(f, "eselTipoPesq").m_ctrl.SelectedIndex = 3;
            Ambiente.Campo<esel>(f, "eselConteudoPesq").m_ctrl.SelectedIndex = 1;
            // This search choice needs no typed text, so the button handler is called directly; it
            // finds only P2.
            Ambiente.Chama(f, "butPesquisa_Click", null, EventArgs.Empty);
            Assert.Equal(2, gp.Rows.Count);
            Assert.Equal("P2", Ambiente.Celula(gp, 1, "Codigo"));

            Letra(f, "listViewLetras", "P");
            // Tapping a single letter moves the search to tab 2, where the two-letter list is.
            Assert.Equal(2, Ambiente.Campo<TabControl>(f, "tabPesq").SelectedIndex);
            Letra(f, "listViewLetras1", "Pa");
            Assert.Equal(2, gp.Rows.Count);
            // "Pa" narrows to Parafuso.
            Assert.Equal("Parafuso", Ambiente.Celula(gp, 1, "Descricao"));

            // The promotion row is listed with its prices cleared: the line takes the promotion's own.
            Letra(f, "listViewLetras", "Pp");
            Assert.Equal(2, gp.Rows.Count);
            Assert.Equal("P2", Ambiente.Celula(gp, 1, "Codigo"));
            Assert.Equal(0.0, Ambiente.Celula(gp, 1, "Preco"));

            // A description search with nothing typed is refused.
            Ambiente.Campo<esel>(f, "eselTipoPesq").m_ctrl.SelectedIndex = 0;
            using (Ambiente.Caixas caixas = new Ambiente.Caixas(DialogResult.OK))
            {
                // An empty search box is refused with a message.
                Ambiente.Pesquisa(f, "");
                Assert.Equal("Tem que introduzir digitos no campo de pesquisa!", caixas.Textos[0]);
            }
            Ambiente.Fecha(f);
        }

        /// <summary>The product sheet of the product tapped, with the client's price, promotion and stock by warehouse and batch.</summary>
        [Fact]
        public void FichaDoProduto()
        {
            formEncomendas f = Abre();
            Ambiente.Dados(Promocao, "P2", "", "", "");
            // P2 has 3 units in 001 under batch L1 valid to 2027-01-31, and 2 in 002 with no
            // batch, which gives 5 in total.
            Ambiente.Dados("insert into armazensexistencia values ('P2','001','L1','2024-01-01','2027-01-31',3),('P2','002','','','',2)");
            Ambiente.EscolheCliente(f, "C1");
            Ambiente.Pesquisa(f, "Martelo");
            // Tapping the description makes P2 the product the sheet shows.
            MostraEToca(Ambiente.Grelha(f, "gridProdutos"), 1, "Descricao");
            Ambiente.Separador(f, 3);
            Dictionary<string, string> ficha = Ficha(Ambiente.Grelha(f, "gridProduto"));
            Assert.Equal("P2", ficha["Código:"]);
            Assert.Equal("Martelo", ficha["Descrição:"]);
            Assert.Equal("12.000", ficha["PV2:"]);
            Assert.Equal("10.00", ficha["Desc.1:"]);
            // StartsWith because the promotion row carries more text after the price. The price is
            // formatted with "N" in the current culture.
            Assert.StartsWith(9.5.ToString("N") + "€", ficha["PROMOÇÃO"]);
            // The batch and its validity date, shown as dd-MM-yyyy, follow the stock quantity.
            Assert.Equal("3.00 (Lot.L1/Val.31-01-2027)", ficha["Ex.Arm(001):"]);
            Assert.Equal("2.00", ficha["Ex.Arm(002):"]);
            Assert.Equal("5.00", ficha["Ex.Total:"]);
            Ambiente.Fecha(f);
        }

        /// <summary>
        /// Order lines: +, - and a typed quantity keep one unsent line per client and product, priced by the discount table;
        /// price and discount edits on the order tab are stored.
        /// </summary>
        [Fact]
        public void LinhasDaEncomenda()
        {
            formEncomendas f = Abre();
            Ambiente.EscolheCliente(f, "C1");
            // "r" lists both Martelo and Parafuso.
            Ambiente.Pesquisa(f, "r");
            C1FlexGrid gp = Ambiente.Grelha(f, "gridProdutos");
            int martelo = Linha(gp, "Codigo", "P2"), parafuso = Linha(gp, "Codigo", "P1");
            MostraEToca(gp, martelo, "Mais");
            MostraEToca(gp, martelo, "Mais");
            // Two taps on + and one on - leave quantity 1 on a single line.
            MostraEToca(gp, martelo, "Menos");
            // Typing 7 sets P1's quantity directly.
            Escreve(gp, parafuso, "Quantidade", "7");
            DataRow m = Movimento("C1", "P2");
            Assert.Equal(1.0, m["quantidade"]);
            Assert.Equal(12.0, m["preco"]);
            Assert.Equal(10.0, m["desconto1"]);
            // No promotion was seeded, so the line is regular: price list 2, 12, with the client's
            // 10% discount.
            Assert.Equal("N", m["promo"]);
            Assert.Equal(7.0, Movimento("C1", "P1")["quantidade"]);

            Ambiente.Separador(f, 1);
            C1FlexGrid ge = Ambiente.Grelha(f, "gridEncomenda");
            int l = Linha(ge, "produto", "P2");
            // The price edit on the order tab is stored on the line.
            Escreve(ge, l, "Preco", "11.5");
            Escreve(ge, Linha(ge, "produto", "P2"), "Desconto2", "3");
            m = Movimento("C1", "P2");
            Assert.Equal(11.5, m["preco"]);
            Assert.Equal(3.0, m["desconto2"]);
            Ambiente.Fecha(f);
        }

        /// <summary>Order lines: with no client, or on an inactive product, no line is written.</summary>
        [Fact]
        public void LinhaRecusadaSemClienteOuProdutoInactivo()
        {
            formEncomendas f = Abre();
            // P2 is made inactive.
            Ambiente.Dados("update produtos set situacao='0' where codigo='P2'");
            Ambiente.Pesquisa(f, "r");
            C1FlexGrid gp = Ambiente.Grelha(f, "gridProdutos");
            using (Ambiente.Caixas caixas = new Ambiente.Caixas(DialogResult.OK, DialogResult.OK))
            {
                // With no client, tapping + opens the client picker; cancelling it leads to the
                // "no client" message.
                Ambiente.QuandoAbrir<formPesquisaClientes>(fp => Ambiente.Chama(fp, "menuCancelar_Click", null, EventArgs.Empty));
                MostraEToca(gp, Linha(gp, "Codigo", "P1"), "Mais");
                Assert.Equal("Não definiu o cliente!", caixas.Textos[0]);
                MostraEToca(gp, Linha(gp, "Codigo", "P2"), "Mais");
                // P2's tap gives the inactive-product message.
                Assert.Equal("Produto Inactivo!\nNão pode efectuar encomendas.", caixas.Textos[1]);
            }
            // Neither refusal wrote a line.
            Assert.Equal(0, Ambiente.Dados("select count(*) from movimentos"));
            Ambiente.Fecha(f);
        }

        /// <summary>
        /// Order lines: typed quantities below zero become 0; discounts outside 0..100 are refused; a promotion line's price
        /// cannot be edited, nor any price when the setting forbids it.
        /// </summary>
        [Fact]
        public void EdicoesForaDosLimitesOuNaoPermitidas()
        {
            formEncomendas f = Abre();
            Ambiente.Dados(Promocao, "P2", "", "", "");
            Ambiente.EscolheCliente(f, "C1");
            Ambiente.Pesquisa(f, "r");
            C1FlexGrid gp = Ambiente.Grelha(f, "gridProdutos");
            // A negative typed quantity is stored as 0 on a line that still exists.
            Escreve(gp, Linha(gp, "Codigo", "P1"), "Quantidade", "-4");
            Assert.Equal(0.0, Movimento("C1", "P1")["quantidade"]);
            // + then brings P1 to 1, and P2 gets a line under its promotion.
            MostraEToca(gp, Linha(gp, "Codigo", "P1"), "Mais");
            MostraEToca(gp, Linha(gp, "Codigo", "P2"), "Mais");

            Ambiente.Separador(f, 1);
            C1FlexGrid ge = Ambiente.Grelha(f, "gridEncomenda");
            using (Ambiente.Caixas caixas = new Ambiente.Caixas(DialogResult.OK))
            {
                // 150 is outside 0..100 and is refused.
                Escreve(ge, Linha(ge, "produto", "P1"), "Desconto1", "150");
                Assert.Equal("Desconto 1 Inválido!", caixas.Textos[0]);
            }
            // The refused value is not stored.
            Assert.Equal(0.0, Movimento("C1", "P1")["desconto1"]);

            MostraEToca(ge, Linha(ge, "produto", "P2"), "Preco");
            // The promotion line's price opens no editor.
            Assert.False(Ambiente.Campo<TextBox>(ge, "editor").Visible);
            Ambiente.Fecha(f);

            // A fresh base where price changes are forbidden.
            f = Abre("update Configura set alteraprecos='N'");
            Ambiente.EscolheCliente(f, "C1");
            Ambiente.Pesquisa(f, "r");
            MostraEToca(Ambiente.Grelha(f, "gridProdutos"), Linha(Ambiente.Grelha(f, "gridProdutos"), "Codigo", "P1"), "Mais");
            Ambiente.Separador(f, 1);
            ge = Ambiente.Grelha(f, "gridEncomenda");
            // Row 1 is P1's regular line, and its price is locked too.
            MostraEToca(ge, 1, "Preco");
            Assert.False(Ambiente.Campo<TextBox>(ge, "editor").Visible);
            Ambiente.Fecha(f);
        }

        /// <summary>Order lines (drint on an empty unit position): the unit cycles blank → UN → CX → blank, only on a line with quantity.</summary>
        [Fact]
        public void UnidadesEmCiclo()
        {
            formEncomendas f = Abre();
            Ambiente.EscolheCliente(f, "C1");
            Ambiente.Pesquisa(f, "Parafuso");
            C1FlexGrid gp = Ambiente.Grelha(f, "gridProdutos");
            // With no quantity, tapping the unit writes no line.
            MostraEToca(gp, 1, "Unidade");
            Assert.Equal(0, Ambiente.Dados("select count(*) from movimentos"));
            MostraEToca(gp, 1, "Mais");
            // Each tap moves one step: UN at position 0, CX at 1, then blank at -1, back to the
            // start.
            string[] esperado = { "UN", "CX", "" };
            int[] posicao = { 0, 1, -1 };
            for (int i = 0; i < 3; i++)
            {
                MostraEToca(gp, 1, "Unidade");
                DataRow m = Movimento("C1", "P1");
                Assert.Equal(esperado[i], Convert.ToString(m["unidade"]));
                Assert.Equal(posicao[i], Convert.ToInt32(m["unidadepos"]));
            }
            Ambiente.Fecha(f);
        }

        /// <summary>The order tab lists the client's unsent lines, promotions marked; deleting keeps sent lines and asks first.</summary>
        [Fact]
        public void EncomendaListadaEEliminada()
        {
            formEncomendas f = Abre();
            Ambiente.Dados(Promocao, "P2", "", "", "");
            // A P1 line already sent, which must neither be listed nor deleted.
            Ambiente.Dados("insert into movimentos (enviadoecn,proveniencia,cliente,produto,data,hora,quantidade,preco,desconto1,desconto2,desconto3,promo) values ('S','E','C1','P1','2024-01-02','10:00:00',4,2,0,0,0,'N')");
            Ambiente.EscolheCliente(f, "C1");
            Ambiente.Pesquisa(f, "r");
            C1FlexGrid gp = Ambiente.Grelha(f, "gridProdutos");
            MostraEToca(gp, Linha(gp, "Codigo", "P1"), "Mais");
            MostraEToca(gp, Linha(gp, "Codigo", "P2"), "Mais");
            Ambiente.Separador(f, 1);
            C1FlexGrid ge = Ambiente.Grelha(f, "gridEncomenda");
            // Header plus the unsent P1 and P2 lines; the sent P1 is not listed.
            Assert.Equal(3, ge.Rows.Count);
            // The promotion line is marked green.
            Assert.Equal(System.Drawing.Color.Green, ge.Rows[Linha(ge, "produto", "P2")].StyleNew.BackColor);
            Assert.Equal(9.5, Ambiente.Celula(ge, Linha(ge, "produto", "P2"), "Preco"));

            // The first delete is answered No, the second Yes.
            using (Ambiente.Caixas caixas = new Ambiente.Caixas(DialogResult.No, DialogResult.Yes))
            {
                Ambiente.Menu(f, "menuEliminarEncomenda");
                Assert.Equal("Confirma a ELIMINAÇÃO desta encomenda!", caixas.Textos[0]);
                // The No keeps all three lines.
                Assert.Equal(3, Ambiente.Dados("select count(*) from movimentos"));

                Ambiente.Menu(f, "menuEliminarEncomenda");
            }
            Assert.Equal(1, ge.Rows.Count);
            // Only the sent line is left.
            Assert.Equal("S", Ambiente.Dados("select group_concat(enviadoecn) from movimentos"));
            // The product grid's quantity column is reset too.
            Assert.Equal(0.0, Ambiente.Celula(gp, Linha(gp, "Codigo", "P1"), "Quantidade"));
            Ambiente.Fecha(f);
        }

        /// <summary>Bonus tiers: the sheet's bonus row opens the tiers of the product's bonus code.</summary>
        [Fact]
        public void PatamaresDoBonus()
        {
            formEncomendas f = Abre();
            // The P2 promotion carries bonus code B1.
            Ambiente.Dados(Promocao, "P2", "", "", "B1");
            // Two tiers for B1; the B2 tier must not be shown for P2.
            Ambiente.Dados("insert into bonuspatamares values ('B1',1,9,1),('B1',10,99,3),('B2',1,99,7)");
            Ambiente.EscolheCliente(f, "C1");
            Ambiente.Pesquisa(f, "Martelo");
            MostraEToca(Ambiente.Grelha(f, "gridProdutos"), 1, "Mais");
            Ambiente.Separador(f, 1);
            C1FlexGrid ge = Ambiente.Grelha(f, "gridEncomenda");
            MostraEToca(ge, 1, "Descricao");
            // The click after the tap makes P2 the sheet's product.
            Ambiente.Chama(f, "gridEncomenda_Click", ge, EventArgs.Empty);
            Ambiente.Separador(f, 3);
            C1FlexGrid gf = Ambiente.Grelha(f, "gridProduto");
            List<string> tiers = new List<string>();
            Ambiente.QuandoAbrir<formBonusPatamares>(b =>
            {
                C1FlexGrid g = Ambiente.Grelha(b, "gridPatamares");
                for (int r = 1; r < g.Rows.Count; r++)
                    tiers.Add(Ambiente.Celula(g, r, "limiteminimo") + "-" + Ambiente.Celula(g, r, "limitemaximo") + ":" + Ambiente.Celula(g, r, "bonusquantidade"));
                Ambiente.Chama(b, "menuFechar_Click", null, EventArgs.Empty);
            });
            // Tapping the sheet's BÓNUS caption opens the tiers dialog.
            MostraEToca(gf, Linha(gf, "Caption", "BÓNUS"), "Caption");
            Assert.Equal(new[] { "1-9:1", "10-99:3" }, tiers);
            Ambiente.Fecha(f);
        }

        /// <summary>
        /// Bonus tiers (GetBonus): the sheet's bonus is the tier holding the quantity on the product grid: 9 → 1, 10 → 3,
        /// 100 → none.
        /// </summary>
        [Fact]
        public void BonusPeloPatamarDaQuantidade()
        {
            formEncomendas f = Abre();
            Ambiente.Dados(Promocao, "P2", "", "", "B1");
            Ambiente.Dados("insert into bonuspatamares values ('B1',1,9,1),('B1',10,99,3)");
            Ambiente.EscolheCliente(f, "C1");
            Ambiente.Pesquisa(f, "Martelo");
            C1FlexGrid gp = Ambiente.Grelha(f, "gridProdutos");
            string[] quantidades = { "9", "10", "100" };
            // 9 falls in 1..9 → 1.00, 10 falls in 10..99 → 3.00, and 100 is above every tier, so
            // no BÓNUS row is shown.
            string[] bonus = { "1.00", "3.00", null };
            for (int i = 0; i < 3; i++)
            {
                Ambiente.Separador(f, 0);
                Escreve(gp, 1, "Quantidade", quantidades[i]);
                // The click refreshes the sheet with the typed quantity.
                Ambiente.Chama(f, "gridProdutos_Click", gp, EventArgs.Empty);
                Ambiente.Separador(f, 3);
                Dictionary<string, string> ficha = Ficha(Ambiente.Grelha(f, "gridProduto"));
                Assert.Equal(bonus[i], ficha.ContainsKey("BÓNUS") ? ficha["BÓNUS"] : null);
            }
            Ambiente.Fecha(f);
        }

        /// <summary>
        /// Price list and discount slots by the settings ("P": fixed list 1; product discounts, slot 1 ← discount 3,
        /// slot 2 ← discount 1): the product grid, the stored line and the sheet agree.
        /// </summary>
        [Fact]
        public void PrecoEDescontosPelaConfiguracao()
        {
            // Fixed price list 1. Product discounts: slot 1 from product discount 3, slot 2 from
            // product discount 1, slot 3 none.
            formEncomendas f = Abre("update Configura set tipopreco='P', preco='1', tipodesconto='P', desconto1='3', desconto2='1', desconto3=''");
            // Gives P1 a third discount of 4, which lands in slot 1.
            Ambiente.Dados("update produtos set desconto3=4 where codigo='P1'");
            Ambiente.EscolheCliente(f, "C1");
            Ambiente.Pesquisa(f, "Parafuso");
            C1FlexGrid gp = Ambiente.Grelha(f, "gridProdutos");
            Assert.Equal(1.5, Ambiente.Celula(gp, 1, "Preco"));
            Assert.Equal(4.0, Ambiente.Celula(gp, 1, "Desconto1"));
            Assert.Equal(5.0, Ambiente.Celula(gp, 1, "Desconto2"));
            // The empty third slot gives 0.
            Assert.Equal(0.0, Ambiente.Celula(gp, 1, "Desconto3"));
            MostraEToca(gp, 1, "Mais");
            DataRow m = Movimento("C1", "P1");
            // The stored line takes the same four values as the grid.
            Assert.Equal(new object[] { 1.5, 4.0, 5.0, 0.0 }, new[] { m["preco"], m["desconto1"], m["desconto2"], m["desconto3"] });
            Ambiente.Separador(f, 3);
            Dictionary<string, string> ficha = Ficha(Ambiente.Grelha(f, "gridProduto"));
            Assert.Equal("1.500", ficha["PV1:"]);
            Assert.Equal("4.00", ficha["Desc.1:"]);
            Assert.Equal("5.00", ficha["Desc.2:"]);
            Ambiente.Fecha(f);
        }

        /// <summary>
        /// VerTabDescontos: a promotion gives the line its price, discounts and code only inside its dates and for the
        /// configured warehouse; otherwise the client's regular price.
        /// </summary>
        [Fact]
        public void PromocaoSoNoPrazoENoArmazem()
        {
            formEncomendas f = Abre();
            string hoje = DateTime.Now.ToString("yyyy-MM-dd");
            // P1's promotion ended in 2000, so P1 keeps its regular 2.0 and 'N'.
            Ambiente.Dados(Promocao, "P1", "2000-01-01", "2000-12-31", "");
            // P2's promotion is in warehouse 002, not the configured 001, so P2 keeps its regular
            // 12.0.
            Ambiente.Dados(Promocao.Replace("'001'", "'002'"), "P2", "", "", "");
            Ambiente.Dados("insert into produtos (codigo,descricao,situacao,precovenda2,desconto1) values ('P3','Prego','1',0.2,0)");
            // P3's promotion runs only today, and the assertions show the end day is included.
            Ambiente.Dados(Promocao, "P3", hoje, hoje, "");
            Ambiente.EscolheCliente(f, "C1");
            Ambiente.Pesquisa(f, "r");
            C1FlexGrid gp = Ambiente.Grelha(f, "gridProdutos");
            // "r" also matches Prego, so all three products are listed.
            foreach (string p in new[] { "P1", "P2", "P3" }) MostraEToca(gp, Linha(gp, "Codigo", p), "Mais");
            Assert.Equal(new object[] { 2.0, "N" }, new[] { Movimento("C1", "P1")["preco"], Movimento("C1", "P1")["promo"] });
            Assert.Equal(new object[] { 12.0, "N" }, new[] { Movimento("C1", "P2")["preco"], Movimento("C1", "P2")["promo"] });
            DataRow m = Movimento("C1", "P3");
            Assert.Equal(new object[] { 9.5, 10.0, 5.0, "S", "PX" }, new[] { m["preco"], m["desconto1"], m["desconto2"], m["promo"], m["promocao"] });
            Ambiente.Fecha(f);
        }

        /// <summary>Order entry by scanner: with the scanner setting the entry opens at load, asks for the client and saves the scanned line.</summary>
        [Fact]
        public void EncomendaPorScanner()
        {
            Ambiente.NovaBase("update Configura set scanner='S'");
            Ambiente.ClienteEProdutos();
            // On load the scanner setting asks for the client first. The scanner handler is
            // registered inside, since its dialog opens only after the client is chosen.
            Ambiente.QuandoAbrir<formPesquisaClientes>(fp =>
            {
                Ambiente.EscolheCliente(fp, "C1");
                Ambiente.QuandoAbrir<formEncomendasInsScanner>(s =>
                {
                    Ambiente.Campo<TextBox>(s, "txtProduto").Text = "P2";
                    Ambiente.Chama(s, "butPesquisar_Click", null, EventArgs.Empty);
                    // Quantity 3 saved with C1's price 12 and 10% discount.
                    Ambiente.Campo<Valor>(s, "evalQuantidade").Val = 3;
                    Ambiente.Chama(s, "menuGravar_Click", null, EventArgs.Empty);
                    // A code not in Produtos leaves nothing to save.
                    Ambiente.Campo<TextBox>(s, "txtProduto").Text = "X9";
                    Ambiente.Chama(s, "butPesquisar_Click", null, EventArgs.Empty);
                    Assert.Equal("Produto Inexistente !", Ambiente.Campo<Label>(s, "lblDescricao").Text);
                    // After an unknown code, Gravar is disabled.
                    Assert.False(Ambiente.Campo<MenuItem>(s, "menuGravar").Enabled);
                    Ambiente.Chama(s, "menuCancelar_Click", null, EventArgs.Empty);
                });
            });
            // The whole scanner sequence runs inside this open call.
            formEncomendas f = Ambiente.AbreEncomendas();
            DataRow m = Movimento("C1", "P2");
            Assert.Equal(new object[] { 3.0, 12.0, 10.0 }, new[] { m["quantidade"], m["preco"], m["desconto1"] });
            // The form then shows the order tab.
            Assert.Equal(1, Ambiente.Campo<TabControl>(f, "tabControl1").SelectedIndex);
            // Only the P2 line was stored.
            Assert.Equal(1, (int)Ambiente.Dados("select count(*) from movimentos"));
            Ambiente.Fecha(f);
        }

        /// <summary>Order lines: closing stores a quantity still being typed and drops the lines brought back to zero.</summary>
        [Fact]
        public void FecharGravaQuantidadeEmEdicaoEApagaZeros()
        {
            formEncomendas f = Abre();
            Ambiente.EscolheCliente(f, "C1");
            Ambiente.Pesquisa(f, "r");
            C1FlexGrid gp = Ambiente.Grelha(f, "gridProdutos");
            MostraEToca(gp, Linha(gp, "Codigo", "P2"), "Mais");
            // + then - leaves P2 on a line with quantity 0.
            MostraEToca(gp, Linha(gp, "Codigo", "P2"), "Menos");
            MostraEToca(gp, Linha(gp, "Codigo", "P1"), "Quantidade");
            // Typed with no Enter, so the edit is still open when the form closes.
            Ambiente.Escreve(gp, "7");
            Ambiente.Fecha(f);
            DataTable t = Ambiente.Tabela("select produto,quantidade from movimentos");
            Assert.Equal(1, t.Rows.Count);
            // Closing committed P1's 7 and dropped P2's zero line.
            Assert.Equal(new object[] { "P1", 7.0 }, t.Rows[0].ItemArray);
        }

        /// <summary>Creating a product: "Criar um Produto" stores the new product marked to create; a code already used is refused.</summary>
        [Fact]
        public void CriaProduto()
        {
            formEncomendas f = Abre();
            List<string> msg = null;
            // Connections open before the product dialog. Measured again inside, the difference
            // must be 0.
            int antes = Ambiente.Abertos("MobileEnc.sdf"), abertos = -1;
            Ambiente.QuandoAbrir<formProdutosIns>(p =>
            {
                abertos = Ambiente.Abertos("MobileEnc.sdf") - antes;
                // P1 already exists, so saving is refused.
                Ambiente.Campo<TextBox>(p, "txtCodigo").Text = "P1";
                using (Ambiente.Caixas caixas = new Ambiente.Caixas(DialogResult.OK))
                {
                    Ambiente.Chama(p, "menuGravar_Click", null, EventArgs.Empty);
                    msg = caixas.Textos;
                }
                Ambiente.Campo<TextBox>(p, "txtCodigo").Text = "P7";
                Ambiente.Campo<TextBox>(p, "txtDescricao").Text = "Alicate";
                // Index 1 of the group list is stored as "Ferramentas".
                Ambiente.Campo<esel>(p, "eselGrupo").m_ctrl.SelectedIndex = 1;
                Ambiente.Campo<Valor>(p, "evalPvp2").Val = 7.25;
                Ambiente.Chama(p, "menuGravar_Click", null, EventArgs.Empty);
            });
            Ambiente.Menu(f, "menuCriaProduto");
            Assert.Equal(0, abertos);
            Assert.Equal("Já existe este código!", msg[0]);
            DataTable t = Ambiente.Tabela("select descricao,grupo,precovenda2,paracriar from produtos where codigo='P7'");
            // paracriar 1 marks the product as one to create.
            Assert.Equal(new object[] { "Alicate", "Ferramentas", 7.25, 1 }, t.Rows[0].ItemArray);
            Ambiente.Fecha(f);
        }
    }
}
