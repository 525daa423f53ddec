/*
 * Shows the device's folders in a tree, optionally with files that match a pattern, and returns
 * the path of the node the user picks. ShowBrowse builds the whole tree before the form appears.
 * It adds root folders not marked System and fills each through the recursive ExamineDir, then
 * adds the matching root files. It then preselects the node for a given path and blocks in
 * ShowDialog. The showfiles and filespatt fields carry its arguments into ExamineDir, so they are
 * set before any recursion starts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace MobileEnc
{
	/// <summary>
	/// Summary description for formFileBrowse.
	/// </summary>
	public class formFileBrowse : System.Windows.Forms.Form
	{
		#region  Declarations
		private string m_path;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.MenuItem menuGravar;
		private System.Windows.Forms.MenuItem menuCancelar;

		/// <summary>
		/// Prefixes a backslash to the node's FullPath, which joins the Text of the node and its
		/// ancestors; nodes Windows and fonts give \Windows\fonts. Returns an empty string when no
		/// node is selected.
		/// </summary>
		public string FilePath 
		{
			get
			{
				TreeNode nodeSelected = treeView1.SelectedNode;
				if (nodeSelected != null) 
				{
					return string.Format(@"\{0}",nodeSelected.FullPath);
				}
				else return "";
			}
		}
		#endregion

		#region  Variáveis de Memória

		/// <summary>
		/// Copied from the ShowBrowse arguments because ExamineDir only receives a folder and a
		/// node, yet must know whether to list files and which ones.
		/// </summary>
		bool showfiles = false;
		string filespatt = "";

		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Código gerado do Windows Form Designer
		public formFileBrowse()
		{
			//
			// Requerido para o Windows Form Designer
			//
			InitializeComponent();
		}

		public DialogResult ShowBrowse(string dirsel,bool files,string filespattern)
		{
			filespatt = filespattern;
			showfiles = files;

            Cursor.Current = Cursors.WaitCursor;
			//apanha as directorias da raiz
			string[] rootDirs = Directory.GetDirectories(@"\");
			foreach (string rootDir in rootDirs) 
			{
				DirectoryInfo dinfo = new DirectoryInfo(rootDir);
				// Root folders with the System attribute are left out; each kept folder's node
				// stores the full path in Tag and the bare name in Text.
				if ((dinfo.Attributes & FileAttributes.System) != FileAttributes.System)
				{
					TreeNode tn = new TreeNode();
					// Folders with the Temporary attribute get the disk image for both states
					// instead of the closed/open folder pair.
					if ((dinfo.Attributes & FileAttributes.Temporary) != FileAttributes.Temporary)
					{
						tn.ImageIndex = (int)IMAGEM.FOLDER_CLOSED;
						tn.SelectedImageIndex = (int)IMAGEM.FOLDER_OPEN;
					}
					else
					{
						tn.ImageIndex = (int)IMAGEM.DISK;
						tn.SelectedImageIndex = (int)IMAGEM.DISK;
					}
					tn.Tag = rootDir;
					tn.Text = Path.GetFileName(rootDir);

					treeView1.Nodes.Add(tn);

					ExamineDir( rootDir, tn );
				}
			}

			//apanha ficheiros da raiz
			if (showfiles)
			{
				rootDirs = Directory.GetFiles(@"\",filespattern);
				foreach (string rootDir in rootDirs) 
				{
					TreeNode tn = new TreeNode();
					FileInfo dinfo = new FileInfo(rootDir);
					// Files without the Archive attribute keep the tree's default image index 0.
					if ((dinfo.Attributes & FileAttributes.Archive) == FileAttributes.Archive)
					{
						tn.ImageIndex = (int)IMAGEM.DOCSELECT;
						tn.SelectedImageIndex = (int)IMAGEM.DOCSELECT;
					}
					tn.Tag = rootDir;
					tn.Text = Path.GetFileName(rootDir);
					treeView1.Nodes.Add(tn);
				}
			}

			if (dirsel.Length > 0)
			{
				// Drops the first character of dirsel, normally the backslash that FilePath adds,
				// so it can be compared with the FullPath of the nodes.
				TreeNode node = EncontraNode(dirsel.Substring(1));
				if (node != null)
				{
					treeView1.SelectedNode = node;
					node.EnsureVisible();
				}
			}

            Cursor.Current = Cursors.Default;
			return this.ShowDialog();
				
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formFileBrowse));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuGravar = new System.Windows.Forms.MenuItem();
			this.menuCancelar = new System.Windows.Forms.MenuItem();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList();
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
			this.menuCancelar.Text = "Cancelar";
			this.menuCancelar.Click += new System.EventHandler(this.menuCancelar_Click);
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.ImageIndex = 0;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = 0;
			this.treeView1.Size = new System.Drawing.Size(240, 268);
			this.treeView1.TabIndex = 0;
			// 
			// imageList1
			// 
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource1"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource2"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource3"))));
			this.imageList1.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource4"))));
			// 
			// formFileBrowse
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.treeView1);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "formFileBrowse";
			this.Load += new System.EventHandler(this.formFileBrowse_Load);
			this.ResumeLayout(false);
		}

		#endregion 

		#region  Rotinas 

        private void formFileBrowse_Load(object sender, System.EventArgs e)
        {

        }

		/// <summary>
		/// Recurses depth-first. Under each folder node, its own subfolders are added before its
		/// matching files; files at the root are added by ShowBrowse. Any exception, such as a
		/// folder that can't be read, ends the listing of that folder without telling the user.
		/// </summary>
		private void ExamineDir(string strDir, TreeNode node)
		{
			try
			{
				string[] dirs = Directory.GetDirectories(strDir);
				foreach (string dir in dirs)
				{
					string dirName = Path.GetFileName(dir);
					TreeNode dirNode = node.Nodes.Add(dirName);
					dirNode.ImageIndex = (int)IMAGEM.FOLDER_CLOSED;
					dirNode.SelectedImageIndex = (int)IMAGEM.FOLDER_OPEN;
					dirNode.Tag = dir;
					ExamineDir(dir, dirNode);
				}
				//apanha os ficheiros
				if (showfiles)
				{
					string[] rootDirs = Directory.GetFiles(strDir,filespatt);
					foreach (string rootDir in rootDirs) 
					{
						TreeNode tn = new TreeNode();
						FileInfo dinfo = new FileInfo(rootDir);
						if ((dinfo.Attributes & FileAttributes.Archive) == FileAttributes.Archive)
						{
							tn.ImageIndex = (int)IMAGEM.DOCSELECT;
							tn.SelectedImageIndex = (int)IMAGEM.DOCSELECT;
						}
						tn.Tag = rootDir;
						tn.Text = Path.GetFileName(rootDir);
						node.Nodes.Add(tn);
					}
				}
			}
			catch 
			{ 
			};
		}

		/// <summary>
		/// Walks the top-level nodes in order and searches each one's descendants before comparing
		/// the node itself. The comparison ignores case, so windows\fonts matches a node path
		/// Windows\fonts.
		/// </summary>
		private TreeNode EncontraNode(string path)
		{
			foreach( TreeNode node in treeView1.Nodes )
			{
				TreeNode foudnNode = FindNode(node, path);
				if (foudnNode != null)
					return foudnNode;
				if (node.FullPath.ToLower() == path.ToLower()) 
					return node;
			}
			return null;
		}

		/// <summary>
		/// Depth-first search below node that returns the first match, checking each child before
		/// that child's own descendants; an exception ends the search with null.
		/// </summary>
		private TreeNode FindNode(TreeNode node, string path)
		{
			try 
			{
				foreach( TreeNode auxnode in node.Nodes )
				{
					if (auxnode.FullPath.ToLower() == path.ToLower()) 
						return auxnode;

					TreeNode foundNode = FindNode(auxnode, path);
					if (foundNode != null)
						return foundNode;
				}
			}
			catch {};
			return null;
		}

		private void menuGravar_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on the modal form closes it, so ShowDialog in ShowBrowse
			// returns OK.
			DialogResult = DialogResult.OK;
		}

		private void menuCancelar_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		#endregion 
	}
}
