/*
 * Wraps a drop-down-only ComboBox as a selection control. The Lista setter fills it from a list
 * string parsed by Funcoes.ListaToList. Chave and Texto read the selected item's key and text, and
 * onSelChange reports selection changes. The m_carregando flag is raised while Lista reloads the
 * items, so the clearing and the initial selection done there do not fire onSelChange.
 */
using System;
using System.Windows.Forms;

namespace MobileEnc
{
    // Tipos partilhados pelos controlos
    public delegate void ValChangeEventHandler(double valor);
    public delegate void TecladoFechou(double valor, int row, int col);
    public delegate void SelChangeEventHandler();

    /// <summary>
    /// Índices das imagens de formFileBrowse.imageList1; o 0 é o documento, imagem por omissão
    /// da árvore.
    /// </summary>
    public enum IMAGEM
    {
        FOLDER_CLOSED = 1,
        FOLDER_OPEN = 2,
        DISK = 3,
        DOCSELECT = 4
    }

    /// <summary>
    /// Lista de selecção "chave:texto;..." numa ComboBox.
    /// </summary>
    public class esel : System.Windows.Forms.UserControl
    {
        public System.Windows.Forms.ComboBox m_ctrl;

        #region Eventos
        public event SelChangeEventHandler onSelChange;
        #endregion

        /// <summary>
        /// True only inside the Lista setter; m_ctrl_SelectedIndexChanged checks it to keep
        /// onSelChange quiet while items are rebuilt.
        /// </summary>
        bool m_carregando = false;

        public esel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.m_ctrl = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // m_ctrl
            // 
            this.m_ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ctrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ctrl.DisplayMember = "Texto";
            this.m_ctrl.Name = "m_ctrl";
            this.m_ctrl.TabIndex = 0;
            this.m_ctrl.SelectedIndexChanged += new System.EventHandler(this.m_ctrl_SelectedIndexChanged);
            // 
            // esel
            // 
            this.Controls.Add(this.m_ctrl);
            this.Name = "esel";
            this.Size = new System.Drawing.Size(104, 20);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Substitui os itens e selecciona o primeiro. Chaves repetidas ficam todas.
        /// </summary>
        public string Lista
        {
            set
            {
                m_carregando = true;
                m_ctrl.Items.Clear();
                // The items are the struct_Lista values themselves; DisplayMember "Texto" makes
                // the ComboBox show their Texto, and Chave and Texto cast SelectedItem back to
                // struct_Lista.
                foreach (struct_Lista item in Funcoes.ListaToList(value))
                    m_ctrl.Items.Add(item);
                // With no items, SelectedIndex stays at -1, so Chave and Texto then return empty
                // strings.
                if (m_ctrl.Items.Count > 0)
                    m_ctrl.SelectedIndex = 0;
                m_carregando = false;
            }
        }

        /// <summary>
        /// Chave do item seleccionado, "" sem selecção.
        /// </summary>
        public string Chave
        {
            get
            {
                if (m_ctrl.SelectedIndex < 0)
                    return "";
                return ((struct_Lista)m_ctrl.SelectedItem).Value.ToString();
            }
        }

        public string Texto
        {
            get
            {
                if (m_ctrl.SelectedIndex < 0)
                    return "";
                return ((struct_Lista)m_ctrl.SelectedItem).Texto;
            }
        }

        /// <summary>
        /// The event carries no value, so subscribers read Chave or Texto to learn the new
        /// selection.
        /// </summary>
        private void m_ctrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_carregando && onSelChange != null)
                onSelChange();
        }
    }
}
