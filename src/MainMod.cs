using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO;

namespace MobileEnc
{
    /// <summary>
    /// Settings read from the one row of Configura in the configuration database, the connection
    /// strings and the helper functions shared by the forms.
    /// </summary>
    static class MainMod
    {
        // Definições (tabela Configura). Strings are never null.
        public static string Vendedor = "";
        public static string CodigoECNVendedor = "";
        public static string Config_Fornecedor_CodigoECN = "";
        public static string Config_Fornecedor_Contribuinte = "";
        public static string Config_Armazem = "";
        public static int Config_DecimaisGeral;
        public static int Config_DecimaisPreco;
        public static int Config_DecimaisQuantidade;
        public static string Config_Format_DecimaisGeral = "";
        public static string Config_Format_DecimaisPreco = "";
        public static string Config_Format_DecimaisQuantidade = "";
        public static string Config_TipoPreco = "";
        public static string Config_Preco = "";
        public static string Config_TipoDesconto = "";
        public static string Config_Desconto1 = "";
        public static string Config_Desconto2 = "";
        public static string Config_Desconto3 = "";
        public static string Config_AlteraPrecos = "";
        public static string Config_AlteraDescontos = "";
        public static string Config_MovimentaClientesBloqueados = "";
        public static bool Config_Scanner;
        public static string Config_EliminaRecibos = "";
        public static string Config_AlteraNumerosRecibos = "";
        public static string Config_TipoREC = "";
        public static string Config_TipoREC1 = "";
        public static string Config_UltNumeroRec = "";
        public static string Config_UltNumeroRec1 = "";
        public static int DiasHistObjectivos;
        public static string UnidadesEncomendas = "";
        public static int ImprimePrecoDescontoEncomenda;
        public static int ImprimeTotaisEncomenda;
        public static string EmpresaCab1 = "";
        public static string EmpresaCab2 = "";
        public static string EmpresaCab3 = "";
        public static string EmpresaCab4 = "";
        public static string EmpresaCab5 = "";
        public static string EmpresaCab6 = "";
        public static string EmpresaCab7 = "";
        public static string printer_comport = "";
        public static string printer_comspeed = "";
        public static int printer_espera;
        public static string Config_ECN_Url = "";

        private static string sql_servidor = "";
        private static string sql_basedados = "";
        private static string sql_utilizador = "";
        private static string sql_password = "";

        #region Ligações

        // The two local databases live beside the program.
        private static readonly string pasta = Path.GetDirectoryName(typeof(MainMod).Assembly.Location);

        public static string ConnStrDB()
        {
            return "Data Source=" + Path.Combine(pasta, "MobileEnc.sdf");
        }

        public static string ConnStrDBConfig()
        {
            return "Data Source=" + Path.Combine(pasta, "Config.sdf");
        }

        public static string ConnStrDBSQL()
        {
            return ConnStrDBSQL(15);
        }

