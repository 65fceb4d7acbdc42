#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


#endregion Using directives

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// Dialog that edits a working copy of a tree's nodes and, only when OK is clicked, moves the
	/// edited nodes back into the tree passed to the constructor.
	/// </summary>
	public class NodePropertyEditor : System.Windows.Forms.Form
	{
		// Overridden methods
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}	
		


		private Infragistics.Win.UltraWinTree.UltraTree ultraTree1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Drawing.Size OriginalSize;
		private System.Drawing.Size LastSize;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.Button button6;
		private UltraTree m_ultraTreeView = null;

		private bool m_ignoreTextUpdate = false;
		private bool m_bFirstActivation = false;

		private System.ComponentModel.Container components = null;

		public NodePropertyEditor( UltraTree treeView )
		{
			this.InitializeComponent();

			// localize UI text
			this.label1.Text = Shared.SR.GetString("SelNodeEdit");
			this.label2.Text = Shared.SR.GetString("SelNodeLabel");
			this.Cancel.Text = Shared.SR.GetString("NodePropertyCancel");
			this.OK.Text = Shared.SR.GetString("NodePropertyOK");
			this.button4.Text = Shared.SR.GetString("NodePropEdit");
			this.button1.Text = Shared.SR.GetString("NodePropAddRoot");
			this.button2.Text = Shared.SR.GetString("NodePropAddChild");
			this.button3.Text = Shared.SR.GetString("NodeEditDelete");
			this.button5.Text = Shared.SR.GetString("NodeEditClear");
			this.button6.Text = Shared.SR.GetString("NodePropAddSibling");
			this.Text = Shared.SR.GetString("NodeEditorTitle");

			this.m_ultraTreeView = treeView;

			// The copy is filled from the caller's tree right after this, so any change made here
			// stays off the caller's tree until OK.
			this.ultraTree1.Tag = "NodePropertyEditor";
			// Just do a soft copy of the tree
			ultraTree1.SoftCopy( treeView );

			this.label1.BackColor = this.label2.BackColor = System.Drawing.Color.Transparent;

			this.AcceptButton = this.OK;
			this.CancelButton = this.Cancel;
		}
		private void InitializeComponent()
		{
			this.ultraTree1 = new Infragistics.Win.UltraWinTree.UltraTree();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.Cancel = new System.Windows.Forms.Button();
			this.OK = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.button4 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.button5 = new System.Windows.Forms.Button();
			this.button6 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(472, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Select node to edit:";
			// 
			// ultraTree1
			// 
			this.ultraTree1.Location = new System.Drawing.Point(16, 40);
			this.ultraTree1.Name = "treeView1";
			this.ultraTree1.Size = new System.Drawing.Size(472, 160);
			this.ultraTree1.TabIndex = 1;
			this.ultraTree1.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.ultraTree1_AfterActivate);
			this.ultraTree1.AfterCollapse += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.ultraTree1_AfterCollapse);
			this.ultraTree1.AfterLabelEdit += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.ultraTree1_AfterLabelEdit);
			this.Controls.Add(this.ultraTree1);
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.label2.Location = new System.Drawing.Point(16, 247);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(472, 16);
			this.label2.TabIndex = 8;
			this.label2.Text = "Label2";
			// 
			// Cancel
			// 
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Location = new System.Drawing.Point(416, 304);
			this.Cancel.Name = "Cancel";
			this.Cancel.TabIndex = 11;
			this.Cancel.Text = "Cancel";
			// 
			// OK
			// 
			this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK.Location = new System.Drawing.Point(336, 304);
			this.OK.Name = "OK";
			this.OK.TabIndex = 10;
			this.OK.Text = "OK";
			this.OK.Click += new System.EventHandler(this.OK_Click);
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(16, 263);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(472, 20);
			this.textBox1.TabIndex = 9;
			this.textBox1.Text = "";
			this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// button4
			// 
			this.button4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.button4.Location = new System.Drawing.Point(336, 208);
			this.button4.Name = "button4";
			this.button4.Size = new System.Drawing.Size(76, 26);
			this.button4.TabIndex = 6;
			this.button4.Text = "Edit";
			this.button4.Click += new System.EventHandler(this.button4_Click);
			// 
			// button1
			// 
			this.button1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.button1.Location = new System.Drawing.Point(16, 208);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(76, 26);
			this.button1.TabIndex = 2;
			this.button1.Text = "Add Root";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.button2.Location = new System.Drawing.Point(96, 208);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(76, 26);
			this.button2.TabIndex = 3;
			this.button2.Text = "Add Child";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button3
			// 
			this.button3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.button3.Location = new System.Drawing.Point(256, 208);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(76, 26);
			this.button3.TabIndex = 5;
			this.button3.Text = "Delete";
			this.button3.Click += new System.EventHandler(this.DeleteNode_OnClick);
			// 
			// button5
			// 
			this.button5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.button5.Location = new System.Drawing.Point(416, 208);
			this.button5.Name = "button5";
			this.button5.Size = new System.Drawing.Size(76, 26);
			this.button5.TabIndex = 7;
			this.button5.Text = "Clear";
			this.button5.Click += new System.EventHandler(this.button5_Click);
			// 
			// button6
			// 
			this.button6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.button6.Location = new System.Drawing.Point(176, 208);
			this.button6.Name = "button6";
			this.button6.Size = new System.Drawing.Size(76, 26);
			this.button6.TabIndex = 4;
			this.button6.Text = "Add Sibling";
			this.button6.Click += new System.EventHandler(this.button6_Click);
			// 
			// NodePropertyEditor
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size(500, 344);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.button6,
																		  this.button5,
																		  this.label2,
																		  this.button4,
																		  this.Cancel,
																		  this.OK,
																		  this.label1,
																		  this.textBox1,
																		  this.button3,
																		  this.button2,
																		  this.button1});
			this.Name = "NodePropertyEditor";
			this.Text = "UltraWinTreeView Node Editor";
			this.Resize += new System.EventHandler(this.NodePropertyEditor_Resize);
			this.Load += new System.EventHandler(this.NodePropertyEditor_Load);
			this.Activated += new System.EventHandler(this.NodePropertyEditor_Activated);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Picks the node to activate next before removing: next sibling first, then previous
		/// sibling, then parent. This has to happen before Remove, because a removed node no longer
		/// has siblings or a parent to ask for.
		/// </summary>
		private void DeleteNode_OnClick(object sender, EventArgs e)
		{		
            UltraTreeNode unode = this.ultraTree1.ActiveNode;
            UltraTreeNode nextNode = unode.GetSibling(NodePosition.Next);
            if( nextNode == null )
                    nextNode = unode.GetSibling(NodePosition.Previous);
            if( nextNode == null )
                nextNode = unode.Parent;
            if(unode != null)
                unode.Remove();                

			// Once the last node is gone, everything except Add Root is disabled and the text box
			// is cleared, so no action can run against a missing active node.
			if(this.ultraTree1.Nodes.Count == 0)
			{
				EnableControls( false );
			}
			else
			{
				if(nextNode != null)
					nextNode.Selected = true;
				ultraTree1.ActiveNode = nextNode;
			}
		}

		private void button2_Click(object sender, EventArgs e)
		{
			UltraTreeNode unode = this.ultraTree1.ActiveNode;
			if( unode != null)
			{
				UltraTreeNode newNode = unode.Nodes.Add();
				newNode.BringIntoView();		
				ultraTree1.SetSelected(newNode, true, true );
				this.textBox1.Focus();
				this.textBox1.Text = newNode.Text;
				this.textBox1.SelectAll();
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			TreeNodesCollection treeNodes = this.ultraTree1.Nodes;
			treeNodes.Add();

			// Adding a root after the tree was emptied brings the disabled editing controls back.
			if(this.ultraTree1.ActiveNode != null && !this.textBox1.Enabled)
				EnableControls(true);


			// Add appends, so the new root is always the last entry in the collection.
			treeNodes[treeNodes.Count - 1].BringIntoView();	
			ultraTree1.SetSelected(treeNodes[treeNodes.Count - 1], true, true );
			this.textBox1.Focus();
			this.textBox1.Text = treeNodes[treeNodes.Count - 1].Text;
			this.textBox1.SelectAll();
		}

		/// <summary>
		/// The guard flag is set around the write so the label-edit handler does not push the node
		/// text back into this text box while it is being typed in.
		/// </summary>
		private void textBox1_TextChanged(object sender, EventArgs e)
		{
			UltraTreeNode node = this.ultraTree1.ActiveNode;
			if( node != null)
			{
				m_ignoreTextUpdate = true;
				node.Text = this.textBox1.Text;
				m_ignoreTextUpdate = false;
			}
		}

		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			this.textBox1.Text = e.Node.Text;
		}

		private void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			this.textBox1.Text = e.Label;
			System.Windows.Forms.MessageBox.Show(this, "Node Label changed");
		}

		/// <summary>
		/// Keeps the form no smaller than its size at load. OK/Cancel move in both directions, the
		/// tree grows in both directions, and the row of buttons, the text box and the lower label
		/// only move down. For example, growing the form by 40x30 moves OK by (40,30) and the Add
		/// Root button by (0,30).
		/// </summary>
		private void NodePropertyEditor_Resize(object sender, EventArgs e)
		{
			// OriginalSize is only set in Load, so any resize before then is skipped.
			if( this.OriginalSize.Width < 1 && this.OriginalSize.Height < 1 )
				return;

			// we need to leave our parent's size unchanged so correct for that
			this.Height = Math.Max( this.OriginalSize.Height, this.Size.Height );
			this.Width = Math.Max( this.OriginalSize.Width, this.Size.Width );

			Size delta = new Size( 
				this.Size.Width - this.LastSize.Width, 
				this.Size.Height - this.LastSize.Height );

			this.OK.Location += delta;
			this.Cancel.Location += delta;
			this.textBox1.Width += delta.Width;
			this.ultraTree1.Width += delta.Width;
			this.ultraTree1.Height  += delta.Height;
			// From here on only the vertical change is applied, which keeps the left-aligned
			// controls pinned to the left edge.
			delta.Width = 0;
			this.button1.Location += delta;
			this.button2.Location += delta;
			this.button3.Location += delta;
			this.button4.Location += delta;
			this.button5.Location += delta;
			this.button6.Location += delta;
			this.textBox1.Location += delta;
			this.label2.Location += delta;

			// The size is recorded after each pass so the next delta counts only the new change.
			this.LastSize.Height = this.Height;
			this.LastSize.Width = this.Width;
		}

		internal Infragistics.Win.UltraWinTree.UltraTree UltraTreeView
		{
			get
			{
				return this.ultraTree1;
			}
			set
			{
				this.ultraTree1 = value;
			}
		}
		private void EnableControls(bool enable)
		{
			this.button2.Enabled = enable;
			this.button3.Enabled = enable;
			this.button4.Enabled = enable;
			this.button5.Enabled = enable;
			this.button6.Enabled = enable;


			if(!enable)
			{
				this.textBox1.Text = "";
			}
		
			this.textBox1.Enabled = enable;

			return;

		}

		// enable the node editing when the node edit button is clicked
		private void button4_Click(object sender, EventArgs e)
		{
			UltraTreeNode node = this.ultraTree1.ActiveNode;
			NodePropertyDialog npd = new NodePropertyDialog( ref node );
			npd.ShowDialog( this );
			npd.Dispose();
		}

		/// <summary>
		/// Transfers the node objects themselves instead of copying them; afterwards the editing
		/// tree's collection is empty and the caller's first node, if any, is made active.
		/// </summary>
		private void OK_Click(object sender, EventArgs e)
		{
			// Move the nodes directly from the editing tree to the original tree so
			// the existing node state is kept and no copies have to be made.
			m_ultraTreeView.Nodes.steal_nodes( this.ultraTree1.Nodes );

			if(m_ultraTreeView.Nodes.Count > 0)
				m_ultraTreeView.ActiveNode = m_ultraTreeView.Nodes[0];
		}

		private void ultraTree1_AfterCollapse(object sender, NodeEventArgs e)
		{
			this.textBox1.Text = ((UltraTree)sender).ActiveNode.Text;
		}

		private void ultraTree1_AfterLabelEdit(object sender, NodeEventArgs e)
		{
			if(!m_ignoreTextUpdate)
				this.textBox1.Text = e.TreeNode.Text;
		}

		private void textBox1_Leave(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The size at load becomes both the minimum size and the starting point for resize deltas.
		/// </summary>
		private void NodePropertyEditor_Load(object sender, EventArgs e)
		{
			this.CenterToParent();
			this.OriginalSize = this.Size;
			this.LastSize = this.Size;
			this.MinimumSize = this.Size;
			this.ultraTree1.HideSelection = false;

			if ( this.ultraTree1.Nodes.Count > 0 )
				ultraTree1.SetSelected( this.ultraTree1.Nodes[ 0 ], true, true );
		}

		/// <summary>
		/// Runs its setup on every activation until the tree has at least one node. After that the
		/// flag stops it from resetting the selection again.
		/// </summary>
		private void NodePropertyEditor_Activated(object sender, EventArgs e)
		{
			if(this.m_bFirstActivation)
				return;

			this.ultraTree1.Override.SelectionType = SelectType.Single;
			//Select first item by default
			if(this.ultraTree1.Nodes.Count > 0)
			{
				this.ultraTree1.ActiveNode = this.ultraTree1.Nodes[0];

				ultraTree1.SetSelected( this.ultraTree1.Nodes[ 0 ], true, true );

				this.textBox1.Text = this.ultraTree1.ActiveNode.Text;
				this.EnableControls(true);
				this.m_bFirstActivation = true;
			}
			else
			{
				this.EnableControls(false);
			}
		}

		/// <summary>
		/// Asks for confirmation before clearing. Add Root stays enabled, so a new tree can still
		/// be built afterwards.
		/// </summary>
		private void button5_Click(object sender, EventArgs e)
		{
			string message = Shared.SR.GetString("AllNodesDelete");
			DialogResult dlgResult  = System.Windows.Forms.MessageBox.Show(message,"Infragistics UltraWinTree",MessageBoxButtons.YesNo);
			if(dlgResult == DialogResult.Yes)
			{
				this.ultraTree1.Nodes.Clear();
				this.textBox1.Text = "";
				this.button1.Enabled = true;
				this.button2.Enabled = false;
				this.button3.Enabled = false;
				this.button4.Enabled = false;
				this.button5.Enabled = false;
				this.button6.Enabled = false;
				this.textBox1.Enabled = false;

			}
		}

		/// <summary>
		/// Adds the new node to the same collection as the active node: the control's root
		/// collection for a root node, otherwise the parent's collection.
		/// </summary>
		private void button6_Click(object sender, EventArgs e)
		{
			UltraTreeNode node = this.ultraTree1.ActiveNode;
			if (node == null) return;

			TreeNodesCollection parentCollection = null;
			if (node.Parent == null)
				parentCollection = node.Control.Nodes;
			else
				parentCollection = node.Parent.Nodes;
			UltraTreeNode newNode = parentCollection.Add();
			newNode.BringIntoView();		
			ultraTree1.SetSelected(newNode, true, true );
			this.textBox1.Focus();
			this.textBox1.Text = newNode.Text;
			this.textBox1.SelectAll();
		}

        private void ultraTree1_AfterActivate(object sender, NodeEventArgs e)
        {
			if(this.ultraTree1.ActiveNode != null)
				this.label1.Text = this.textBox1.Text = this.ultraTree1.ActiveNode.Text;
			else
				this.label1.Text = string.Empty;
        }
	}
}
