using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace MobileEnc
{
    /// <summary>
    /// Conduz uma C1FlexGrid: colunas por nome (sem distinguir maiúsculas), valores convertidos
    /// para o tipo da coluna, carga de uma DataTable, filtro, colunas de visto e larguras gravadas
    /// na base de dados de configuração. A linha 0 é o cabeçalho e a coluna 0 a coluna fixa.
    /// </summary>
    public class Browse
    {
        #region Variáveis

        private C1FlexGrid grid;
        private string m_filtro = "";
        // Propriedades das colunas criadas por este Browse: um Browse antigo deixado na mesma
        // grid não mexe nas colunas de outro.
        private List<BrowseColsProps> m_props = new List<BrowseColsProps>();

        // Datas chegam como texto 'yyyy-MM-dd' e horas como 'HH:mm' ou 'HH:mm:ss'.
        private static readonly string[] FormatosData = { "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "HH:mm:ss", "HH:mm" };

        /// <summary>
        /// Cópia da última tabela carregada.
        /// </summary>
        public DataTable dt_interno = new DataTable();

        #endregion

        /// <summary>
        /// Deixa a grid só com o cabeçalho e a coluna fixa.
        /// </summary>
        public Browse(C1FlexGrid grid)
        {
            this.grid = grid;
            grid.Rows.Count = grid.Rows.Fixed;
            grid.Cols.Count = grid.Cols.Fixed;
            grid.BeforeMouseDown += new MouseEventHandler(grid_BeforeMouseDown);
        }

        /// <summary>
        /// Acrescenta uma coluna de dados.
        /// </summary>
        /// <param name="alinhamento">L, R ou C</param>
        /// <param name="autosize">a largura ajusta-se ao conteúdo em cada Carrega</param>
        /// <param name="checkbox">coluna de visto com 1/0, trocado com um toque</param>
        /// <param name="lista">"código:texto;..." a célula guarda o código e mostra o texto</param>
        public void CriaColuna(string caption, string nome, string alinhamento, int largura, Type tipo, string formato, bool autosize, bool visivel, bool checkbox, string lista, bool editavel)
        {
            Column col = grid.Cols.Add();
            col.Name = nome;
            col.Caption = caption;
            col.DataType = tipo;
            col.Format = formato;
            switch (alinhamento.ToUpper())
            {
                case "R":
                    col.TextAlign = TextAlignEnum.RightCenter;
                    break;
                case "C":
                    col.TextAlign = TextAlignEnum.CenterCenter;
                    break;
                default:
                    col.TextAlign = TextAlignEnum.LeftCenter;
                    break;
            }
            col.Width = largura;
            col.Visible = visivel;
            col.AllowEditing = editavel;

            BrowseColsProps props = new BrowseColsProps();
            props.AutoSize = autosize;
            props.CheckBox = checkbox;
            col.UserData = props;
            m_props.Add(props);

            if (lista.Length > 0)
                col.DataMap = Funcoes.ListaToListDictionary(lista);

            if (checkbox)
            {
                Hashtable imagens = new Hashtable();
                imagens.Add(1, GALLETIAMobile.Imagens.on);
                imagens.Add(0, GALLETIAMobile.Imagens.off);
                col.ImageMap = imagens;
            }
        }

        /// <summary>
        /// Remove as linhas de dados; as colunas e os seus estilos ficam.
        /// </summary>
        public void LimpaGrid()
        {
            grid.Rows.Count = grid.Rows.Fixed;
        }

        /// <summary>
        /// Como LimpaGrid, e esquece também a tabela carregada e o filtro.
        /// </summary>
        public void LimpaTudo()
        {
            LimpaGrid();
            dt_interno = new DataTable();
            m_filtro = "";
        }

        public int AdicionaLinha()
        {
            return grid.Rows.Add().Index;
        }

        /// <summary>
        /// Remove a linha (-1 = linha actual).
        /// </summary>
        public void EliminaLinha(int row)
        {
            grid.Rows.Remove(Linha(row));
        }

        /// <summary>
        /// Escreve o valor convertido para o tipo da coluna (-1 = linha actual).
        /// </summary>
        public void SetValorColuna(string coluna, object valor, int row)
        {
            Column col = grid.Cols[coluna];
            grid[Linha(row), col.Index] = Converte(valor, col.DataType);
        }

        /// <summary>
        /// Valor da célula (-1 = linha actual); DBNull.Value quando vazia, nunca null.
        /// </summary>
        public object GetValorColuna(string coluna, int row)
        {
            object v = grid[Linha(row), grid.Cols[coluna].Index];
            if (v == null)
                return DBNull.Value;
            return v;
        }

        /// <summary>
        /// Refaz as linhas a partir da tabela; cada coluna da grid recebe a coluna da tabela com o
        /// mesmo nome. Guarda uma cópia em dt_interno e aplica o filtro em vigor.
        /// </summary>
        public void Carrega(DataTable dt)
        {
            dt_interno = dt.Copy();
            grid.Rows.Count = grid.Rows.Fixed;

            // Coluna da tabela que alimenta cada coluna da grid (-1 = nenhuma)
            int[] origem = new int[grid.Cols.Count];
            for (int c = grid.Cols.Fixed; c < grid.Cols.Count; c++)
            {
                DataColumn dc = dt_interno.Columns[grid.Cols[c].Name];
                origem[c] = dc == null ? -1 : dc.Ordinal;
            }

            foreach (DataRow dr in dt_interno.Rows)
            {
                int r = grid.Rows.Add().Index;
                for (int c = grid.Cols.Fixed; c < grid.Cols.Count; c++)
                {
                    if (origem[c] >= 0)
                        grid[r, c] = Converte(dr[origem[c]], grid.Cols[c].DataType);
                }
            }

            for (int c = grid.Cols.Fixed; c < grid.Cols.Count; c++)
            {
                BrowseColsProps props = grid.Cols[c].UserData as BrowseColsProps;
                if (props != null && props.AutoSize && grid.Cols[c].Visible)
                    grid.AutoSizeCol(c);
            }

            AplicaFiltro();
        }

        /// <summary>
        /// Filtro no formato de DataView.RowFilter ("" = todas). Fica guardado e volta a ser
        /// aplicado em cada Carrega; as linhas que não passam ficam escondidas.
        /// </summary>
        public void Filtra(string filtro)
        {
            m_filtro = filtro;
            AplicaFiltro();
        }

        /// <summary>
        /// Primeira linha de dados cuja coluna tem o valor (comparado sem espaços), ou -1.
        /// </summary>
        public int Procura(string valor, string coluna)
        {
            int c = grid.Cols[coluna].Index;
            for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
            {
                object v = grid[r, c];
                if (v != null && v.ToString().Trim() == valor.Trim())
                    return r;
            }
            return -1;
        }

        /// <summary>
        /// Torna a linha actual e visível; fora dos limites não faz nada.
        /// </summary>
        public void SeleccionaItem(int row)
        {
            if (row < grid.Rows.Fixed || row >= grid.Rows.Count)
                return;
            grid.Row = row;
            grid.RowSel = row;
            // A coluna fixa está sempre à vista: só desloca na vertical.
            grid.ShowCell(row, 0);
        }

        /// <summary>
        /// Troca o visto (1/0) de todas as linhas de dados.
        /// </summary>
        public void CheckTodosInverte(string coluna)
        {
            int c = grid.Cols[coluna].Index;
            for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
                grid[r, c] = Marcado(grid[r, c]) ? 0 : 1;
        }

        public void AutoResizeRows()
        {
            grid.AutoSizeRows();
        }

        /// <summary>
        /// Aplica as larguras gravadas com a chave às colunas que existem; sem registos nada muda.
        /// </summary>
        public void ReadColsWidths(string connCfg, string chave)
        {
            SqlCeConnection conn = new SqlCeConnection(connCfg);
            conn.Open();
            SqlCeCommand cmd = new SqlCeCommand();
            cmd.Connection = conn;
            cmd.CommandText = "select coluna, largura from ColsWidths where grid=@grid";
            cmd.Parameters.Add("@grid", SqlDbType.NVarChar, 50).Value = chave;
            SqlCeDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                Column col = grid.Cols[dr["coluna"].ToString()];
                if (col != null && col.Index >= grid.Cols.Fixed)
                    col.Width = Convert.ToInt32(dr["largura"]);
            }
            dr.Close();
            dr.Dispose();
            cmd.Dispose();
            conn.Close();
            conn.Dispose();
        }

        /// <summary>
        /// Grava a largura de cada coluna de dados com a chave (form, grid).
        /// </summary>
        public void SaveColsWidths(string connCfg, string chave)
        {
            SqlCeConnection conn = new SqlCeConnection(connCfg);
            conn.Open();
            SqlCeCommand cmd = new SqlCeCommand();
            cmd.Connection = conn;
            cmd.CommandText = "delete from ColsWidths where grid=@grid";
            cmd.Parameters.Add("@grid", SqlDbType.NVarChar, 50).Value = chave;
            cmd.ExecuteNonQuery();

            cmd.CommandText = "insert into ColsWidths (grid, coluna, largura) values (@grid, @coluna, @largura)";
            cmd.Parameters.Add("@coluna", SqlDbType.NVarChar, 50);
            cmd.Parameters.Add("@largura", SqlDbType.Int);
            for (int c = grid.Cols.Fixed; c < grid.Cols.Count; c++)
            {
                cmd.Parameters["@coluna"].Value = grid.Cols[c].Name;
                cmd.Parameters["@largura"].Value = grid.Cols[c].Width;
                cmd.ExecuteNonQuery();
            }
            cmd.Dispose();
            conn.Close();
            conn.Dispose();
        }

        /// <summary>
        /// Solta os eventos da grid; a grid fica como está.
        /// </summary>
        public void Dispose()
        {
            grid.BeforeMouseDown -= new MouseEventHandler(grid_BeforeMouseDown);
        }

        /// <summary>
        /// Um toque numa célula de visto troca 1/0 antes do MouseDown do form, mesmo com a coluna
        /// ou a grid não editáveis.
        /// </summary>
        private void grid_BeforeMouseDown(object sender, MouseEventArgs e)
        {
            HitTestInfo ht = grid.HitTest(e.X, e.Y);
            if (ht.Type != HitTestTypeEnum.Cell || ht.Row < grid.Rows.Fixed || ht.Column < grid.Cols.Fixed)
                return;
            BrowseColsProps props = grid.Cols[ht.Column].UserData as BrowseColsProps;
            if (props != null && props.CheckBox && m_props.Contains(props))
                grid[ht.Row, ht.Column] = Marcado(grid[ht.Row, ht.Column]) ? 0 : 1;
        }

        /// <summary>
        /// Esconde as linhas que não passam o filtro, avaliado com um DataView sobre os valores
        /// actuais das células (vale também depois de ordenar ou acrescentar linhas). Um filtro
        /// inválido mostra todas.
        /// </summary>
        private void AplicaFiltro()
        {
            DataTable t = new DataTable();
            HashSet<DataRow> passam = null;
            if (m_filtro.Trim().Length > 0 && grid.Rows.Count > grid.Rows.Fixed)
            {
                try
                {
                    for (int c = grid.Cols.Fixed; c < grid.Cols.Count; c++)
                        t.Columns.Add(grid.Cols[c].Name, grid.Cols[c].DataType);
                    for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
                    {
                        DataRow dr = t.NewRow();
                        for (int c = grid.Cols.Fixed; c < grid.Cols.Count; c++)
                        {
                            object v = grid[r, c];
                            if (v != null && (v == DBNull.Value || t.Columns[c - grid.Cols.Fixed].DataType.IsInstanceOfType(v)))
                                dr[c - grid.Cols.Fixed] = v;
                        }
                        t.Rows.Add(dr);
                    }
                    DataView dv = new DataView(t);
                    dv.RowFilter = m_filtro;
                    passam = new HashSet<DataRow>();
                    foreach (DataRowView drv in dv)
                        passam.Add(drv.Row);
                }
                catch (Exception)
                {
                    passam = null;
                }
            }
            for (int r = grid.Rows.Fixed; r < grid.Rows.Count; r++)
                grid.Rows[r].Visible = passam == null || passam.Contains(t.Rows[r - grid.Rows.Fixed]);
        }

        private int Linha(int row)
        {
            if (row == -1)
                return grid.Row;
            return row;
        }

        private static bool Marcado(object valor)
        {
            return valor is int && (int)valor == 1;
        }

        /// <summary>
        /// Converte para o tipo da coluna. Vazio ou não convertível dá DBNull.Value.
        /// </summary>
        private static object Converte(object valor, Type tipo)
        {
            if (valor == null || valor == DBNull.Value)
                return DBNull.Value;
            if (tipo.IsInstanceOfType(valor))
                return valor;
            try
            {
                if (tipo == typeof(string))
                    return valor.ToString();
                string s = valor as string;
                if (s != null)
                {
                    s = s.Trim();
                    if (s.Length == 0)
                        return DBNull.Value;
                    if (tipo == typeof(DateTime))
                    {
                        DateTime d;
                        if (DateTime.TryParseExact(s, FormatosData, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                            return d;
                        return DateTime.Parse(s, CultureInfo.CurrentCulture);
                    }
                    return Convert.ChangeType(double.Parse(s, CultureInfo.CurrentCulture), tipo, CultureInfo.InvariantCulture);
                }
                return Convert.ChangeType(valor, tipo, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return DBNull.Value;
            }
        }
    }
}