        public static string ConnStrDBSQL(int timeout)
        {
            return string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3};Connect Timeout={4}",
                sql_servidor, sql_basedados, sql_utilizador, sql_password, timeout);
        }

        #endregion

        /// <summary>
        /// Reads the settings from the Configura row. Called once by formMenu at start. With no row
        /// the settings keep their defaults.
        /// </summary>
        public static void LerConfiguracao()
        {
            SqlCeConnection conn1 = new SqlCeConnection(ConnStrDBConfig());
            conn1.Open();
            SqlCeCommand cmd = new SqlCeCommand("select * from Configura", conn1);
            SqlCeDataReader r = cmd.ExecuteReader();
            if (r.Read())
            {
                Vendedor = Texto(r, "vendedor");
                CodigoECNVendedor = Texto(r, "codigoecnvendedor");
                Config_Fornecedor_CodigoECN = Texto(r, "fornecedor_codigoecn");
                Config_Fornecedor_Contribuinte = Texto(r, "fornecedor_contribuinte");
                Config_Armazem = Texto(r, "armazem");
                Config_DecimaisGeral = drint(r["decimaisgeral"]);
                Config_DecimaisPreco = drint(r["decimaispreco"]);
                Config_DecimaisQuantidade = drint(r["decimaisquantidade"]);
                Config_Format_DecimaisGeral = Formato(Config_DecimaisGeral);
                Config_Format_DecimaisPreco = Formato(Config_DecimaisPreco);
                Config_Format_DecimaisQuantidade = Formato(Config_DecimaisQuantidade);
                Config_TipoPreco = Texto(r, "tipopreco");
                Config_Preco = Texto(r, "preco");
                Config_TipoDesconto = Texto(r, "tipodesconto");
                Config_Desconto1 = Texto(r, "desconto1");
                Config_Desconto2 = Texto(r, "desconto2");
                Config_Desconto3 = Texto(r, "desconto3");
                Config_AlteraPrecos = Texto(r, "alteraprecos");
                Config_AlteraDescontos = Texto(r, "alteradescontos");
                Config_MovimentaClientesBloqueados = Texto(r, "movimentaclientesbloqueados");
                Config_Scanner = Texto(r, "scanner") == "S";
                Config_EliminaRecibos = Texto(r, "eliminarecibos");
                Config_AlteraNumerosRecibos = Texto(r, "alteranumerosrecibos");
                Config_TipoREC = Texto(r, "tiporec");
                Config_TipoREC1 = Texto(r, "tiporec1");
                Config_UltNumeroRec = Texto(r, "ultnumerorec");
                Config_UltNumeroRec1 = Texto(r, "ultnumerorec1");
                DiasHistObjectivos = drint(r["diashistobjectivos"]);
                UnidadesEncomendas = Texto(r, "unidadesencomendas");
                ImprimePrecoDescontoEncomenda = drint(r["imprimeprecodescontoencomenda"]);
                ImprimeTotaisEncomenda = drint(r["imprimetotaisencomenda"]);
                EmpresaCab1 = Texto(r, "empresacab1");
                EmpresaCab2 = Texto(r, "empresacab2");
                EmpresaCab3 = Texto(r, "empresacab3");
                EmpresaCab4 = Texto(r, "empresacab4");
                EmpresaCab5 = Texto(r, "empresacab5");
                EmpresaCab6 = Texto(r, "empresacab6");
                EmpresaCab7 = Texto(r, "empresacab7");
                printer_comport = Texto(r, "printer_comport");
                printer_comspeed = Texto(r, "printer_comspeed");
                printer_espera = drint(r["printer_espera"]);
                Config_ECN_Url = Texto(r, "ecn_url");
                sql_servidor = Texto(r, "sql_servidor");
                sql_basedados = Texto(r, "sql_basedados");
                sql_utilizador = Texto(r, "sql_utilizador");
                sql_password = Texto(r, "sql_password");
            }
            r.Close();
            r.Dispose();
            cmd.Dispose();
            conn1.Close();
            conn1.Dispose();
        }

        private static string Texto(SqlCeDataReader r, string coluna)
        {
            return r[coluna].ToString().Trim();
        }

        // 2 decimals give "#,##0.00", 0 gives "#,##0".
        private static string Formato(int decimais)
        {
            return decimais > 0 ? "#,##0." + new string('0', decimais) : "#,##0";
        }

        #region Conversões

        /// <summary>
        /// double.Parse of the value's text in the current culture; 0 for null, DBNull or anything
        /// that does not parse.
        /// </summary>
        public static double drdouble(object value)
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
        /// Whole number from ints, longs, doubles, decimals (sums of money columns) and numeric
        /// text such as "9600"; 0 for null, DBNull or anything that does not convert.
        /// </summary>
        public static int drint(object value)
        {
            try
            {
                if (value is string) return Convert.ToInt32(drdouble(value));
                return Convert.ToInt32(value);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static double ArredondaVal(double valor, int decimais)
        {
            return Funcoes.ArredondaVal(valor, decimais);
        }

        /// <summary>
        /// Left-pads the value with chr up to intComp characters: Zerar("12", 8, "0") gives
        /// "00000012". A value already that long or longer is returned as it is.
        /// </summary>
        public static string Zerar(string strValue, int intComp, string chr)
        {
            string strZeros = "";
            if (strValue.Length >= intComp) return strValue;
            for (int i = 1; i <= intComp - strValue.Length; i++) strZeros = strZeros + chr;
            return strZeros + strValue.Trim();
        }

        #endregion

        #region Preços e descontos

        // Price list 1..7 by Config_TipoPreco: "C" the client's Precario (null without a client),
        // "P" the fixed Config_Preco. 0 = no price.
        private static int IndicePreco(string precario)
        {
            string s = "";
            if (Config_TipoPreco == "C") s = precario ?? "";
            else if (Config_TipoPreco == "P") s = Config_Preco;
            return Array.IndexOf(new string[] { "1", "2", "3", "4", "5", "6", "7" }, s) + 1;
        }

        // Source discount 1..3 shown in a slot (Config_Desconto1..3). 0 = none.
        private static int IndiceDesconto(string config)
        {
            return Array.IndexOf(new string[] { "1", "2", "3" }, config) + 1;
        }

        /// <summary>
        /// Select-list fragment giving Preco and PrecoImposto for the product grid, by the same
        /// rules as Produto: the client's price list needs a loaded client.
        /// </summary>
        public static string SQLPreco(string cliente, Cliente c)
        {
            int n = IndicePreco(c != null && c.Codigo != null ? c.Precario : null);
            if (n == 0) return "0 as Preco,0 as PrecoImposto";
            return string.Format("Produtos.PrecoVenda{0} as Preco,Produtos.PrecoVenda{0}+Produtos.ValorImposto as PrecoImposto", n);
        }

        /// <summary>
        /// Select-list fragment giving Desconto1..3: the product's columns ("P") or the client's
        /// discounts as literals ("C"); a slot with no source gives 0.
        /// </summary>
        public static string SQLDescontos(Cliente c)
        {
            string[] slots = { Config_Desconto1, Config_Desconto2, Config_Desconto3 };
            string[] partes = new string[3];
            for (int i = 0; i < 3; i++)
            {
                int k = IndiceDesconto(slots[i]);
                string origem = "0";
                if (k > 0 && Config_TipoDesconto == "P")
                {
                    origem = "Produtos.Desconto" + k;
                }
                else if (k > 0 && Config_TipoDesconto == "C" && c != null)
                {
                    double d = k == 1 ? c.Desconto1 : (k == 2 ? c.Desconto2 : c.Desconto3);
                    origem = d.ToString(CultureInfo.InvariantCulture);
                }
                partes[i] = string.Format("{0} as Desconto{1}", origem, i + 1);
            }
            return string.Join(",", partes);
        }

        // Validity rule of TabDescontos, as in formEncomendas: both dates empty, or data inside them.
        private const string ValidadeTabDescontos =
            "produto=@produto and armazem=@armazem and cliente=@cliente and ((datainicial='' and datafinal='') or (datainicial<=@data1 and datafinal>=@data2))";

        private static void ParametrosTabDescontos(SqlCeCommand cmd, string cliente, string produto, string armazem, string data)
        {
            cmd.Parameters.Add("@produto", SqlDbType.NChar, 15).Value = produto;
            cmd.Parameters.Add("@armazem", SqlDbType.NChar, 3).Value = armazem;
            cmd.Parameters.Add("@cliente", SqlDbType.NChar, 10).Value = cliente;
            cmd.Parameters.Add("@data1", SqlDbType.NChar, 10).Value = data;
            cmd.Parameters.Add("@data2", SqlDbType.NChar, 10).Value = data;
        }

        /// <summary>
        /// Price and discounts for a new order line. A promotion of TabDescontos (promo "S") valid
        /// on data gives estado "S" and its price, discounts and codes. Otherwise estado is "N" and
        /// the client's regular price and discounts are given, by the rules of Produto.
        /// </summary>
        public static void VerTabDescontos(SqlCeConnection conn, string cliente, string produto, string armazem, string data, ref string estado, ref double preco, ref double desconto1, ref double desconto2, ref double desconto3, ref string codigopromocao, ref string designacaopromocao, ref string infopromocao)
        {
            estado = "N";
            preco = 0;
            desconto1 = 0;
            desconto2 = 0;
            desconto3 = 0;
            codigopromocao = "";
            designacaopromocao = "";
            infopromocao = "";

            SqlCeCommand cmd = new SqlCeCommand();
            cmd.Connection = conn;
            cmd.CommandText = "select preco,desconto1,desconto2,desconto3,codigopromocao,designacao,info from TabDescontos where promo='S' and " + ValidadeTabDescontos;
            ParametrosTabDescontos(cmd, cliente, produto, armazem, data);
            SqlCeDataReader r = cmd.ExecuteReader();
            if (r.Read())
            {
                estado = "S";
                preco = drdouble(r["preco"]);
                desconto1 = drdouble(r["desconto1"]);
                desconto2 = drdouble(r["desconto2"]);
                desconto3 = drdouble(r["desconto3"]);
                codigopromocao = r["codigopromocao"].ToString().Trim();
                designacaopromocao = r["designacao"].ToString().Trim();
                infopromocao = r["info"].ToString().Trim();
            }
            r.Close();
            r.Dispose();
            if (estado == "S")
            {
                cmd.Dispose();
                return;
            }

            // Sem promoção: preço e descontos habituais do cliente.
            string precario = null;
            double[] desccliente = new double[3];
            double[] descproduto = new double[3];

            cmd.Parameters.Clear();
            cmd.CommandText = "select precario,desconto1,desconto2,desconto3 from Clientes where codigo=@cliente";
            cmd.Parameters.Add("@cliente", SqlDbType.NChar, 10).Value = cliente;
            r = cmd.ExecuteReader();
            if (r.Read())
            {
                precario = r["precario"].ToString().Trim();
                for (int i = 0; i < 3; i++) desccliente[i] = drdouble(r["desconto" + (i + 1)]);
            }
            r.Close();
            r.Dispose();

            int n = IndicePreco(precario);
            cmd.Parameters.Clear();
            cmd.CommandText = "select * from Produtos where codigo=@produto";
            cmd.Parameters.Add("@produto", SqlDbType.NChar, 15).Value = produto;
            r = cmd.ExecuteReader();
            if (r.Read())
            {
                if (n > 0) preco = drdouble(r["PrecoVenda" + n]);
                for (int i = 0; i < 3; i++) descproduto[i] = drdouble(r["Desconto" + (i + 1)]);
            }
            r.Close();
            r.Dispose();
            cmd.Dispose();

            double[] origem = null;
            if (Config_TipoDesconto == "P") origem = descproduto;
            else if (Config_TipoDesconto == "C") origem = desccliente;
            if (origem != null)
            {
                int k;
                k = IndiceDesconto(Config_Desconto1);
                if (k > 0) desconto1 = origem[k - 1];
                k = IndiceDesconto(Config_Desconto2);
                if (k > 0) desconto2 = origem[k - 1];
                k = IndiceDesconto(Config_Desconto3);
                if (k > 0) desconto3 = origem[k - 1];
            }
        }

        /// <summary>
        /// Free quantity for a line: the bonus code comes from the TabDescontos row valid for the
        /// client, product, warehouse and date; the result is the bonusquantidade of the
        /// bonuspatamares tier of that code whose limits hold quantidade, else 0.
        /// </summary>
        public static double GetBonus(SqlCeConnection conn, string cliente, string produto, string armazem, string data, double quantidade, ref string codigobonus)
        {
            codigobonus = "";
            double bonus = 0;

            SqlCeCommand cmd = new SqlCeCommand();
            cmd.Connection = conn;
            cmd.CommandText = "select codigobonus from TabDescontos where codigobonus<>'' and " + ValidadeTabDescontos;
            ParametrosTabDescontos(cmd, cliente, produto, armazem, data);
            SqlCeDataReader r = cmd.ExecuteReader();
            if (r.Read())
            {
                codigobonus = r["codigobonus"].ToString().Trim();
            }
            r.Close();
            r.Dispose();

            if (codigobonus.Length > 0)
            {
                cmd.Parameters.Clear();
                cmd.CommandText = "select bonusquantidade from bonuspatamares where codigo=@codigo and limiteminimo<=@q1 and limitemaximo>=@q2 order by limiteminimo";
                cmd.Parameters.Add("@codigo", SqlDbType.NVarChar).Value = codigobonus;
                cmd.Parameters.Add("@q1", SqlDbType.Float).Value = quantidade;
                cmd.Parameters.Add("@q2", SqlDbType.Float).Value = quantidade;
                r = cmd.ExecuteReader();
                if (r.Read())
                {
                    bonus = drdouble(r["bonusquantidade"]);
                }
                r.Close();
                r.Dispose();
            }
            cmd.Dispose();
            return bonus;
        }

        /// <summary>
        /// Totals of the client's unsent order (enviadoecn 'N', the lines the order tab shows).
        /// Per line: discounts cascade on quantidade*preco; the product's ValorImposto per unit is
        /// added undiscounted; with ivaincluido "S" the VAT is taken out of the line value,
        /// otherwise added on top. mercadorias is net of discounts and VAT, and
        /// total = mercadorias + iva. A null client gives zeros.
        /// </summary>
        public static void CalculaTotaisEncomenda(string cliente, ref double mercadorias, ref double iva, ref double descontos, ref double total)
        {
            mercadorias = 0;
            iva = 0;
            descontos = 0;
            total = 0;
            if (cliente == null) return;

            SqlCeConnection conn1 = new SqlCeConnection(ConnStrDB());
            conn1.Open();
            SqlCeCommand cmd = new SqlCeCommand();
            cmd.Connection = conn1;
            cmd.CommandText = "select Movimentos.quantidade,Movimentos.preco,Movimentos.desconto1,Movimentos.desconto2,Movimentos.desconto3,Produtos.taxaiva,Produtos.ivaincluido,Produtos.valorimposto from Movimentos inner join Produtos on Produtos.codigo=Movimentos.produto where Movimentos.cliente=@cliente and Movimentos.enviadoecn='N'";
            cmd.Parameters.Add("@cliente", SqlDbType.NChar, 10).Value = cliente.Trim();
            SqlCeDataReader r = cmd.ExecuteReader();
            while (r.Read())
            {
                double quantidade = drdouble(r["quantidade"]);
                double bruto = quantidade * drdouble(r["preco"]);
                double liquido = bruto * (1 - drdouble(r["desconto1"]) / 100) * (1 - drdouble(r["desconto2"]) / 100) * (1 - drdouble(r["desconto3"]) / 100);
                double linha = liquido + quantidade * drdouble(r["valorimposto"]);
                double taxa = drdouble(r["taxaiva"]);
                descontos += bruto - liquido;
                if (r["ivaincluido"].ToString().Trim().ToUpper() == "S")
                {
                    double incidencia = linha / (1 + taxa / 100);
                    mercadorias += incidencia;
                    iva += linha - incidencia;
                }
                else
                {
                    mercadorias += linha;
                    iva += linha * taxa / 100;
                }
            }
            r.Close();
            r.Dispose();
            cmd.Dispose();
            conn1.Close();
            conn1.Dispose();

            mercadorias = ArredondaVal(mercadorias, Config_DecimaisGeral);
            iva = ArredondaVal(iva, Config_DecimaisGeral);
            descontos = ArredondaVal(descontos, Config_DecimaisGeral);
            total = mercadorias + iva;
        }

        #endregion

        #region Contagens

        private static int Conta(SqlCeConnection conn, string sql, string vendedor)
        {
            SqlCeCommand cmd = new SqlCeCommand(sql, conn);
            if (vendedor != null) cmd.Parameters.Add("@vendedor", SqlDbType.NChar, 2).Value = vendedor;
            int n = drint(cmd.ExecuteScalar());
            cmd.Dispose();
            return n;
        }

        /// <summary>Visits of this seller not yet sent by ECN.</summary>
        public static int TemVisitas()
        {
            SqlCeConnection conn1 = new SqlCeConnection(ConnStrDB());
            conn1.Open();
            int n = Conta(conn1, "select count(*) from Visitas where enviadoecn<>'S' and vendedor=@vendedor", Vendedor);
            conn1.Close();
            conn1.Dispose();
            return n;
        }

        /// <summary>Competitor prices waiting to be sent (the table is emptied by the SQL export).</summary>
        public static int TemPrecosConcorrencia()
        {
            SqlCeConnection conn1 = new SqlCeConnection(ConnStrDB());
            conn1.Open();
            int n = Conta(conn1, "select count(*) from Concorrencia", null);
            conn1.Close();
            conn1.Dispose();
            return n;
        }

        /// <summary>Worksheet rows already counted (quantidade not null).</summary>
        public static int ContaInventariados(SqlCeConnection conn)
        {
            return Conta(conn, "select count(*) from ProdutosInventario where quantidade is not null", null);
        }

        /// <summary>All worksheet rows: the "Y" of "X de Y inventariados".</summary>
        public static int ContaPorInventariar(SqlCeConnection conn)
        {
            return Conta(conn, "select count(*) from ProdutosInventario", null);
        }

        #endregion

        #region PDA_Servico

        /// <summary>
        /// Text the central PDA_Servico row should hold: a version marker of the PDA tables this
        /// program writes.
        /// </summary>
        public static string cria_ai()
        {
            return "-- MobileEnc PDA_Servico 1";
        }

        /// <summary>True when the stored text is not the one cria_ai gives.</summary>
        public static bool update_db_ai(string comando)
        {
            return (comando ?? "").Trim() != cria_ai();
        }

        #endregion
    }
}
