using System;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

namespace MobileEnc.Tests
{
    public class BrowseTests
    {
        /// <summary>
        /// Column widths: the receipt list's "Data" column dragged 30 pixels wider by its caption's right
        /// border is saved in ColsWidths by Fechar and has that width when the list opens again.
        /// </summary>
        [Fact]
        public void LarguraArrastadaGuardadaAoFecharERepostaAoAbrir()
        {
            Ambiente.NovaBase();
            int antes = 0, depois = 0;
            Recibo.Quando<formListaRecibos>(l =>
            {
                C1FlexGrid g = Ambiente.Grelha(l, "gridListaRecibos");
                int col = g.Cols["Data"].Index, borda = 0;
                antes = g.Cols[col].Width;
                for (int x = 0; x < g.Width; x++)
                    if (g.HitTest(x, 5).Column == col) borda = x + 1;
                Ambiente.Chama(g, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, borda, 5, 0));
                Ambiente.Chama(g, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, borda + 30, 5, 0));
                Ambiente.Chama(g, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, borda + 30, 5, 0));
                Ambiente.Menu(l, "menuFechar");
            });
            Recibo.Abre("butListaRecibos");
            Assert.Equal(antes + 30, Convert.ToInt32(Ambiente.Config(
                "select largura from ColsWidths where grid='gridListaRecibos' and coluna='Data'")));
            Recibo.Quando<formListaRecibos>(l =>
            {
                depois = Ambiente.Grelha(l, "gridListaRecibos").Cols["Data"].Width;
                Ambiente.Menu(l, "menuFechar");
            });
            Recibo.Abre("butListaRecibos");
            Assert.Equal(antes + 30, depois);
        }

        /// <summary>
        /// The grid rules a new receipt rests on: a tap toggles the check column "C" (read back as
        /// "c"), credit rows are found by "afecta" and marked in "sinal" whatever the case, the text
        /// dates loaded are DateTime values for the form's casts, and the series chosen in the esel
        /// gives the receipt's type and number. A ticked credit note is set against a ticked invoice.
        /// </summary>
        [Fact]
        public void NotaDeCreditoAbatidaNaSegundaSerie()
        {
            Ambiente.NovaBase("update Configura set ultnumerorec1='41'");
            Recibo.ContaCorrente();
            string total = null;
            Recibo.Recibos("C1", f =>
            {
                Ambiente.Separador(f, 1);
                Recibo.Quando<formRecibosIns>(r =>
                {
                    C1FlexGrid g = Ambiente.Grelha(r, "gridDocumentos");
                    Ambiente.Campo<esel>(r, "eselSerie").m_ctrl.SelectedIndex = 1;
                    Ambiente.Toca(g, 1, "C");
                    Ambiente.Toca(g, 3, "C");
                    Ambiente.Toca(g, 2, "C");
                    Ambiente.Toca(g, 2, "C");
                    total = Ambiente.Campo<Label>(r, "labelTotal").Text;
                    Ambiente.Menu(r, "menuGravar");
                });
                Ambiente.Menu(f, "menuNovoRecibo");
            });
            Assert.Equal(string.Format("Tot.:{0}€", 70.0.ToString(MainMod.Config_Format_DecimaisGeral)), total);
            DataTable rec = Ambiente.Tabela("select tipo,numero,valor from recibos");
            Assert.Equal("RC1", rec.Rows[0]["tipo"]);
            Assert.Equal("00000042", rec.Rows[0]["numero"]);
            Assert.Equal(70.0, Convert.ToDouble(rec.Rows[0]["valor"]));
            DataTable lin = Ambiente.Tabela("select doctipo,docnum,docdata,docvalor,creditotipo,creditodata from reciboslin order by numregisto");
            Assert.Equal(2, lin.Rows.Count);
            Assert.Equal(new object[] { "FAC", "1", "2024-01-10", 30.0, "NCR", "2024-01-25" }, lin.Rows[0].ItemArray);
            Assert.Equal(new object[] { "FAC", "1", "2024-01-10", 70.0, "", "" }, lin.Rows[1].ItemArray);
            Assert.Equal(0.0, Recibo.Saldo("FAC", "1"));
            Assert.Equal(50.0, Recibo.Saldo("FAC", "2"));
            Assert.Equal(0.0, Recibo.Saldo("NCR", "1"));
        }
    }
}
