using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

namespace MobileEnc.Tests
{
    public class InventarioTests
    {
        /// <summary>
        /// Objectives: each target running today against what was sold in its period (current lines plus history);
        /// met in green, short in red; a target whose period ended is not shown.
        /// </summary>
        [Fact]
        public void ObjectivosSomaVendidoNoPeriodo()
        {
            Ambiente.NovaBase();
            Ambiente.ClienteEProdutos();
            Ambiente.Dados("insert into tabobjectivos (produto,quantidade,datainicial,datafinal) values ('P1',10,@p0,@p1)", Ambiente.Dia(-10), Ambiente.Dia(10));
            Ambiente.Dados("insert into tabobjectivos (produto,quantidade,datainicial,datafinal) values ('P2',5,@p0,@p1)", Ambiente.Dia(-10), Ambiente.Dia(10));
            Ambiente.Dados("insert into tabobjectivos (produto,quantidade,datainicial,datafinal) values ('P2',1,@p0,@p1)", Ambiente.Dia(-30), Ambiente.Dia(-11));
            Ambiente.Dados("insert into movimentos (enviadoecn,cliente,produto,data,hora,quantidade) values ('N','C1','P1',@p0,'10:00:00',4)", Ambiente.Dia(0));
            Ambiente.Dados("insert into movimentos (enviadoecn,cliente,produto,data,hora,quantidade) values ('N','C2','P1',@p0,'10:00:00',100)", Ambiente.Dia(-11));
            Ambiente.Dados("insert into movimentos (enviadoecn,cliente,produto,data,hora,quantidade) values ('N','C1','P2',@p0,'10:00:00',1)", Ambiente.Dia(0));
            Ambiente.Dados("insert into histobjectivos (produto,data,quantidade) values ('P1',@p0,6)", Ambiente.Dia(-3));
            Ambiente.Dados("insert into histobjectivos (produto,data,quantidade) values ('P1',@p0,50)", Ambiente.Dia(-20));

            formObjectivos f = new formObjectivos();
            f.Show();
            C1FlexGrid g = Ambiente.Grelha(f, "gridObjectivos");
            Assert.Equal(3, g.Rows.Count);
            int p1 = Ambiente.Celula(g, 1, "produto").ToString() == "P1" ? 1 : 2, p2 = 3 - p1;
            Assert.Equal(10.0, Ambiente.Celula(g, p1, "soma"));
            Assert.Equal(Color.Green, g.Rows[p1].StyleNew.BackColor);
            Assert.Equal(1.0, Ambiente.Celula(g, p2, "soma"));
            Assert.Equal(Color.Red, g.Rows[p2].StyleNew.BackColor);
            Ambiente.Menu(f, "menuFechar");
        }

        /// <summary>The count sheet: P1 once in warehouse 001, P2 in two places of 001, P1 in 002.</summary>
        static formInventarioInsScanner Folha()
        {
            Ambiente.NovaBase();
            Ambiente.Dados("insert into produtosinventariotabelas (tabela,codigo,descricao) values ('Armazens','001','Central')");
            Ambiente.Dados("insert into produtosinventariotabelas (tabela,codigo,descricao) values ('Armazens','002','Loja')");
            Ambiente.Dados("insert into produtosinventario (produto,armazem,produtodescricao,localizacao) values ('P1','001','Parafuso','A1')");
            Ambiente.Dados("insert into produtosinventario (produto,armazem,produtodescricao,localizacao) values ('P2','001','Martelo','B1')");
            Ambiente.Dados("insert into produtosinventario (produto,armazem,produtodescricao,localizacao) values ('P2','001','Martelo','B2')");
            Ambiente.Dados("insert into produtosinventario (produto,armazem,produtodescricao,localizacao) values ('P1','002','Parafuso','L1')");
            formInventarioInsScanner f = new formInventarioInsScanner();
            f.Show();
            return f;
        }

        /// <summary>A scanned code, as the scanner types it: the code and Enter.</summary>
        static void Le(formInventarioInsScanner f, string codigo)
        {
            TextBox t = Ambiente.Campo<TextBox>(f, "txtProduto");
            t.Text = codigo;
            Ambiente.Chama(f, "txtProduto_KeyPress", t, new KeyPressEventArgs('\r'));
        }

        static string Info(formInventarioInsScanner f)
        {
            return Ambiente.Campo<Label>(f, "lblInfo").Text;
        }

        /// <summary>Inventory by scanner: a code found once in the warehouse is counted with + and saved; an unknown code is refused.</summary>
        [Fact]
        public void InventarioContaEGrava()
        {
            formInventarioInsScanner f = Folha();
            Assert.Equal("0 de 4 inventariados", Info(f));

            Le(f, "P1");
            Assert.Equal("Parafuso", Ambiente.Campo<Label>(f, "lblDescricao").Text);
            for (int i = 0; i < 3; i++) Ambiente.Campo<Button>(f, "butMais").PerformClick();
            Ambiente.Menu(f, "menuGravar");
            Assert.Equal(3.0, Convert.ToDouble(Ambiente.Dados("select quantidade from produtosinventario where produto='P1' and armazem='001'")));
            Assert.Equal(DBNull.Value, Ambiente.Dados("select quantidade from produtosinventario where produto='P1' and armazem='002'"));
            Assert.Equal("1 de 4 inventariados", Info(f));

            Le(f, "P9");
            Assert.Equal("Produto Inexistente !", Ambiente.Campo<Label>(f, "lblDescricao").Text);
            Assert.False(Ambiente.Campo<MenuItem>(f, "menuGravar").Enabled);
            f.Close();
        }

        /// <summary>
        /// Inventory by scanner, a code in several places: each tap on + or - in the grid is stored at once; - below 0 clears
        /// the count, so the row is no longer counted as inventoried.
        /// </summary>
        [Fact]
        public void InventarioVariasLinhasMenosLimpa()
        {
            formInventarioInsScanner f = Folha();
            Le(f, "P2");
            C1FlexGrid g = Ambiente.Grelha(f, "gridProdutos");
            Assert.True(g.Visible);
            Assert.Equal(3, g.Rows.Count);
            Toca(f, g, 1, "Mais");
            Toca(f, g, 2, "Mais");
            Ambiente.Menu(f, "menuGravar");
            Assert.Equal("2 de 4 inventariados", Info(f));

            Le(f, "P2");
            Toca(f, g, 1, "Menos");
            Toca(f, g, 1, "Menos");
            Ambiente.Menu(f, "menuGravar");
            Assert.Equal("1 de 4 inventariados", Info(f));
            Assert.Equal(1.0, Convert.ToDouble(Ambiente.Dados("select sum(quantidade) from produtosinventario where produto='P2'")));
            f.Close();
        }

        /// <summary>A tap on the grid cell of the row and column, through the form's own MouseDown handler.</summary>
        static void Toca(Form f, C1FlexGrid g, int linha, string coluna)
        {
            Point p = Ambiente.Ponto(g, linha, coluna);
            Ambiente.Chama(f, "gridProdutos_MouseDown", g, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
        }
    }
}
