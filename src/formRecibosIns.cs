/*
 * Builds and saves a customer receipt against a local SQL Server CE database. The constructor
 * opens a connection, defines the grid columns, loads the customer's open documents and proposes
 * the next receipt number for the selected series. The user then ticks rows, types amounts or uses
 * the automatic spread, and TotalRecibo recomputes the signed total after each change. Saving
 * checks the total and the number, then in one transaction writes the receipt header, offsets
 * ticked credit rows against ticked debit rows, writes a line per remaining amount and lowers each
 * document's SaldoDoc. The connection, the grid wrapper and the Cliente passed in belong to the
 * form and are released in menuCancelar_Click, which saving also calls.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.Data.SqlServerCe;
using C1.Win.C1FlexGrid;

namespace MobileEnc
  {
  public class formRecibosIns : Form
    {
    /// <summary>
    /// Wrapper around gridDocumentos that reads and writes cells by column name and loads a
    /// DataTable; every grid access in this form goes through it except styling and editing.
    /// </summary>
    Browse m_gridDocumentos;
    /// <summary>
    /// Customer whose documents are listed; its Codigo filters the query and fills the Cliente
    /// field of every insert, and the form disposes it on exit.
    /// </summary>
    Cliente m_cliente;
    /// <summary>
    /// Opened once in the constructor and shared by every query and by the save transaction; it
    /// stays open until menuCancelar_Click closes it.
    /// </summary>
    SqlCeConnection conn;

    private System.Windows.Forms.MainMenu mainMenu1;
    private System.Windows.Forms.MenuItem menuGravar;
    private System.Windows.Forms.MenuItem menuCancelar;
    private System.Windows.Forms.Label lblNomeCliente;
    private C1.Win.C1FlexGrid.C1FlexGrid gridDocumentos;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox txtNumero;
    private System.Windows.Forms.Label labelTotal;
    private System.Windows.Forms.Button but_Ultimo;
    private System.Windows.Forms.Label label3;
    private esel eselPagaComo;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox txtObservacoes;
    private esel eselSerie;
    private Valor evalAtribAntig;
    private System.Windows.Forms.Button butAtribAuto;

    /// <summary>
    /// Exposes the form's own open connection, valid only until the form is closed through
    /// menuCancelar_Click.
    /// </summary>
    public SqlCeConnection Connection
      {
      get { return conn; }
      }
    /// <summary>
    /// True from the moment a Valor cell editor is opened in gridDocumentos_MouseDown until
    /// gridDocumentos_AfterEdit runs, so that other actions can end the pending edit first.
    /// </summary>
    private bool m_Edit = false;


    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// The connection must be open before InitializeComponent and the list helpers run, because
    /// ListaPagaComo and UltimoNumRecibo query it during construction.
    /// </summary>
    public formRecibosIns( Cliente cliente )
      {
      //
      // Required for Windows Form Designer support
      //
      conn = new SqlCeConnection( MainMod.ConnStrDB() );
      // Kept open for the form's lifetime; menuCancelar_Click is where it is closed.
      conn.Open();

      m_cliente = cliente;

      InitializeComponent();

      // The automatic-spread amount starts at zero with the general decimal setting, so
      // butAtribAuto_Click rejects it until the user types a positive value.
      evalAtribAntig.Decimais = MainMod.Config_DecimaisGeral;
      evalAtribAntig.Val = 0;

      // Cria o estilo de cores para a edição do valor dos documentos.
      gridDocumentos.Styles.Add( "celulaedit" );

      // Columns must be created on the wrapper before LoadDocumentos calls Carrega, since the
      // second argument of each CriaColuna names the query field the column shows.
      m_gridDocumentos = new Browse( gridDocumentos );

      // Cria as colunas e selecciona as que são visiveis
      // a primeira coluna do grid
      m_gridDocumentos.CriaColuna( "Pag",  "C",  "C",   25, typeof( int ),      "", false, true, true, "", false );
      // SaldoDoc is the document's open balance; it is the cap for a typed Valor and the amount
      // copied in when a row is ticked.
      m_gridDocumentos.CriaColuna( "Saldo", "SaldoDoc", "R", 55, typeof( double ), MainMod.Config_Format_DecimaisGeral, false, true, false, "", false );
      // Valor holds the amount being paid on the row; it is the only column read by TotalRecibo
      // and by the save loops as the amount to post.
      m_gridDocumentos.CriaColuna( "Valor", "Valor", "R", 55, typeof( double ), MainMod.Config_Format_DecimaisGeral, false, true, false, "", true );
      m_gridDocumentos.CriaColuna( "Tipo", "Tipo", "L", 27, typeof( string ), "", false, true, false, "", false );
      m_gridDocumentos.CriaColuna( "Número", "Numero", "L", 55, typeof( string ), "", false, true, false, "", false );
      m_gridDocumentos.CriaColuna( "Data Vencimento", "DataVenc", "L", 55, typeof( DateTime ), "dd-MM-yyyy", false, true, false, "", false );
      m_gridDocumentos.CriaColuna( "Data Emissão", "Data", "L", 55, typeof( DateTime ), "dd-MM-yyyy", false, true, false, "", false );
      m_gridDocumentos.CriaColuna( "Tot.Doc.", "TotalDoc", "r", 55, typeof( double ), MainMod.Config_Format_DecimaisGeral, false, true, false, "", false );
      // Afecta decides the row's sign: C+ and D- rows are treated as credits in TotalRecibo and
      // MarcaNC_Vermelhas.
      m_gridDocumentos.CriaColuna( "Afe.", "afecta", "L", 18, typeof( string ), "", false, true, false, "", false );
      // NumRegisto identifies the MovCliente record whose SaldoDoc is lowered on save.
      m_gridDocumentos.CriaColuna( "NR", "NumRegisto", "L", 25, typeof( int ), "", false, false, false, "", false );
      // Sinal comes from the query as 1 and is set to -1 for credit rows by MarcaNC_Vermelhas; the
      // save loop uses it to tell credits from debits.
      m_gridDocumentos.CriaColuna( "Sinal", "Sinal", "L", 25, typeof( int ), "", false, true, false, "", false );


      // Sorting is switched off, but the AfterSort handler still reapplies the credit colouring
      // should the grid ever be sorted.
      gridDocumentos.AllowSorting = AllowSortingEnum.None;
      gridDocumentos.AfterSort += new SortColEventHandler( gridDocumentos_AfterSort );

      gridDocumentos.Rows.DefaultSize = 20;

      //Ler as larguras das colunas a partir da configuração
      m_gridDocumentos.ReadColsWidths( MainMod.ConnStrDBConfig(), "grid1recibosdocumentos" );

      // The payment-method selector is filled from the PagaComo table in "codigo:descricao;" form.
      eselPagaComo.Lista = ListaPagaComo();
      eselPagaComo.m_ctrl.BackColor = System.Drawing.SystemColors.ScrollBar;

      // Builds the series list from up to two configured receipt types, each as "type:type;" so
      // the key and the text are the same; a blank setting adds nothing.
      StringBuilder v_sb = new StringBuilder();
      if ( MainMod.Config_TipoREC.Trim().Length > 0 )
        v_sb.Append( string.Format( "{0}:{0};", MainMod.Config_TipoREC ) );
      if ( MainMod.Config_TipoREC1.Trim().Length > 0 )
        v_sb.Append( string.Format( "{0}:{0};", MainMod.Config_TipoREC1 ) );
      eselSerie.Lista = v_sb.ToString();

      // Changing the series proposes the next number for that series.
      eselSerie.onSelChange += new SelChangeEventHandler( eselSerie_onSelChange );
      eselSerie.m_ctrl.BackColor = System.Drawing.SystemColors.ScrollBar;

      //Numeração Manual
      if ( MainMod.Config_AlteraNumerosRecibos == "N" )
        txtNumero.ReadOnly = true;

      // Documents are loaded before the total is shown so the label starts at the sum of the
      // initial Valor column.
      LoadDocumentos();
      TotalRecibo();

      lblNomeCliente.Text = m_cliente.Descricao;
      but_Ultimo.Height = txtNumero.Height;
      // Needs eselSerie.Lista already set, since the next number is looked up for the selected
      // series key.
      txtNumero.Text = UltimoNumRecibo();
      txtNumero.Focus();

      Cursor.Current = Cursors.Default;
      }

    /// <summary>
    /// Row order decides which rows get the red credit style, so the colouring is redone after any
    /// sort.
    /// </summary>
    private void gridDocumentos_AfterSort( object sender, SortColEventArgs e )
      {
      MarcaNC_Vermelhas();
      }

    private void eselSerie_onSelChange()
      {
      txtNumero.Text = UltimoNumRecibo();
      }

    /// <summary>
    /// Sums Valor over the grid rows, subtracting rows whose Afecta is C+ or D-, writes the result
    /// to labelTotal and returns it. Grid row 0 is the header, so data rows run from 1 to the
    /// table's row count. Example: rows valued 50 (D+), 20 (D+) and 30 (C+) give 50 + 20 - 30 = 40.
    /// A row whose cells cannot be read is skipped by the empty catch and adds nothing.
    /// </summary>
    private double TotalRecibo()
      {
      double v_total = 0;

      for ( int i = 1; i <= m_gridDocumentos.dt_interno.Rows.Count; i++ )
        {
        try
          {
          int v_sinal = 1;
          string v_tipo = m_gridDocumentos.GetValorColuna( "Afecta", i ).ToString();
          double v_valor = MainMod.drdouble( m_gridDocumentos.GetValorColuna( "Valor", i ) );
          if ( v_tipo == "C+" || v_tipo == "D-" )
            v_sinal = -1;
          v_total += v_valor * v_sinal;
          }
        catch ( Exception )
          {
          }
        }

      labelTotal.Text = String.Format( "Tot.:{0}€", v_total.ToString( MainMod.Config_Format_DecimaisGeral ) );

      return v_total;
      }

    /// <summary>
    /// Passing true to FinishEditing discards a pending edit rather than applying it. Column widths
    /// are saved before the wrapper is disposed, then the connection, wrapper and customer are
    /// released and the form closed; the form is unusable afterwards.
    /// </summary>
    private void menuCancelar_Click( object sender, EventArgs e )
      {
      if ( m_Edit )
        {
        gridDocumentos.FinishEditing( true );
        }
      m_gridDocumentos.SaveColsWidths( MainMod.ConnStrDBConfig(), "grid1recibosdocumentos" );

      conn.Close();
      conn.Dispose();
      m_gridDocumentos.Dispose();
      m_cliente.Dispose();
      Close();
      }

    /// <summary>
    /// Loads the customer's documents with a positive open balance and an Afecta of D+, C+ or D-,
    /// excluding the opening-balance type, ordered by due date, type and number. Each row starts
    /// unticked (C = 0) with Sinal 1; MarcaNC_Vermelhas then flips Sinal for credits. This order is
    /// also the order in which butAtribAuto_Click spreads an amount.
    /// </summary>
    private void LoadDocumentos()
      {
      Cursor.Current = Cursors.WaitCursor;
      SqlCeCommand command = new SqlCeCommand();

      command.Connection = conn;
      command.CommandText = @"Select 0 as C,1 as Sinal,Tipo,Numero,SaldoDoc,TotalDoc,Data,DataVenc,Afecta,NumRegisto from MovCliente "
   + "Where Cliente=@cliente and SaldoDoc>0 and (Afecta='D+' or Afecta='C+' or Afecta='D-') "
   + "and tipo<>'Saldo Inicial' order by datavenc,Tipo,Numero ";
      command.Parameters.Add( "@cliente", SqlDbType.NChar, 10 ).Value = m_cliente.Codigo;
      DataTable dt_doc = new DataTable();
      SqlCeDataAdapter adapter = new SqlCeDataAdapter( command );
      adapter.Fill( dt_doc );
      m_gridDocumentos.Carrega( dt_doc );
      command.Dispose();

      MarcaNC_Vermelhas();
      Cursor.Current = Cursors.Default;
      }

    /// <summary>
    /// Marks credit rows (Afecta C+ or D-) with Sinal -1 and paints them red with white text. Rows
    /// are never set back to 1 here, so it relies on the fresh load giving every row Sinal 1.
    /// </summary>
    private void MarcaNC_Vermelhas()
      {
      for ( int i = 1; i < gridDocumentos.Rows.Count; i++ )
        {
        string v_tipo = m_gridDocumentos.GetValorColuna( "afecta", i ).ToString();
        if ( v_tipo == "C+" || v_tipo == "D-" )
          {
          m_gridDocumentos.SetValorColuna( "sinal", -1, i );
          gridDocumentos.Rows[i].StyleNew.BackColor = Color.Red;
          gridDocumentos.Rows[i].StyleNew.ForeColor = Color.White;
          }
        }
      }

    /// <summary>
    /// Clicks above the first data row are ignored; only the tick column and the Valor column
    /// react.
    /// </summary>
    private void gridDocumentos_MouseDown( object sender, MouseEventArgs e )
      {
      HitTestInfo ht = gridDocumentos.HitTest( e.X, e.Y );

      if ( ht.Row > 0 )
        {
        // Linhas e Colunas do Grid
        HitTestTypeEnum tt = ht.Type;
        Column col = gridDocumentos.Cols[ht.Column];

        switch ( col.Name.ToLower() )
          {
          // Any open Valor edit is ended first so its value is applied before the row's amount is
          // replaced.
          case "c":
            if ( m_Edit )
              gridDocumentos.FinishEditing();

            // The tick state decides the amount: ticked copies the full open balance into Valor,
            // otherwise Valor becomes 0, and the total is recomputed either way.
            int v_c = Convert.ToInt32( m_gridDocumentos.GetValorColuna( "c", ht.Row ) );
            if ( v_c == 1 )
              {
              double v_saldodoc = MainMod.drdouble( m_gridDocumentos.GetValorColuna( "SaldoDoc", ht.Row ) );
              m_gridDocumentos.SetValorColuna( "Valor", v_saldodoc, ht.Row );
              }
            else
              m_gridDocumentos.SetValorColuna( "Valor", 0, ht.Row );

            TotalRecibo();
            break;
          // Opens the editor on the Valor cell and records the pending edit in m_Edit.
          case "valor":
            m_Edit = true;
            gridDocumentos.StartEditing( ht.Row, ht.Column );

            //Esconder a celula
            CellStyle style = gridDocumentos.Styles["celulaedit"];
            style.ForeColor = style.BackColor;
            gridDocumentos.SetCellStyle( ht.Row, ht.Column, style );
            break;
          default:
            break;
          }
        }
      }

    /// <summary>
    /// A pending edit is finished first so the total includes the last typed amount. Only a
    /// strictly positive total may be saved, and the series and number pair must not already exist
    /// in Recibos.
    /// </summary>
    private void menuGravar_Click( object sender, EventArgs e )
      {
      if ( m_Edit )
        gridDocumentos.FinishEditing();

      double v_totalRecibo = TotalRecibo();

      if ( v_totalRecibo < 0 )
        {
        MessageBox.Show( "Não pode gravar recibos com valor NEGATIVO!", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2 );
        return;
        }
      if ( v_totalRecibo == 0 )
        {
        MessageBox.Show( "Não pode gravar recibos com valor Zero!", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2 );
        return;
        }

      SqlCeCommand command = new SqlCeCommand();
      command.Connection = conn;
      command.CommandText = @"Select count(numregisto) as conta from recibos where tipo=@tipo and numero=@numero";
      command.Parameters.Add( "@tipo", SqlDbType.NChar, 3 ).Value = eselSerie.Chave;
      command.Parameters.Add( "@numero", SqlDbType.NChar, 8 ).Value = txtNumero.Text;
      // The count query returns an integer, cast directly to int; any value above zero means the
      // number is taken and the save stops with focus on the number box.
      object o_retorno = command.ExecuteScalar();
      if ( o_retorno.ToString().Length > 0 )
        {
        int n_conta = (int)o_retorno;
        if ( n_conta > 0 )
          {
          MessageBox.Show( "Já existe este número de recibo!", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2 );
          txtNumero.Focus();
          command.Dispose();
          return;
          }
        }
      command.Dispose();

      DialogResult dr = MessageBox.Show( "Confirma ?", "Recibo", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                 MessageBoxDefaultButton.Button2 );
      if ( dr == DialogResult.Yes )
        {
        Cursor.Current = Cursors.WaitCursor;

        // Series, number and total are captured once so the header and all lines use the same
        // values, and the date and time are stored as text.
        string v_serie = eselSerie.Chave;
        string v_numero = txtNumero.Text;
        double v_total = TotalRecibo();
        string v_hoje = DateTime.Now.ToString( "yyyy-MM-dd" );
        //inicio da transacção
        SqlCeTransaction v_tran = conn.BeginTransaction();
        SqlCeCommand command2 = new SqlCeCommand();
        command2.Transaction = v_tran;
        command2.Connection = conn;
        // The header is written with both sent flags set to 'N'.
        command2.CommandText = @"Insert into Recibos (Cliente,Data,Hora,Valor,Tipo,Numero,PagaComo,EnviadoECN,EnviadoSQL,Observacoes) "
   + "Values (@Cliente,@Data,@Hora,@Valor,@Tipo,@Numero,@PagaComo,'N','N',@Observacoes)";
        command2.Parameters.Add( "@Cliente", SqlDbType.NChar, 10 ).Value = m_cliente.Codigo;
        command2.Parameters.Add( "@Data", SqlDbType.NChar, 10 ).Value = v_hoje;
        command2.Parameters.Add( "@Hora", SqlDbType.NChar, 8 ).Value = DateTime.Now.ToString( "HH:mm:ss" );
        command2.Parameters.Add( "@Valor", SqlDbType.Money ).Value = v_total;
        command2.Parameters.Add( "@Tipo", SqlDbType.NChar, 3 ).Value = v_serie;
        command2.Parameters.Add( "@Numero", SqlDbType.NChar, 8 ).Value = v_numero;
        command2.Parameters.Add( "@PagaComo", SqlDbType.NChar, 1 ).Value = eselPagaComo.Chave;
        command2.Parameters.Add( "@Observacoes", SqlDbType.NChar, 40 ).Value = txtObservacoes.Text;
        command2.ExecuteNonQuery();

        //Actualizar documentos
        int lin = 1;
        for ( ; lin < gridDocumentos.Rows.Count; lin++ )
          {
          int v_c = Convert.ToInt32( m_gridDocumentos.GetValorColuna( "c", lin ) );
          int v_sinal = MainMod.drint( m_gridDocumentos.GetValorColuna( "sinal", lin ) );
          if ( ( v_c == 1 ) && ( v_sinal == -1 ) )
            {//Notas De Credito
            // Only the first three characters of Tipo are kept to fit the three-character type
            // parameter, so Tipo must have at least three characters.
            string v_CreditoTipo = m_gridDocumentos.GetValorColuna( "Tipo", lin ).ToString().Substring( 0, 3 );
            string v_CreditoNum = m_gridDocumentos.GetValorColuna( "Numero", lin ).ToString();
            DateTime v_CreditoData = (DateTime)m_gridDocumentos.GetValorColuna( "data", lin );
            double v_CreditoValor = MainMod.drdouble( m_gridDocumentos.GetValorColuna( "valor", lin ) );
            int v_CreditoNumRegisto = Convert.ToInt32( m_gridDocumentos.GetValorColuna( "NumRegisto", lin ) );

            //Percorrer todos as facturas e abater os Creditos
            int lin1 = 1;
            for ( ; lin1 < gridDocumentos.Rows.Count; lin1++ )
              {
              int v_c1 = Convert.ToInt32( m_gridDocumentos.GetValorColuna( "c", lin1 ) );
              int v_sinal1 = MainMod.drint( m_gridDocumentos.GetValorColuna( "sinal", lin1 ) );
              if ( v_c1 == 1 && v_sinal1 == 1 )
                {
                string v_DocTipo = m_gridDocumentos.GetValorColuna( "Tipo", lin1 ).ToString().Substring( 0, 3 );
                string v_DocNum = m_gridDocumentos.GetValorColuna( "Numero", lin1 ).ToString();
                DateTime v_DocData = (DateTime)m_gridDocumentos.GetValorColuna( "data", lin1 );
                double v_DocValor = MainMod.drdouble( m_gridDocumentos.GetValorColuna( "valor", lin1 ) );
                int v_DocNumRegisto = Convert.ToInt32( m_gridDocumentos.GetValorColuna( "NumRegisto", lin1 ) );

                // The credit covers the whole debit amount: the line carries the debit's Valor,
                // the debit row is cleared and unticked so later credits skip it, and the credit
                // keeps the remainder. Example: credit 30 against debit 20 leaves the credit at
                // 10.
                if ( v_CreditoValor >= v_DocValor )
                  {
                  StringBuilder sb = new StringBuilder();
                  sb.Append( "Insert into RecibosLin (ReciboTipo,ReciboNum,Cliente,DocTipo,DocNum,DocData,DocValor,CreditoTipo,CreditoNum,CreditoData)" );
                  sb.Append( " Values " );
                  sb.Append( "(@ReciboTipo,@ReciboNum,@Cliente,@DocTipo,@DocNum,@DocData,@DocValor,@CreditoTipo,@CreditoNum,@CreditoData )" );

                  command2.Parameters.Clear();
                  command2.Parameters.Add( "@Cliente", SqlDbType.NChar, 10 ).Value = m_cliente.Codigo;
                  command2.Parameters.Add( "@ReciboTipo", SqlDbType.NChar, 3 ).Value = v_serie;
                  command2.Parameters.Add( "@ReciboNum", SqlDbType.NChar, 8 ).Value = v_numero;
                  command2.Parameters.Add( "@DocTipo", SqlDbType.NChar, 3 ).Value = v_DocTipo;
                  command2.Parameters.Add( "@DocNum", SqlDbType.NChar, 8 ).Value = v_DocNum;
                  command2.Parameters.Add( "@DocData", SqlDbType.NChar, 10 ).Value = v_DocData.ToString( "yyyy-MM-dd" );
                  command2.Parameters.Add( "@DocValor", SqlDbType.Money ).Value = v_DocValor;
                  command2.Parameters.Add( "@CreditoTipo", SqlDbType.NChar, 3 ).Value = v_CreditoTipo;
                  command2.Parameters.Add( "@CreditoNum", SqlDbType.NChar, 8 ).Value = v_CreditoNum;
                  command2.Parameters.Add( "@CreditoData", SqlDbType.NChar, 10 ).Value = v_CreditoData.ToString( "yyyy-MM-dd" );
                  command2.CommandText = sb.ToString();
                  command2.ExecuteNonQuery();

                  command2.Parameters.Clear();
                  command2.Parameters.Add( "@numregisto", SqlDbType.BigInt ).Value = v_CreditoNumRegisto;
                  command2.Parameters.Add( "@valor", SqlDbType.Money ).Value = v_DocValor;
                  command2.CommandText = "Update MovCliente Set SaldoDoc=SaldoDoc-@valor where numregisto=@numregisto";
                  command2.ExecuteNonQuery();

                  command2.Parameters.Clear();
                  command2.Parameters.Add( "@numregisto", SqlDbType.BigInt ).Value = v_DocNumRegisto;
                  command2.Parameters.Add( "@valor", SqlDbType.Money ).Value = v_DocValor;
                  command2.CommandText = "Update MovCliente Set SaldoDoc=SaldoDoc-@valor where numregisto=@numregisto";
                  command2.ExecuteNonQuery();

                  //Actualiza display
                  m_gridDocumentos.SetValorColuna( "valor", 0, lin1 );
                  m_gridDocumentos.SetValorColuna( "valor", v_CreditoValor - v_DocValor, lin );
                  m_gridDocumentos.SetValorColuna( "c", 0, lin1 );
                  v_CreditoValor = v_CreditoValor - v_DocValor;
                  }
                else
                  {
                  StringBuilder sb = new StringBuilder();
                  sb.Append( "Insert into RecibosLin (ReciboTipo,ReciboNum,Cliente,DocTipo,DocNum,DocData,DocValor,CreditoTipo,CreditoNum,CreditoData)" );
                  sb.Append( " Values " );
                  sb.Append( "(@ReciboTipo,@ReciboNum,@Cliente,@DocTipo,@DocNum,@DocData,@DocValor,@CreditoTipo,@CreditoNum,@CreditoData )" );

                  command2.Parameters.Clear();
                  command2.Parameters.Add( "@Cliente", SqlDbType.NChar, 10 ).Value = m_cliente.Codigo;
                  command2.Parameters.Add( "@ReciboTipo", SqlDbType.NChar, 3 ).Value = v_serie;
                  command2.Parameters.Add( "@ReciboNum", SqlDbType.NChar, 8 ).Value = v_numero;
                  command2.Parameters.Add( "@DocTipo", SqlDbType.NChar, 3 ).Value = v_DocTipo;
                  command2.Parameters.Add( "@DocNum", SqlDbType.NChar, 8 ).Value = v_DocNum;
                  command2.Parameters.Add( "@DocData", SqlDbType.NChar, 10 ).Value = v_DocData.ToString( "yyyy-MM-dd" );
                  command2.Parameters.Add( "@DocValor", SqlDbType.Money ).Value = v_CreditoValor;
                  command2.Parameters.Add( "@CreditoTipo", SqlDbType.NChar, 3 ).Value = v_CreditoTipo;
                  command2.Parameters.Add( "@CreditoNum", SqlDbType.NChar, 8 ).Value = v_CreditoNum;
                  command2.Parameters.Add( "@CreditoData", SqlDbType.NChar, 10 ).Value = v_CreditoData.ToString( "yyyy-MM-dd" );
                  command2.CommandText = sb.ToString();
                  command2.ExecuteNonQuery();

                  command2.Parameters.Clear();
                  command2.Parameters.Add( "@numregisto", SqlDbType.BigInt ).Value = v_CreditoNumRegisto;
                  command2.Parameters.Add( "@valor", SqlDbType.Money ).Value = v_CreditoValor;
                  command2.CommandText = "Update MovCliente Set SaldoDoc=SaldoDoc-@valor where numregisto=@numregisto";
                  command2.ExecuteNonQuery();

                  command2.Parameters.Clear();
                  command2.Parameters.Add( "@numregisto", SqlDbType.BigInt ).Value = v_DocNumRegisto;
                  command2.Parameters.Add( "@valor", SqlDbType.Money ).Value = v_CreditoValor;
                  command2.CommandText = "Update MovCliente Set SaldoDoc=SaldoDoc-@valor where numregisto=@numregisto";
                  command2.ExecuteNonQuery();

                  //Actualiza display
                  m_gridDocumentos.SetValorColuna( "valor", v_DocValor - v_CreditoValor, lin1 );
                  m_gridDocumentos.SetValorColuna( "valor", 0, lin );
                  m_gridDocumentos.SetValorColuna( "c", 0, lin );
                  v_CreditoValor = 0;
                  }
                }

              // Once the credit is used up no further debits are examined for it.
              if ( v_CreditoValor == 0 )
                break;
              }
            }
          }
        // Final pass: every still-ticked row with a nonzero Valor gets a RecibosLin line with
        // empty credit fields and has its SaldoDoc lowered by that amount. Example: debits 20 and
        // 50 with a credit of 30 leave only 40 on the second debit, matching the receipt total of
        // 40.
        int lin2 = 1;
        for ( ; lin2 < gridDocumentos.Rows.Count; lin2++ )
          {
          int v_c2 = Convert.ToInt32( m_gridDocumentos.GetValorColuna( "c", lin2 ) );
          if ( v_c2 == 1 )
            {
            string v_tipo = m_gridDocumentos.GetValorColuna( "Tipo", lin2 ).ToString().Substring( 0, 3 );
            string v_numero2 = m_gridDocumentos.GetValorColuna( "Numero", lin2 ).ToString();
            DateTime v_data = (DateTime)m_gridDocumentos.GetValorColuna( "data", lin2 );
            double v_valor = MainMod.drdouble( m_gridDocumentos.GetValorColuna( "valor", lin2 ) );
            int v_numregisto = Convert.ToInt32( m_gridDocumentos.GetValorColuna( "NumRegisto", lin2 ) );

            if ( v_valor != 0 )
              {
              StringBuilder sb = new StringBuilder();
              sb.Append( "Insert into RecibosLin (ReciboTipo,ReciboNum,Cliente,DocTipo,DocNum,DocData,DocValor,CreditoTipo,CreditoNum,CreditoData)" );
              sb.Append( " Values " );
              sb.Append( "(@ReciboTipo,@ReciboNum,@Cliente,@DocTipo,@DocNum,@DocData,@DocValor,@CreditoTipo,@CreditoNum,@CreditoData )" );

              command2.Parameters.Clear();
              command2.Parameters.Add( "@Cliente", SqlDbType.NChar, 10 ).Value = m_cliente.Codigo;
              command2.Parameters.Add( "@ReciboTipo", SqlDbType.NChar, 3 ).Value = v_serie;
              command2.Parameters.Add( "@ReciboNum", SqlDbType.NChar, 8 ).Value = v_numero;
              command2.Parameters.Add( "@DocTipo", SqlDbType.NChar, 3 ).Value = v_tipo;
              command2.Parameters.Add( "@DocNum", SqlDbType.NChar, 8 ).Value = v_numero2;
              command2.Parameters.Add( "@DocData", SqlDbType.NChar, 10 ).Value = v_data.ToString( "yyyy-MM-dd" );
              command2.Parameters.Add( "@DocValor", SqlDbType.Money ).Value = v_valor;
              command2.Parameters.Add( "@CreditoTipo", SqlDbType.NChar, 3 ).Value = "";
              command2.Parameters.Add( "@CreditoNum", SqlDbType.NChar, 8 ).Value = "";
              command2.Parameters.Add( "@CreditoData", SqlDbType.NChar, 10 ).Value = "";
              command2.CommandText = sb.ToString();
              command2.ExecuteNonQuery();

              command2.Parameters.Clear();
              command2.Parameters.Add( "@numregisto", SqlDbType.BigInt ).Value = v_numregisto;
              command2.Parameters.Add( "@valor", SqlDbType.Money ).Value = v_valor;
              command2.CommandText = "Update MovCliente Set SaldoDoc=SaldoDoc-@valor where numregisto=@numregisto";
              command2.ExecuteNonQuery();
              }
            }
          }

        // After commit the list is reloaded and the fields reset, but menuCancelar_Click then
        // closes the form, so one receipt is saved per opening.
        v_tran.Commit();

        v_tran.Dispose();
        command2.Dispose();
        Cursor.Current = Cursors.Default;
        LoadDocumentos();
        TotalRecibo();
        txtObservacoes.Text = "";
        txtNumero.Text = UltimoNumRecibo();
        txtNumero.Focus();
        menuCancelar_Click( null, null );
        }
      }

    /// <summary>
    /// Proposes the next receipt number for the selected series: the highest stored Numero plus
    /// one. When the maximum cannot be converted, the catch treats the series as having no receipts
    /// and starts from the configured last number for that series plus one, or 1 if that setting is
    /// blank. A series matching neither configured type gets 0. Example: a highest Numero of
    /// "00000123" yields 124 before padding.
    /// </summary>
    private string UltimoNumRecibo()
      {
      string v_retorno = "";

      string v_serie = eselSerie.Chave;
      SqlCeCommand command = new SqlCeCommand();

      command.Connection = conn;
      command.CommandText = "Select Max(Numero) as m from Recibos where tipo=@tipo ";
      // A null series key is sent as an empty string.
      command.Parameters.Add( "@tipo", SqlDbType.NChar, 3 ).Value = v_serie ?? "";
      object obj = command.ExecuteScalar();

      int v_int = 0;
      try
        {
        v_int = Convert.ToInt32( obj );
        v_int++;
        }
      catch
        {
        // Quando não se consegue converter o valor não existe nenhum registo.
        // neste caso vai buscar a primeira configuração.
        if ( v_serie == MainMod.Config_TipoREC )
          {
          if ( MainMod.Config_UltNumeroRec.Length > 0 )
            v_int = Convert.ToInt32( MainMod.Config_UltNumeroRec ) + 1;
          else
            v_int = 1;
          }
        else
          {
          if ( v_serie == MainMod.Config_TipoREC1 )
            {
            if ( MainMod.Config_UltNumeroRec1.Length > 0 )
              v_int = Convert.ToInt32( MainMod.Config_UltNumeroRec1 ) + 1;
            else
              v_int = 1;
            }
          }
        }
      // The number is given to MainMod.Zerar with width 8 and fill "0", the same width as the
      // number box and the NChar(8) parameter.
      v_retorno = MainMod.Zerar( v_int.ToString().Trim(), 8, "0" );

      command.Dispose();
      return v_retorno;
      }

    private void txtNumero_GotFocus( object sender, EventArgs e )
      {
      txtNumero.SelectAll();
      }

    private void but_Ultimo_Click( object sender, EventArgs e )
      {
      txtNumero.Text = UltimoNumRecibo();
      txtNumero.Focus();
      }

    /// <summary>
    /// Restores the default style hidden by gridDocumentos_MouseDown, then validates the typed
    /// amount: a negative value becomes 0 and a value above the open balance is replaced by that
    /// balance. Nonzero amounts tick the row and zero unticks it, so the tick column always follows
    /// Valor. Example: typing 80 on a balance of 60 stores 60 and ticks the row.
    /// </summary>
    private void gridDocumentos_AfterEdit( object sender, RowColEventArgs e )
      {
      gridDocumentos.SetCellStyle( e.Row, e.Col, gridDocumentos.Styles[0] );

      double v_saldodoc = MainMod.drdouble( m_gridDocumentos.GetValorColuna( "SaldoDoc", e.Row ) );
      double v_valor = MainMod.drdouble( m_gridDocumentos.GetValorColuna( "Valor", e.Row ) );

      //do the validation game ...
      if ( v_valor < 0 )
        {
        MessageBox.Show( "O valor não pode ser negativo!", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2 );
        m_gridDocumentos.SetValorColuna( "Valor", 0, e.Row );
        v_valor = 0;
        }

      if ( v_valor > v_saldodoc )
        {
        MessageBox.Show( "O valor não pode ser superior ao saldo do documento!", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2 );
        m_gridDocumentos.SetValorColuna( "Valor", v_saldodoc, e.Row );
        }

      //Check da linha to pay invoice
      if ( v_valor != 0 )
        m_gridDocumentos.SetValorColuna( "c", 1, e.Row );
      else
        m_gridDocumentos.SetValorColuna( "c", 0, e.Row );

      TotalRecibo();
      m_Edit = false;
      }

    //Preenche a lista das formas de pagamento
    //retorna a lista de forma a poder ser usada em esel
    private string ListaPagaComo()
      {
      SqlCeCommand command = new SqlCeCommand();

      command.Connection = conn;
      command.CommandText = "Select codigo,descricao from PagaComo order by descricao";
      SqlCeDataReader reader;
      reader = command.ExecuteReader();
      StringBuilder v_sb = new StringBuilder();
      while ( reader.Read() )
        {
        v_sb.Append( reader["codigo"] );
        v_sb.Append( ":" );
        v_sb.Append( reader["descricao"] );
        v_sb.Append( ";" );
        }
      reader.Close();
      reader.Dispose();
      command.Dispose();
      return v_sb.ToString();
      }

    private void gridDocumentos_LostFocus( object sender, EventArgs e )
      {
      }

    /// <summary>
    /// Pads a hand-typed number to eight characters with "0" when the box loses validation focus.
    /// </summary>
    private void txtNumero_Validated( object sender, EventArgs e )
      {
      txtNumero.Text = MainMod.Zerar( txtNumero.Text, 8, "0" );
      }

    /// <summary>
    /// Clears every row's tick and amount before the check, so a rejected amount still leaves the
    /// grid cleared.
    /// </summary>
    private void butAtribAuto_Click( object sender, EventArgs e )
      {
      //Zerar ou selecção então a zero
      for ( int i = 1; i < gridDocumentos.Rows.Count; i++ )
        {
        m_gridDocumentos.SetValorColuna( "c", 0, i );
        m_gridDocumentos.SetValorColuna( "Valor", 0, i );
        }

      // Spreads the typed amount over rows in grid order, giving each row its full open balance
      // until the remainder fits in one row. Example: 100 over balances 30, 50 and 40 gives 30, 50
      // and 20, then stops. The Afecta sign is not considered, so credit rows in the sequence
      // receive amounts too, which TotalRecibo then subtracts.
      double v_valor = evalAtribAntig.Val;
      if ( v_valor <= 0 )
        {
        MessageBox.Show( "So pode atribuir valores superiores a zero!", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2 );
        }
      else
        {
        bool v_terminar = false;
        for ( int i = 1; i < gridDocumentos.Rows.Count; i++ )
          {
          double v_saldoDoc = MainMod.drdouble( m_gridDocumentos.GetValorColuna( "saldodoc", i ) );
          if ( v_saldoDoc >= v_valor )
            {
            v_saldoDoc = v_valor;
            v_terminar = true;
            }
          v_valor -= v_saldoDoc;
          m_gridDocumentos.SetValorColuna( "c", 1, i );
          m_gridDocumentos.SetValorColuna( "Valor", v_saldoDoc, i );
          if ( v_terminar )
            break;
          }
        TotalRecibo();
        }
      }

    #region Código de suporte do Windows Form Designer

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
      {
      // Only the designer container is disposed here; the connection and grid wrapper are released
      // in menuCancelar_Click.
      if ( disposing )
        {
        if ( components != null )
          {
          components.Dispose();
          }
        }
      base.Dispose( disposing );
      }

    #endregion Código de suporte do Windows Form Designer

    /// <summary>
    /// Creates the menu, labels, number and notes boxes, selectors, grid and spread controls, sets
    /// their layout and wires the grid's MouseDown, AfterEdit and LostFocus, the number box's
    /// Validated and GotFocus, and the menu and button Click handlers.
    /// </summary>
    private void InitializeComponent()
      {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formRecibosIns));
      this.mainMenu1 = new System.Windows.Forms.MainMenu();
      this.menuGravar = new System.Windows.Forms.MenuItem();
      this.menuCancelar = new System.Windows.Forms.MenuItem();
      this.lblNomeCliente = new System.Windows.Forms.Label();
      this.gridDocumentos = new C1.Win.C1FlexGrid.C1FlexGrid();
      this.label1 = new System.Windows.Forms.Label();
      this.txtNumero = new System.Windows.Forms.TextBox();
      this.labelTotal = new System.Windows.Forms.Label();
      this.but_Ultimo = new System.Windows.Forms.Button();
      this.label3 = new System.Windows.Forms.Label();
      this.eselPagaComo = new MobileEnc.esel();
      this.label2 = new System.Windows.Forms.Label();
      this.txtObservacoes = new System.Windows.Forms.TextBox();
      this.eselSerie = new MobileEnc.esel();
      this.evalAtribAntig = new MobileEnc.Valor();
      this.butAtribAuto = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // mainMenu1
      // 
      this.mainMenu1.MenuItems.Add(this.menuGravar);
      this.mainMenu1.MenuItems.Add(this.menuCancelar);
      // 
      // menuGravar
      // 
      this.menuGravar.Text = "Gravar";
      this.menuGravar.Click += new System.EventHandler(this.menuGravar_Click);
      // 
      // menuCancelar
      // 
      this.menuCancelar.Text = "Sair";
      this.menuCancelar.Click += new System.EventHandler(this.menuCancelar_Click);
      // 
      // lblNomeCliente
      // 
      this.lblNomeCliente.BackColor = System.Drawing.SystemColors.Info;
      this.lblNomeCliente.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.lblNomeCliente.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
      this.lblNomeCliente.ForeColor = System.Drawing.SystemColors.ActiveCaption;
      this.lblNomeCliente.Location = new System.Drawing.Point(0, 280);
      this.lblNomeCliente.Name = "lblNomeCliente";
      this.lblNomeCliente.Size = new System.Drawing.Size(240, 14);
      // 
      // gridDocumentos
      // 
      this.gridDocumentos.AllowEditing = true;
      this.gridDocumentos.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right));
      this.gridDocumentos.AutoResize = false;
      this.gridDocumentos.AutoSearchDelay = 1D;
      this.gridDocumentos.ClipSeparators = "\t\r";
      this.gridDocumentos.Col = -2;
      this.gridDocumentos.ColSel = -2;
      this.gridDocumentos.ExtendLastCol = false;
      this.gridDocumentos.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
      this.gridDocumentos.ForeColor = System.Drawing.SystemColors.WindowText;
      this.gridDocumentos.LeftCol = 1;
      this.gridDocumentos.Location = new System.Drawing.Point(3, 96);
      this.gridDocumentos.Name = "gridDocumentos";
      this.gridDocumentos.Redraw = true;
      this.gridDocumentos.Row = -2;
      this.gridDocumentos.RowSel = -2;
      this.gridDocumentos.ScrollPosition = new System.Drawing.Point(0, 0);
      this.gridDocumentos.ScrollTrack = true;
      this.gridDocumentos.ShowCursor = false;
      this.gridDocumentos.ShowSort = true;
      this.gridDocumentos.Size = new System.Drawing.Size(239, 164);
      this.gridDocumentos.StyleInfo = resources.GetString("gridDocumentos.StyleInfo");
      this.gridDocumentos.SupportInfo = "jQAcAdsAUQHqAEgB6wAoASEBFgEIAZkAbQAIAR4BbwBVAV0B1wDnAJwARwD8AGUA2wA2AFQA6ABgAEkAP" +
          "ACEAL4A";
      this.gridDocumentos.TabIndex = 2;
      this.gridDocumentos.TopRow = 1;
      this.gridDocumentos.LostFocus += new System.EventHandler(this.gridDocumentos_LostFocus);
      this.gridDocumentos.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridDocumentos_AfterEdit);
      this.gridDocumentos.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridDocumentos_MouseDown);
      // 
      // label1
      // 
      this.label1.BackColor = System.Drawing.SystemColors.ScrollBar;
      this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.label1.Location = new System.Drawing.Point(3, 4);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(91, 20);
      this.label1.Text = "Recibo Nº :";
      // 
      // txtNumero
      // 
      this.txtNumero.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.txtNumero.BackColor = System.Drawing.SystemColors.ScrollBar;
      this.txtNumero.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.txtNumero.Location = new System.Drawing.Point(81, 4);
      this.txtNumero.MaxLength = 8;
      this.txtNumero.Name = "txtNumero";
      this.txtNumero.Size = new System.Drawing.Size(54, 19);
      this.txtNumero.TabIndex = 4;
      this.txtNumero.Validated += new System.EventHandler(this.txtNumero_Validated);
      this.txtNumero.GotFocus += new System.EventHandler(this.txtNumero_GotFocus);
      // 
      // labelTotal
      // 
      this.labelTotal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.labelTotal.BackColor = System.Drawing.SystemColors.Info;
      this.labelTotal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.labelTotal.Location = new System.Drawing.Point(0, 263);
      this.labelTotal.Name = "labelTotal";
      this.labelTotal.Size = new System.Drawing.Size(242, 14);
      this.labelTotal.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // but_Ultimo
      // 
      this.but_Ultimo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.but_Ultimo.Location = new System.Drawing.Point(134, 4);
      this.but_Ultimo.Name = "but_Ultimo";
      this.but_Ultimo.Size = new System.Drawing.Size(21, 19);
      this.but_Ultimo.TabIndex = 7;
      this.but_Ultimo.Text = "U";
      this.but_Ultimo.Click += new System.EventHandler(this.but_Ultimo_Click);
      // 
      // label3
      // 
      this.label3.BackColor = System.Drawing.SystemColors.ScrollBar;
      this.label3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.label3.Location = new System.Drawing.Point(3, 24);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(91, 18);
      this.label3.Text = "Forma Pagam. :";
      // 
      // eselPagaComo
      // 
      this.eselPagaComo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.eselPagaComo.Location = new System.Drawing.Point(81, 24);
      this.eselPagaComo.Name = "eselPagaComo";
      this.eselPagaComo.Size = new System.Drawing.Size(158, 21);
      this.eselPagaComo.TabIndex = 10;
      // 
      // label2
      // 
      this.label2.BackColor = System.Drawing.SystemColors.ScrollBar;
      this.label2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.label2.Location = new System.Drawing.Point(3, 48);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(23, 18);
      this.label2.Text = "Ob:";
      // 
      // txtObservacoes
      // 
      this.txtObservacoes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.txtObservacoes.BackColor = System.Drawing.SystemColors.ScrollBar;
      this.txtObservacoes.Location = new System.Drawing.Point(24, 46);
      this.txtObservacoes.MaxLength = 30;
      this.txtObservacoes.Name = "txtObservacoes";
      this.txtObservacoes.Size = new System.Drawing.Size(215, 21);
      this.txtObservacoes.TabIndex = 17;
      // 
      // eselSerie
      // 
      this.eselSerie.Location = new System.Drawing.Point(160, 4);
      this.eselSerie.Name = "eselSerie";
      this.eselSerie.Size = new System.Drawing.Size(77, 19);
      this.eselSerie.TabIndex = 8;
      // 
      // evalAtribAntig
      // 
      this.evalAtribAntig.Location = new System.Drawing.Point(161, 69);
      this.evalAtribAntig.Name = "evalAtribAntig";
      this.evalAtribAntig.Size = new System.Drawing.Size(78, 21);
      this.evalAtribAntig.TabIndex = 18;
      // 
      // butAtribAuto
      // 
      this.butAtribAuto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.butAtribAuto.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
      this.butAtribAuto.Location = new System.Drawing.Point(3, 69);
      this.butAtribAuto.Name = "butAtribAuto";
      this.butAtribAuto.Size = new System.Drawing.Size(152, 21);
      this.butAtribAuto.TabIndex = 24;
      this.butAtribAuto.Text = "Atrib. Automatica de ->";
      this.butAtribAuto.Click += new System.EventHandler(this.butAtribAuto_Click);
      // 
      // formRecibosIns
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.BackColor = System.Drawing.SystemColors.ScrollBar;
      this.ClientSize = new System.Drawing.Size(240, 294);
      this.ControlBox = false;
      this.Controls.Add(this.butAtribAuto);
      this.Controls.Add(this.evalAtribAntig);
      this.Controls.Add(this.eselSerie);
      this.Controls.Add(this.txtObservacoes);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.eselPagaComo);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.but_Ultimo);
      this.Controls.Add(this.labelTotal);
      this.Controls.Add(this.txtNumero);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.gridDocumentos);
      this.Controls.Add(this.lblNomeCliente);
      this.Location = new System.Drawing.Point(0, 0);
      this.Menu = this.mainMenu1;
      this.MinimizeBox = false;
      this.Name = "formRecibosIns";
      this.Text = "Novo Recibo";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.ResumeLayout(false);
      }
    }
  }
