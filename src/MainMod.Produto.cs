/*
 * Loads one product row and its per-warehouse stock from a SQL Server Compact database, and shows
 * them as a two-column caption/value sheet in a C1FlexGrid. LoadProduto must run first. It fills
 * the private fields behind the read-only properties and rebuilds the warehouse stock list.
 * ShowFicha then reads those fields, asks MainMod for any client promotion and bonus, and adds
 * rows through the Browse wrapper it creates. SQLPreco and SQLDescontos use MainMod configuration,
 * and optionally the assigned Cliente, to decide which sale price and which discounts appear.
 * SaveCols and RestoreCols persist column widths through the Browse wrapper that ShowFicha keeps,
 * and Dispose releases it together with the assigned Cliente.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Data.SqlServerCe;

using System.Windows.Forms;
using System.Drawing;

using C1.Win.C1FlexGrid;

namespace MobileEnc

{
    /// <summary>
    /// The same instance can be reloaded with another code. A lookup that finds no row leaves the
    /// previous product's scalar fields in place, while the stock list is still rebuilt.
    /// </summary>
    class Produto : IDisposable
    {
        /// <summary>
        /// Each ShowFicha call creates a new grid wrapper here. It stays null until then, which is
        /// why SaveCols and RestoreCols check it.
        /// </summary>
        private Browse g;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// With disposing true, this disposes the assigned Cliente and the Browse wrapper and drops
        /// the stock list. After that, ExistenciasArmazem returns null and LoadProduto cannot clear
        /// the list, so the object must not be reused.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_cliente != null) m_cliente.Dispose();
                if (g != null) g.Dispose();
                m_listaExiste = null;
            }
        }

        /// <summary>
        /// Set from outside through Cliente_c but disposed by this object's Dispose, so the caller
        /// hands over its lifetime. SQLPreco tolerates null here; SQLDescontos does not when the
        /// discount type is "C".
        /// </summary>
        private Cliente m_cliente;

        private string m_codigo;
        private string m_descricao;
        private string m_situacao;
        private string m_unidade;

        private double m_qtyconverteetiquetas;

        //Fiscais
        private string m_ivaincluido;
        private double m_taxaiva;

        //Precos
        private double m_precovenda1;
        private double m_precovenda2;
        private double m_precovenda3;

        private double m_precovenda4;
        private double m_precovenda5;
        private double m_precovenda6;

        private double m_precovenda7;
        private double m_ultprecocusto;
        private double m_ultprecocompra;
        private double m_precomediocusto;

        private double m_desconto1;
        private double m_desconto2;
        private double m_desconto3;

        private string m_lote;
        private double m_existencia;

        private string m_grupo;
        private string m_familia;
        private string m_subfamilia;

        /// <summary>
        /// Every LoadProduto call rebuilds this list from the ArmazensExistencia query, with one
        /// entry per group of warehouse, manufacture date, expiry date and lot.
        /// </summary>
        private List<ArmazenExistencia> m_listaExiste = new List<ArmazenExistencia>();

        /// <summary>
        /// Filled by ShowFicha from GetBonus, not by LoadProduto, and left empty when ShowFicha ran
        /// without a client.
        /// </summary>
        private string m_codbonus;

        private double m_valorimposto;

        public Produto()
        {
        }

        public Cliente Cliente_c
        {
            set { m_cliente = value; }
            get { return m_cliente; }
        }

        public String Codigo
        {
            get { return m_codigo; }
        }

        public String Descricao
        {
            get { return m_descricao; }
        }

        public String Situacao
        {
            get { return m_situacao; }
        }

        public String Unidade
        {
            get { return m_unidade; }
        }

        public double QtyConverteEtiquetas
        {
            get { return m_qtyconverteetiquetas; }
        }

        public String IvaIncluido
        {
            get { return m_ivaincluido; }
        }

        public double TaxaIva
        {
            get { return m_taxaiva; }
        }

        public double PrecoVenda1
        {
            get { return m_precovenda1; }
        }

        public double PrecoVenda2
        {
            get { return m_precovenda2; }
        }

        public double PrecoVenda3
        {
            get { return m_precovenda3; }
        }

        public double PrecoVenda4
        {
            get { return m_precovenda4; }
        }

        public double PrecoVenda5
        {
            get { return m_precovenda5; }
        }

        public double PrecoVenda6
        {
            get { return m_precovenda6; }
        }

        public double PrecoVenda7
        {
            get { return m_precovenda7; }
        }

        public double UltPrecoCusto
        {
            get { return m_ultprecocusto; }
        }

        public double UltPrecoCompra
        {
            get { return m_ultprecocompra; }
        }

        public double PrecoMedioCusto
        {
            get { return m_precomediocusto; }
        }


        public double Desconto1
        {
            get { return m_desconto1; }
        }

        public double Desconto2
        {
            get { return m_desconto2; }
        }

        public double Desconto3
        {
            get { return m_desconto3; }
        }

        public String Lote
        {
            get { return m_lote; }
        }

        public double Existencia
        {
            get { return m_existencia; }
        }

        public String Grupo
        {
            get { return m_grupo; }
        }

        public String Familia
        {
            get { return m_familia; }
        }

        public String Subfamilia
        {
            get { return m_subfamilia; }
        }

        /// <summary>
        /// Returns the live list itself, so a later LoadProduto clears and refills the list a
        /// caller is holding.
        /// </summary>
        public List<ArmazenExistencia> ExistenciasArmazem
        {
            get { return m_listaExiste; }
        }

        public string CodigoBonus
        {
            get { return m_codbonus; }
        }

        public double ValorImposto
        {
            get { return m_valorimposto; }
        }

        /// <summary>
        /// Opens its own connection from MainMod.ConnStrDB, reads the product row into the fields,
        /// then reuses the same command to rebuild the warehouse stock list, and closes the
        /// connection at the end. ShowFicha only shows what is loaded here, so this must run first.
        /// </summary>
        public void LoadProduto(String codigo)
        {
            SqlCeConnection conn1 = new SqlCeConnection(MainMod.ConnStrDB());
            conn1.Open();

            SqlCeDataReader r;

            SqlCeCommand cmd = new SqlCeCommand();
            cmd.CommandText = "select * from Produtos where codigo=@codigo ";
            cmd.Connection = conn1;

            // The second query below reuses this parameter, which is why the command is not
            // rebuilt between the two queries.
            cmd.Parameters.Add("@codigo", SqlDbType.NChar, 15).Value = codigo;
            r = cmd.ExecuteReader();
            // Only the first matching row is read. If none matches, every scalar field keeps its
            // earlier value, so a miss after a successful load still reports the previous product.
            if (r.Read())
            {
                m_codigo = r["codigo"].ToString().Trim();
                m_descricao = r["descricao"].ToString().Trim();
                m_situacao = r["situacao"].ToString().Trim();
                m_unidade = r["unidade"].ToString().Trim();
                m_ivaincluido = r["ivaincluido"].ToString().Trim();

                // Numeric columns go through drdouble, so NULL or unparsable values become 0
                // instead of throwing.
                m_taxaiva = drdouble(r["taxaiva"]);
                m_precovenda1 = drdouble(r["Precovenda1"]);
                m_precovenda2 = drdouble(r["Precovenda2"]);
                m_precovenda3 = drdouble(r["Precovenda3"]);

                m_precovenda4 = drdouble(r["Precovenda4"]);
                m_precovenda5 = drdouble(r["Precovenda5"]);
                m_precovenda6 = drdouble(r["Precovenda6"]);

                m_precovenda7 = drdouble(r["Precovenda7"]);
                m_ultprecocusto = drdouble(r["UltPrecoCusto"]);
                m_ultprecocompra = drdouble(r["UltPrecoCompra"]);
                m_precomediocusto = drdouble(r["PrecoMedioCusto"]);
                m_desconto1 = drdouble(r["Desconto1"]);

                
                m_desconto2 = drdouble(r["Desconto2"]);
                m_desconto3 = drdouble(r["Desconto3"]);
                m_lote = r["lote"].ToString().Trim();
                m_existencia = drdouble(r["existencia"]);
                m_valorimposto = drdouble(r["valorimposto"]);
                m_qtyconverteetiquetas = drdouble(r["QtyConverteEtiquetas"]);
                // These three are kept untrimmed, unlike the text fields above.
                m_grupo = r["grupo"].ToString();
                m_familia = r["familia"].ToString();
                m_subfamilia = r["subfamilia"].ToString();
            }
            // The reader is closed before the command runs again on the same connection.
            r.Close();

            // Clearing first means the list holds only the stock of the code just requested, even
            // when the product row was not found.
            m_listaExiste.Clear();

            // Stock rows that share warehouse, manufacture date, expiry date and lot are summed
            // into one entry, so rows of 5 and 3 for the same warehouse and lot give a single
            // entry of 8. Entries are ordered by warehouse, then by ascending expiry value.
            cmd.CommandText = "Select distinct armazem,datafabrico,datavalidade,lote,sum(existencia) as existencia from ArmazensExistencia Where produto=@codigo Group by armazem,datafabrico,datavalidade,lote Order by Armazem,datavalidade";

            r = cmd.ExecuteReader();
            while (r.Read())
            {
                ArmazenExistencia va = new ArmazenExistencia();
                va.armazem = r["armazem"].ToString().Trim();
                va.datafabrico = r["datafabrico"].ToString().Trim();
                va.datavalidade = r["datavalidade"].ToString().Trim();
                // Empty dates are left empty. Others are parsed with DateTime.Parse under the
                // current culture and rewritten as day-month-year for display.
                if (va.datavalidade.Length > 0)
                { 
                    DateTime dt = new DateTime();
                    dt = DateTime.Parse(va.datavalidade);
                    va.datavalidade = dt.ToString("dd-MM-yyyy");
                }
                if (va.datafabrico.Length > 0)
                {
                    DateTime dt = new DateTime();
                    dt = DateTime.Parse(va.datafabrico);
                    va.datafabrico = dt.ToString("dd-MM-yyyy");
                }
                va.lote = r["lote"].ToString().Trim();
                va.existe = drdouble(r["existencia"]);
                m_listaExiste.Add(va);
                va = null;
            }
            r.Close();
            r.Dispose();

            conn1.Close();
            conn1.Dispose();
        }

        /// <summary>
        /// Converts any value through its string form with double.Parse under the current culture.
        /// DBNull gives an empty string and null throws inside the try; both, like any unparsable
        /// text, return 0.
        /// </summary>
        private double drdouble(object value)
        {
            double x = 0;
            try
            {
                x = double.Parse(value.ToString());
            }
            catch (Exception)
            {
                x = 0;
            }
            return x;
        }

        /// <summary>
        /// Rebuilds grid as a caption/value sheet for the product last loaded, so LoadProduto must
        /// come first. conn is used only for the promotion and bonus lookups, which run only when
        /// cliente is non-empty; quantidade only feeds the bonus lookup. Rows appear in the order
        /// they are appended below, with promotion and bonus first.
        /// </summary>
        public void ShowFicha(C1FlexGrid grid,SqlCeConnection conn,string cliente,double quantidade)
        {
            // Replaces any earlier wrapper, so SaveCols and RestoreCols then act on this grid.
            g = new Browse(grid);
            g.LimpaGrid();
            g.CriaColuna("", "Caption", "L", 70, typeof(string), "", false, true, false, "", false);
            g.CriaColuna("Dados do Produto", "Value", "L", 150, typeof(string), "", true, true, false, "", false);

            // Sorting is turned off so the rows stay in the order they are appended.
            grid.AllowSorting = AllowSortingEnum.None;

            grid.Cols["Caption"].Style.BackColor = Color.Silver;

            grid.Cols["Caption"].Style.Font = new Font("Verdana", 8, FontStyle.Regular);
            grid.Cols["Caption"].Style.BackColor = Color.Silver;
            int row=0;

            String statuspromocoes = "";
            double promprecovenda = 0;
            double promdesconto1 = 0;
            double promdesconto2 = 0;
            double promdesconto3 = 0;

            string codigopromocao = "";
            string designacaopromocao = "";
            string Infopromocao = "";

            //'Fazer Descontos...
            string data = DateTime.Now.ToString("yyyy-MM-dd");

            double bonusqty = 0;
            string codigobonus = "";

            // Today's date, as yyyy-MM-dd, is passed to both lookups. Without a client both are
            // skipped: statuspromocoes stays empty, bonusqty stays 0, and neither the promotion
            // row nor the bonus row appears.
            if (cliente.Length > 0)
            {
                MainMod.VerTabDescontos(conn, cliente.Trim(), m_codigo, MainMod.Config_Armazem, data, ref statuspromocoes, ref promprecovenda, ref promdesconto1, ref promdesconto2, ref promdesconto3, ref codigopromocao, ref designacaopromocao, ref Infopromocao);
                bonusqty = MainMod.GetBonus(conn, cliente.Trim(), m_codigo, MainMod.Config_Armazem, data, quantidade, ref codigobonus);
            }
            
            // Stored even when empty, so CodigoBonus reflects the latest ShowFicha call and not an
            // earlier client's bonus.
            m_codbonus = codigobonus;


            // Only status "S" shows a promotion row. The price uses the "N" format, two decimals
            // in the current culture. For example, a price of 12.5 with discounts 10, 0, 0 gives
            // 12.50€ followed by Desc:10%, and with 10, 5, 0 it ends Desc: 10%+5%.
            if (statuspromocoes == "S")
            {
                String s = "";
                if (promdesconto1 == 0 && promdesconto2 == 0 && promdesconto3 == 0)
                    s = promprecovenda.ToString("N") + "€";
                if (promdesconto1 != 0 && promdesconto2 == 0 && promdesconto3 == 0)
                    s = promprecovenda.ToString("N") + "€" + "  Desc:" + promdesconto1.ToString() + "%";
                if (promdesconto1 != 0 && promdesconto2 != 0 && promdesconto3 == 0)
                    s = promprecovenda.ToString("N") + "€" + "  Desc: " + promdesconto1.ToString() + "%+" + promdesconto2.ToString() + "%";
                // All three discounts set, or any other mix such as a zero first discount with a
                // later one set, list all three.
                if (s.Length == 0)
                    s = promprecovenda.ToString("N") + "€" + "  Desc: " + promdesconto1.ToString() + "%+" + promdesconto2.ToString() + "%+" + promdesconto3.ToString() + "%";


                row = g.AdicionaLinha();
                g.SetValorColuna("Caption", "PROMOÇÃO", row);
                g.SetValorColuna("Value", s, row);
                // StyleNew gives this row its own style, so the green and yellow colours stay on
                // this row only.
                grid.Rows[row].StyleNew.BackColor = Color.Green;
                grid.Rows[row].StyleNew.ForeColor = Color.Yellow;
            }

            // Shown only for a positive bonus, with the quantity format taken from MainMod
            // configuration.
            if (bonusqty > 0)
            {
                row = g.AdicionaLinha();
                g.SetValorColuna("Caption", "BÓNUS", row);
                g.SetValorColuna("Value", bonusqty.ToString(MainMod.Config_Format_DecimaisQuantidade), row);
                grid.Rows[row].StyleNew.BackColor = Color.Green;
                grid.Rows[row].StyleNew.ForeColor = Color.Yellow;
            }

            row = g.AdicionaLinha();
            g.SetValorColuna("Caption", "Código:", row);
            g.SetValorColuna("Value", m_codigo, row);

            row = g.AdicionaLinha();
            g.SetValorColuna("Caption", "Descrição:", row);
            g.SetValorColuna("Value", m_descricao, row);

            row = g.AdicionaLinha();
            g.SetValorColuna("Caption", "Situação:", row);
            // Any value other than "1", including an empty one when no product was loaded, shows
            // as inactive.
            g.SetValorColuna("Value", m_situacao == "1" ? "Activo":"Inactivo", row);

            row = g.AdicionaLinha();
            g.SetValorColuna("Caption", "Unidade:", row);
            g.SetValorColuna("Value", m_unidade, row);

            row = g.AdicionaLinha();
            g.SetValorColuna("Caption", "Tx.Iva:", row);
            g.SetValorColuna("Value", m_taxaiva.ToString("#,##0.00"), row);


            // precoindex picks at most one of the seven sale prices; 0 means no sale price row is
            // shown.
            int precoindex = SQLPreco();

            double desconto1 = 0;
            double desconto2 = 0;
            double desconto3 = 0;

            SQLDescontos(out desconto1, out desconto2, out desconto3);

            // Each price row needs both a non-zero price and a matching index. For example, index
            // 3 with PrecoVenda3 equal to 0 shows no sale price at all.
            if (m_precovenda1 != 0)
            {
                if (precoindex==1)
                {
                    row = g.AdicionaLinha();
                    g.SetValorColuna("Caption", "PV1:", row);
                    g.SetValorColuna("Value", m_precovenda1.ToString(MainMod.Config_Format_DecimaisPreco), row);
                }
            }


            if (m_precovenda2 != 0)
            {
                if (precoindex == 2)
                {
                    row = g.AdicionaLinha();
                    g.SetValorColuna("Caption", "PV2:", row);
                    g.SetValorColuna("Value", m_precovenda2.ToString(MainMod.Config_Format_DecimaisPreco), row);
                }
            }

            if (m_precovenda3 != 0)
            {
                if (precoindex == 3)
                {
                    row = g.AdicionaLinha();
                    g.SetValorColuna("Caption", "PV3:", row);
                    g.SetValorColuna("Value", m_precovenda3.ToString(MainMod.Config_Format_DecimaisPreco), row);
                }
            }

            if (m_precovenda4 != 0)
            {
                if (precoindex == 4)
                {
                    row = g.AdicionaLinha();
                    g.SetValorColuna("Caption", "PV4:", row);
                    g.SetValorColuna("Value", m_precovenda4.ToString(MainMod.Config_Format_DecimaisPreco), row);
                }
            }

            if (m_precovenda5 != 0)
            {
                if (precoindex == 5)
                {
                    row = g.AdicionaLinha();
                    g.SetValorColuna("Caption", "PV5:", row);
                    g.SetValorColuna("Value", m_precovenda5.ToString(MainMod.Config_Format_DecimaisPreco), row);
                }
            }

            if (m_precovenda6 != 0)
            {
                if (precoindex == 6)
                {
                    row = g.AdicionaLinha();
                    g.SetValorColuna("Caption", "PV6:", row);
                    g.SetValorColuna("Value", m_precovenda6.ToString(MainMod.Config_Format_DecimaisPreco), row);
                }
            }

            if (m_precovenda7 != 0)
            {
                if (precoindex == 7)
                {
                    row = g.AdicionaLinha();
                    g.SetValorColuna("Caption", "PV7:", row);
                    g.SetValorColuna("Value", m_precovenda7.ToString(MainMod.Config_Format_DecimaisPreco), row);
                }
            }

            // Purchase and cost prices are shown whenever they are non-zero, whatever the price
            // index.
            if (m_ultprecocompra != 0)
            {
                row = g.AdicionaLinha();
                g.SetValorColuna("Caption", "Últ.P.Compra:", row);
                g.SetValorColuna("Value", m_ultprecocompra.ToString(MainMod.Config_Format_DecimaisPreco), row);
            }

            if (m_ultprecocusto != 0)
            {
                row = g.AdicionaLinha();
                g.SetValorColuna("Caption", "Últ.P.Custo:", row);
                g.SetValorColuna("Value", m_ultprecocusto.ToString(MainMod.Config_Format_DecimaisPreco), row);
            }

            if (m_precomediocusto != 0)
            {
                row = g.AdicionaLinha();
                g.SetValorColuna("Caption", "P.M.C.:", row);
                g.SetValorColuna("Value", m_precomediocusto.ToString(MainMod.Config_Format_DecimaisPreco), row);
            }

            // These are the configured discounts from SQLDescontos, separate from the promotion
            // discounts shown above.
            if (desconto1 != 0)
            {
                row = g.AdicionaLinha();
                g.SetValorColuna("Caption", "Desc.1:", row);
                g.SetValorColuna("Value", desconto1.ToString("#,##0.00"), row);
            }

            if (desconto2 != 0)
            {
                row = g.AdicionaLinha();
                g.SetValorColuna("Caption", "Desc.2:", row);
                g.SetValorColuna("Value", desconto2.ToString("#,##0.00"), row);
            }

            if (desconto3 != 0)
            {
                row = g.AdicionaLinha();
                g.SetValorColuna("Caption", "Desc.3:", row);
                g.SetValorColuna("Value", desconto3.ToString("#,##0.00"), row);
            }



            if (m_qtyconverteetiquetas != 0)
            {
                row = g.AdicionaLinha();
                g.SetValorColuna("Caption", "Qty Emb.:", row);
                // Uses plain ToString, not one of the configured decimal formats.
                g.SetValorColuna("Value", m_qtyconverteetiquetas.ToString(), row);
            }
 
            row = g.AdicionaLinha();
            g.SetValorColuna("Caption", "Lote:", row);
            // The product row's lot field is read as a flag: only "1" shows Sim.
            g.SetValorColuna("Value", m_lote == "1" ? "Sim" : "Não", row);

            //existencias

            foreach (ArmazenExistencia va in m_listaExiste)
            {
                // One row per grouped stock entry, in the query's warehouse and expiry order. Lot
                // and expiry are appended only when the entry has a lot, so 8 units in lot L7 read
                // as 8 (Lot.L7/Val. followed by the expiry date), with the quantity in the
                // configured decimal format.
                row = g.AdicionaLinha();
                g.SetValorColuna("Caption", string.Format("Ex.Arm({0}):", va.armazem), row);
                string extra = "";
                if (va.lote.Trim().Length>0)
                {
                    extra = string.Format("{0} (Lot.{1}/Val.{2})",va.existe.ToString(MainMod.Config_Format_DecimaisQuantidade),va.lote,va.datavalidade);
                }
                else
                {
                    extra = string.Format("{0}", va.existe.ToString(MainMod.Config_Format_DecimaisQuantidade));
                }
                g.SetValorColuna("Value", extra, row);

            }
            // The total comes from the product row's existencia column, not from a sum of the
            // warehouse entries above, so the two can differ.
            row = g.AdicionaLinha();
            g.SetValorColuna("Caption", "Ex.Total:", row);
            g.SetValorColuna("Value", m_existencia.ToString(MainMod.Config_Format_DecimaisQuantidade), row);

            // Other taxes get a row only when the loaded value is non-zero.
            if (m_valorimposto != 0)
            {
                row = g.AdicionaLinha();
                g.SetValorColuna("Caption", "Outros Impostos:", row);
                g.SetValorColuna("Value", m_valorimposto.ToString(MainMod.Config_Format_DecimaisPreco), row);
            }


        }

        /// <summary>
        /// Does nothing before ShowFicha has built the grid wrapper. Saving and restoring share the
        /// key "encomendasfichaproduto", so both must keep the same key for widths to round-trip.
        /// </summary>
        public void SaveCols(String connconfigstr)
        {
            if (g != null)
            {
                g.SaveColsWidths(connconfigstr, "encomendasfichaproduto");
            }
        }

        /// <summary>
        /// Uses the same guard and key as SaveCols. Call it after ShowFicha, since it acts on the
        /// columns that call creates.
        /// </summary>
        public void RestoreCols(String connconfigstr)
        {
            if (g != null)
            {
                g.ReadColsWidths(connconfigstr, "encomendasfichaproduto");
            }
        }

        /// <summary>
        /// Maps the configured price list to a price number from 1 to 7. Price type "C" reads the
        /// assigned client's Precario and needs a client with a non-null code; type "P" reads
        /// MainMod.Config_Preco. Any other type, a missing client, or a value outside "1" to "7"
        /// yields 0. For example, type "C" with Precario "3" gives 3, so ShowFicha shows PV3.
        /// </summary>
        private int SQLPreco()
        {
            int sqlPreco = 0;
            if (MainMod.Config_TipoPreco == "C")
            {
                if (m_cliente != null)
                {
                    if (m_cliente.Codigo != null)
                    {
                        if (m_cliente.Precario == "1") { sqlPreco = 1; }
                        else if (m_cliente.Precario == "2") { sqlPreco = 2; }
                        else if (m_cliente.Precario == "3") { sqlPreco = 3; }
                        else if (m_cliente.Precario == "4") { sqlPreco = 4; }
                        else if (m_cliente.Precario == "5") { sqlPreco = 5; }
                        else if (m_cliente.Precario == "6") { sqlPreco = 6; }
                        else if (m_cliente.Precario == "7") { sqlPreco = 7; }
                    }
                }
            }
            else if (MainMod.Config_TipoPreco == "P")
            {
                if (MainMod.Config_Preco == "1") { sqlPreco = 1; }
                else if (MainMod.Config_Preco == "2") { sqlPreco = 2; }
                else if (MainMod.Config_Preco == "3") { sqlPreco = 3; }
                else if (MainMod.Config_Preco == "4") { sqlPreco = 4; }
                else if (MainMod.Config_Preco == "5") { sqlPreco = 5; }
                else if (MainMod.Config_Preco == "6") { sqlPreco = 6; }
                else if (MainMod.Config_Preco == "7") { sqlPreco = 7; }
            }
            return sqlPreco;
        }

        /// <summary>
        /// Fills three display discounts, where each Config_DescontoN chooses which source discount
        /// goes into slot N. Type "P" takes the product's own discounts and type "C" takes the
        /// assigned client's. For example, type "P" with Config_Desconto1 "2" puts m_desconto2 into
        /// d1. Type "C" reads m_cliente without a null check, so a client must be assigned in that
        /// mode.
        /// </summary>
        private void SQLDescontos(out double d1, out double d2, out double d3)
        {
            // All three start at 0, so unmatched settings or types return 0 for the slot.
            d1 = 0;
            d2 = 0;
            d3 = 0;

            if (MainMod.Config_TipoDesconto == "P")
            {
                if (MainMod.Config_Desconto1 == "1") { d1 = m_desconto1; }
                if (MainMod.Config_Desconto1 == "2") { d1 = m_desconto2; }
                if (MainMod.Config_Desconto1 == "3") { d1 = m_desconto3; }
                if (MainMod.Config_Desconto2 == "1") { d2 = m_desconto1; }
                if (MainMod.Config_Desconto2 == "2") { d2 = m_desconto2; }
                if (MainMod.Config_Desconto2 == "3") { d2 = m_desconto3; }
                if (MainMod.Config_Desconto3 == "1") { d3 = m_desconto1; }
                if (MainMod.Config_Desconto3 == "2") { d3 = m_desconto2; }
                if (MainMod.Config_Desconto3 == "3") { d3 = m_desconto3; }
            }

            // A single type string cannot match both "P" and "C", so at most one of the two blocks
            // runs.
            if (MainMod.Config_TipoDesconto == "C")
            {
                if (MainMod.Config_Desconto1 == "1") { d1 = m_cliente.Desconto1; }
                if (MainMod.Config_Desconto1 == "2") { d1 = m_cliente.Desconto2; }
                if (MainMod.Config_Desconto1 == "3") { d1 = m_cliente.Desconto3; }
                if (MainMod.Config_Desconto2 == "1") { d2 = m_cliente.Desconto1; }
                if (MainMod.Config_Desconto2 == "2") { d2 = m_cliente.Desconto2; }
                if (MainMod.Config_Desconto2 == "3") { d2 = m_cliente.Desconto3; }
                if (MainMod.Config_Desconto3 == "1") { d3 = m_cliente.Desconto1; }
                if (MainMod.Config_Desconto3 == "2") { d3 = m_cliente.Desconto2; }
                if (MainMod.Config_Desconto3 == "3") { d3 = m_cliente.Desconto3; }
            }
        }
    }
}
