using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MobileEnc.Tests
{
    /// <summary>
    /// What the tests share: fresh local databases from src/Dados beside the program, rows typed in,
    /// a hand for the program's modal dialogs and message boxes, a way to press the forms' own buttons and menus
    /// and to tap and type in their grids.
    /// </summary>
    static class Ambiente
    {
        static readonly string Pasta = Path.GetDirectoryName(typeof(MainMod).Assembly.Location);

        /// <summary>Recreates both local databases from the shipped scripts and reads the settings.</summary>
        public static void NovaBase(string configExtra = null)
        {
            Cria("MobileEnc.sdf", "Dados.sql", null);
            Cria("Config.sdf", "Config.sql", configExtra);
            MainMod.LerConfiguracao();
        }

        static void Cria(string ficheiro, string script, string extra)
        {
            string caminho = Path.Combine(Pasta, ficheiro);
            if (File.Exists(caminho)) File.Delete(caminho);
            string sql = File.ReadAllText(Path.Combine(Pasta, "Dados", script));
            if (extra != null) sql += ";" + extra;
            using (SqlCeConnection conn = new SqlCeConnection("Data Source=" + caminho))
            {
                conn.Open();
                new SqlCeCommand(sql, conn).ExecuteNonQuery();
            }
        }

        /// <summary>Runs SQL on the data database; each argument is @p0, @p1, …</summary>
        public static object Dados(string sql, params object[] valores)
        {
            return Executa(MainMod.ConnStrDB(), sql, valores);
        }

        public static object Config(string sql, params object[] valores)
        {
            return Executa(MainMod.ConnStrDBConfig(), sql, valores);
        }

        static object Executa(string connstr, string sql, object[] valores)
        {
            using (SqlCeConnection conn = new SqlCeConnection(connstr))
            using (SqlCeCommand cmd = new SqlCeCommand(sql, conn))
            {
                conn.Open();
                for (int i = 0; i < valores.Length; i++) cmd.Parameters.AddWithValue("@p" + i, valores[i]);
                return cmd.ExecuteScalar();
            }
        }

        public static DataTable Tabela(string sql, params object[] valores)
        {
            using (SqlCeConnection conn = new SqlCeConnection(MainMod.ConnStrDB()))
            using (SqlCeCommand cmd = new SqlCeCommand(sql, conn))
            {
                conn.Open();
                for (int i = 0; i < valores.Length; i++) cmd.Parameters.AddWithValue("@p" + i, valores[i]);
                DataTable dt = new DataTable();
                new SqlCeDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        /// <summary>A client and two products to order.</summary>
        public static void ClienteEProdutos()
        {
            Dados("insert into clientes (codigo,descricao,contribuinte,morada,localidade,codigopostal,precario,desconto1,desconto2,desconto3,situacao) values ('C1','Cliente Um','123456789','Rua A','Lisboa','1000-001','2',10,0,0,'1')");
            Dados("insert into clientes (codigo,descricao,contribuinte,morada,localidade,codigopostal,precario,desconto1,desconto2,desconto3,situacao) values ('C2','Cliente Bloqueado','987654321','Rua B','Porto','4000-001','1',0,0,0,'0')");
            Dados("insert into produtos (codigo,descricao,situacao,unidade,grupo,familia,subfamilia,ivaincluido,taxaiva,precovenda1,precovenda2,precovenda3,precovenda4,precovenda5,precovenda6,precovenda7,desconto1,desconto2,desconto3,lote,existencia,valorimposto,paracriar) values ('P1','Parafuso','1','UN','Ferragens','Fixacao','Parafusos','N',23,1.5,2,0,0,0,0,0,5,0,0,'0',100,0,0)");
            Dados("insert into produtos (codigo,descricao,situacao,unidade,grupo,familia,subfamilia,ivaincluido,taxaiva,precovenda1,precovenda2,precovenda3,precovenda4,precovenda5,precovenda6,precovenda7,desconto1,desconto2,desconto3,lote,existencia,valorimposto,paracriar) values ('P2','Martelo','1','UN','Ferramentas','Manuais','Martelos','N',23,10,12,0,0,0,0,0,0,0,0,'0',5,0,0)");
        }

        /// <summary>
        /// Starts the printer stand-in (stubs/printer: a socat pty pair) and points the setting printer_comport at its
        /// near end; <see cref="Impressora.Lido"/> gives what reached the far end.
        /// </summary>
        public static Impressora NovaImpressora()
        {
            return new Impressora();
        }

        public sealed class Impressora : IDisposable
        {
            readonly string pasta = Path.Combine(Path.GetTempPath(), "mobileenc-teste-" + Guid.NewGuid().ToString("N"));
            readonly System.Diagnostics.Process socat;

            public Impressora()
            {
                Directory.CreateDirectory(pasta);
                string perto = Path.Combine(pasta, "impressora");
                var psi = new System.Diagnostics.ProcessStartInfo("socat",
                    "pty,raw,echo=0,link=" + perto + " \"SYSTEM:cat > " + Path.Combine(pasta, "saida") + ",pty,raw,echo=0\"");
                psi.UseShellExecute = false;
                psi.EnvironmentVariables.Remove("LD_PRELOAD");
                socat = System.Diagnostics.Process.Start(psi);
                for (int i = 0; i < 100 && !File.Exists(perto); i++) System.Threading.Thread.Sleep(50);
                Config("update Configura set printer_comport=@p0, printer_espera=0", perto);
                MainMod.LerConfiguracao();
            }

            /// <summary>The text that reached the printer, after waiting for it to settle.</summary>
            public string Lido()
            {
                string f = Path.Combine(pasta, "saida"), antes = null, agora = "";
                while (antes != agora)
                {
                    antes = agora;
                    System.Threading.Thread.Sleep(300);
                    agora = File.Exists(f) ? File.ReadAllText(f, System.Text.Encoding.Default) : "";
                }
                return agora;
            }

            public void Dispose()
            {
                if (!socat.HasExited) socat.Kill();
                socat.WaitForExit();
                Directory.Delete(pasta, true);
            }
        }

        /// <summary>How many files this process holds open whose path ends with the name given.</summary>
        public static int Abertos(string nome)
        {
            var psi = new System.Diagnostics.ProcessStartInfo("find", "/proc/" + System.Diagnostics.Process.GetCurrentProcess().Id + "/fd -lname *" + nome);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.EnvironmentVariables.Remove("LD_PRELOAD");
            using (var p = System.Diagnostics.Process.Start(psi))
            {
                string saida = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return saida.Split('\n').Count(l => l.Length > 0);
            }
        }

        /// <summary>Calls a form's own private handler or method by name.</summary>
        public static object Chama(object alvo, string metodo, params object[] args)
        {
            MethodInfo m = alvo.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return m.Invoke(alvo, args);
        }

        public static T Campo<T>(object alvo, string nome)
        {
            return (T)alvo.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(alvo);
        }

        /// <summary>Clicks a menu item of the form by its field name.</summary>
        public static void Menu(Form f, string nome)
        {
            Campo<MenuItem>(f, nome).PerformClick();
        }

        /// <summary>
        /// When a form of type T opens (a modal dialog), hands it to <paramref name="accao"/> on the UI thread.
        /// </summary>
        public static void QuandoAbrir<T>(Action<T> accao) where T : Form
        {
            Timer t = new Timer();
            t.Interval = 50;
            t.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && f.Visible)
                    {
                        t.Stop();
                        t.Dispose();
                        accao((T)f);
                        return;
                    }
                }
            };
            t.Start();
        }

        /// <summary>
        /// While it lives, answers the program's message boxes (Mono's MessageBox is an internal form) in turn with the
        /// answers given, then Yes to a Yes/No box and OK to any other, and keeps their texts.
        /// </summary>
        public sealed class Caixas : IDisposable
        {
            public readonly List<string> Textos = new List<string>();
            readonly Queue<DialogResult> respostas;
            readonly HashSet<Form> vistas = new HashSet<Form>();
            readonly Timer t = new Timer();

            public Caixas(params DialogResult[] respostas)
            {
                this.respostas = new Queue<DialogResult>(respostas);
                t.Interval = 50;
                t.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (f.GetType().Name != "MessageBoxForm" || !f.Visible || !vistas.Add(f)) continue;
                        Textos.Add(Campo<string>(f, "msgbox_text"));
                        f.DialogResult = this.respostas.Count > 0 ? this.respostas.Dequeue()
                            : Campo<MessageBoxButtons>(f, "msgbox_buttons") == MessageBoxButtons.YesNo ? DialogResult.Yes : DialogResult.OK;
                    }
                };
                t.Start();
            }

            public void Dispose()
            {
                t.Dispose();
            }
        }

        public static C1FlexGrid Grelha(Form f, string nome)
        {
            return Campo<C1FlexGrid>(f, nome);
        }

        /// <summary>The value in the row and the column of that name.</summary>
        public static object Celula(C1FlexGrid grid, int linha, string coluna)
        {
            return grid[linha, grid.Cols[coluna].Index];
        }

        /// <summary>A point inside the cell of the row and named column, as the grid shows it now.</summary>
        public static Point Ponto(C1FlexGrid grid, int linha, string coluna)
        {
            int col = grid.Cols[coluna].Index;
            for (int y = 0; y < grid.Height; y += 2)
                for (int x = 0; x < grid.Width; x += 2)
                {
                    HitTestInfo h = grid.HitTest(x, y);
                    if (h.Type == HitTestTypeEnum.Cell && h.Row == linha && h.Column == col) return new Point(x, y);
                }
            throw new InvalidOperationException("cell not shown: " + linha + "," + coluna);
        }

        /// <summary>Taps a cell: the grid's own mouse-down (left button) at a point inside it.</summary>
        public static void Toca(C1FlexGrid grid, int linha, string coluna)
        {
            Point p = Ponto(grid, linha, coluna);
            Chama(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
        }

        /// <summary>Types into the grid's open cell editor.</summary>
        public static void Escreve(C1FlexGrid grid, string texto)
        {
            grid.Controls.OfType<TextBox>().Single(t => t.Visible).Text = texto;
        }

        /// <summary>The order screen shown as formMenu opens it, with the client picked when one is given.</summary>
        public static formEncomendas AbreEncomendas(string cliente = null)
        {
            formEncomendas f = new formEncomendas();
            f.Show();
            if (cliente != null) EscolheCliente(f, cliente);
            return f;
        }

        /// <summary>Picks the client through the order screen's Cliente button and the picker it opens.</summary>
        public static void EscolheCliente(formEncomendas f, string codigo)
        {
            QuandoAbrir<formPesquisaClientes>(p => EscolheCliente(p, codigo));
            Chama(f, "butCliente_Click", null, EventArgs.Empty);
        }

        /// <summary>Picks the client in formPesquisaClientes by typing its code and pressing OK.</summary>
        public static void EscolheCliente(formPesquisaClientes p, string codigo)
        {
            Campo<TextBox>(p, "txtPesquisa").Text = codigo;
            Chama(p, "menuOK_Click", null, EventArgs.Empty);
        }

        /// <summary>Searches the order screen's products for the text typed.</summary>
        public static void Pesquisa(formEncomendas f, string texto)
        {
            Campo<TextBox>(f, "txtPesq").Text = texto;
            Chama(f, "butPesquisa_Click", null, EventArgs.Empty);
        }

        public static void Separador(Form f, int indice)
        {
            Campo<TabControl>(f, "tabControl1").SelectedIndex = indice;
        }

        /// <summary>Closes the form by its Fechar menu, then disposes it.</summary>
        public static void Fecha(Form f)
        {
            Menu(f, "menuFechar");
            f.Dispose();
        }

        /// <summary>Today plus the days given, as yyyy-MM-dd.</summary>
        public static string Dia(int dias)
        {
            return DateTime.Now.AddDays(dias).ToString("yyyy-MM-dd");
        }
    }
}
