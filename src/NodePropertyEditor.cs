/*
 * Lets the user edit a tree's nodes on a private copy and commit them only when OK is pressed. The
 * constructor soft-copies the caller's UltraTree into ultraTree1, and every button, the text box
 * and the tree events then act on that copy's active node. OK_Click moves the copy's nodes into
 * the caller's tree; Cancel has no handler, so nothing is written back. Load records the starting
 * size used by the Resize layout, and the first Activated with nodes present selects the first
 * node and enables editing.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


#endregion Using directives

namespace Infragistics.Win.UltraWinTree
{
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
		private System.Windows.Forms.Button addRootButton;
		private System.Windows.Forms.Button addChildButton;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.Button editButton;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.TextBox nodeTextBox;
		private System.Windows.Forms.Label activeNodeLabel;
		private System.Windows.Forms.Label nodeTextLabel;
		/// <summary>
		/// Form size captured in Load; it is both the lower bound for resizing and the zero test
		/// that skips Resize before Load has run.
		/// </summary>
		private System.Drawing.Size OriginalSize;
		/// <summary>
		/// Form size after the previous Resize; each resize moves controls by the difference from
		/// this value.
		/// </summary>
		private System.Drawing.Size LastSize;
		private System.Windows.Forms.Button clearButton;
		private System.Windows.Forms.Button addSiblingButton;
		/// <summary>
		/// The caller's tree, which receives the edited nodes in OK_Click.
		/// </summary>
		private UltraTree m_ultraTreeView = null;

		/// <summary>
		/// Set while the text box pushes its text into the node, so ultraTree1_AfterLabelEdit does
		/// not copy that text back into the text box.
		/// </summary>
		private bool m_ignoreTextUpdate = false;
		/// <summary>
		/// Set only once an activation finds nodes, so an empty tree disables the controls again on
		/// every activation.
		/// </summary>
		private bool m_firstActivationDone = false;

		private System.ComponentModel.Container components = null;

		public NodePropertyEditor( UltraTree treeView )
		{
			this.InitializeComponent();

			// localize UI text
			this.activeNodeLabel.Text = Shared.SR.GetString("SelNodeEdit");
			this.nodeTextLabel.Text = Shared.SR.GetString("SelNodeLabel");
			this.Cancel.Text = Shared.SR.GetString("NodePropertyCancel");
			this.OK.Text = Shared.SR.GetString("NodePropertyOK");
			this.editButton.Text = Shared.SR.GetString("NodePropEdit");
			this.addRootButton.Text = Shared.SR.GetString("NodePropAddRoot");
			this.addChildButton.Text = Shared.SR.GetString("NodePropAddChild");
			this.deleteButton.Text = Shared.SR.GetString("NodeEditDelete");
			this.clearButton.Text = Shared.SR.GetString("NodeEditClear");
			this.addSiblingButton.Text = Shared.SR.GetString("NodePropAddSibling");
			this.Text = Shared.SR.GetString("NodeEditorTitle");

			this.m_ultraTreeView = treeView;

			this.ultraTree1.Tag = "NodePropertyEditor";
			// Just do a soft copy of the tree
			ultraTree1.SoftCopy( treeView );

			this.activeNodeLabel.BackColor = this.nodeTextLabel.BackColor = System.Drawing.Color.Transparent;

			this.AcceptButton = this.OK;
			this.CancelButton = this.Cancel;
		}
		private void InitializeComponent()
		{
			this.ultraTree1 = new Infragistics.Win.UltraWinTree.UltraTree();
			this.activeNodeLabel = new System.Windows.Forms.Label();
			this.nodeTextLabel = new System.Windows.Forms.Label();
			this.Cancel = new System.Windows.Forms.Button();
			this.OK = new System.Windows.Forms.Button();
			this.nodeTextBox = new System.Windows.Forms.TextBox();
			this.editButton = new System.Windows.Forms.Button();
			this.addRootButton = new System.Windows.Forms.Button();
			this.addChildButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.clearButton = new System.Windows.Forms.Button();
			this.addSiblingButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// activeNodeLabel
			// 
			this.activeNodeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.activeNodeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.activeNodeLabel.Location = new System.Drawing.Point(16, 16);
			this.activeNodeLabel.Name = "activeNodeLabel";
			this.activeNodeLabel.Size = new System.Drawing.Size(472, 16);
			this.activeNodeLabel.TabIndex = 0;
			this.activeNodeLabel.Text = "Select node to edit:";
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
			// nodeTextLabel
			// 
			this.nodeTextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.nodeTextLabel.Location = new System.Drawing.Point(16, 247);
			this.nodeTextLabel.Name = "nodeTextLabel";
			this.nodeTextLabel.Size = new System.Drawing.Size(472, 16);
			this.nodeTextLabel.TabIndex = 8;
			this.nodeTextLabel.Text = "Label2";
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
			// nodeTextBox
			// 
			this.nodeTextBox.Location = new System.Drawing.Point(16, 263);
			this.nodeTextBox.Name = "nodeTextBox";
			this.nodeTextBox.Size = new System.Drawing.Size(472, 20);
			this.nodeTextBox.TabIndex = 9;
			this.nodeTextBox.Text = "";
			this.nodeTextBox.TextChanged += new System.EventHandler(this.nodeTextBox_TextChanged);
			// 
			// editButton
			// 
			this.editButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.editButton.Location = new System.Drawing.Point(336, 208);
			this.editButton.Name = "editButton";
			this.editButton.Size = new System.Drawing.Size(76, 26);
			this.editButton.TabIndex = 6;
			this.editButton.Text = "Edit";
			this.editButton.Click += new System.EventHandler(this.editButton_Click);
			// 
			// addRootButton
			// 
			this.addRootButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.addRootButton.Location = new System.Drawing.Point(16, 208);
			this.addRootButton.Name = "addRootButton";
			this.addRootButton.Size = new System.Drawing.Size(76, 26);
			this.addRootButton.TabIndex = 2;
			this.addRootButton.Text = "Add Root";
			this.addRootButton.Click += new System.EventHandler(this.addRootButton_Click);
			// 
			// addChildButton
			// 
			this.addChildButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.addChildButton.Location = new System.Drawing.Point(96, 208);
			this.addChildButton.Name = "addChildButton";
			this.addChildButton.Size = new System.Drawing.Size(76, 26);
			this.addChildButton.TabIndex = 3;
			this.addChildButton.Text = "Add Child";
			this.addChildButton.Click += new System.EventHandler(this.addChildButton_Click);
			// 
			// deleteButton
			// 
			this.deleteButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.deleteButton.Location = new System.Drawing.Point(256, 208);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(76, 26);
			this.deleteButton.TabIndex = 5;
			this.deleteButton.Text = "Delete";
			this.deleteButton.Click += new System.EventHandler(this.DeleteNode_OnClick);
			// 
			// clearButton
			// 
			this.clearButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.clearButton.Location = new System.Drawing.Point(416, 208);
			this.clearButton.Name = "clearButton";
			this.clearButton.Size = new System.Drawing.Size(76, 26);
			this.clearButton.TabIndex = 7;
			this.clearButton.Text = "Clear";
			this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
			// 
			// addSiblingButton
			// 
			this.addSiblingButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.addSiblingButton.Location = new System.Drawing.Point(176, 208);
			this.addSiblingButton.Name = "addSiblingButton";
			this.addSiblingButton.Size = new System.Drawing.Size(76, 26);
			this.addSiblingButton.TabIndex = 4;
			this.addSiblingButton.Text = "Add Sibling";
			this.addSiblingButton.Click += new System.EventHandler(this.addSiblingButton_Click);
			// 
			// NodePropertyEditor
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size(500, 344);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.addSiblingButton,
																		  this.clearButton,
																		  this.nodeTextLabel,
																		  this.editButton,
																		  this.Cancel,
																		  this.OK,
																		  this.activeNodeLabel,
																		  this.nodeTextBox,
																		  this.deleteButton,
																		  this.addChildButton,
																		  this.addRootButton});
			this.Name = "NodePropertyEditor";
			this.Text = "UltraWinTreeView Node Editor";
			this.Resize += new System.EventHandler(this.NodePropertyEditor_Resize);
			this.Load += new System.EventHandler(this.NodePropertyEditor_Load);
			this.Activated += new System.EventHandler(this.NodePropertyEditor_Activated);
			this.ResumeLayout(false);

		}

		private void DeleteNode_OnClick(object sender, EventArgs e)
		{		
            // The node to activate next is picked before removal: the next sibling, else the
            // previous one, else the parent. For a lone child this gives its parent.
            UltraTreeNode node = this.ultraTree1.ActiveNode;
            UltraTreeNode nextNode = node.GetSibling(NodePosition.Next);
            if( nextNode == null )
                    nextNode = node.GetSibling(NodePosition.Previous);
            if( nextNode == null )
                nextNode = node.Parent;
            if(node != null)
                node.Remove();                

			// An empty tree leaves nothing to edit, so the editing controls are disabled and the
			// text box is cleared.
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

		private void addChildButton_Click(object sender, EventArgs e)
		{
			UltraTreeNode node = this.ultraTree1.ActiveNode;
			if( node != null)
			{
				// New child nodes are only added under an active node; with none, the click does
				// nothing.
				UltraTreeNode newNode = node.Nodes.Add();
				newNode.BringIntoView();		
				ultraTree1.SetSelected(newNode, true, true );
				this.nodeTextBox.Focus();
				this.nodeTextBox.Text = newNode.Text;
				this.nodeTextBox.SelectAll();
			}
		}

		private void addRootButton_Click(object sender, EventArgs e)
		{
			TreeNodesCollection treeNodes = this.ultraTree1.Nodes;
			treeNodes.Add();

			// Re-enables the controls after the tree was emptied, for example by Clear, once a
			// node is active again.
			if(this.ultraTree1.ActiveNode != null && !this.nodeTextBox.Enabled)
				EnableControls(true);


			// The code treats the node at Count - 1 as the one just added.
			treeNodes[treeNodes.Count - 1].BringIntoView();	
			ultraTree1.SetSelected(treeNodes[treeNodes.Count - 1], true, true );
			this.nodeTextBox.Focus();
			this.nodeTextBox.Text = treeNodes[treeNodes.Count - 1].Text;
			this.nodeTextBox.SelectAll();
		}

		private void nodeTextBox_TextChanged(object sender, EventArgs e)
		{
			UltraTreeNode node = this.ultraTree1.ActiveNode;
			if( node != null)
			{
				// Every keystroke renames the active node immediately, so there is no separate
				// apply step.
				m_ignoreTextUpdate = true;
				node.Text = this.nodeTextBox.Text;
				m_ignoreTextUpdate = false;
			}
		}

		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			this.nodeTextBox.Text = e.Node.Text;
		}

		private void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			this.nodeTextBox.Text = e.Label;
			System.Windows.Forms.MessageBox.Show(this, "Node Label changed");
		}

		private void NodePropertyEditor_Resize(object sender, EventArgs e)
		{
			// Before Load sets OriginalSize it is zero, so resizes raised during construction are
			// ignored.
			if( this.OriginalSize.Width < 1 && this.OriginalSize.Height < 1 )
				return;

			// we need to leave our parent's size unchanged so correct for that
			this.Height = Math.Max( this.OriginalSize.Height, this.Size.Height );
			this.Width = Math.Max( this.OriginalSize.Width, this.Size.Width );

			// Example: growing from 500x370 to 600x420 gives a delta of (100, 50). OK and Cancel
			// move right 100 and down 50, and the tree grows by 100 by 50.
			Size delta = new Size( 
				this.Size.Width - this.LastSize.Width, 
				this.Size.Height - this.LastSize.Height );

			this.OK.Location += delta;
			this.Cancel.Location += delta;
			this.nodeTextBox.Width += delta.Width;
			this.ultraTree1.Width += delta.Width;
			this.ultraTree1.Height  += delta.Height;
			// The button row, text box and label only move down by the height change; the text box
			// already widened above.
			delta.Width = 0;
			this.addRootButton.Location += delta;
			this.addChildButton.Location += delta;
			this.deleteButton.Location += delta;
			this.editButton.Location += delta;
			this.clearButton.Location += delta;
			this.addSiblingButton.Location += delta;
			this.nodeTextBox.Location += delta;
			this.nodeTextLabel.Location += delta;

			// Stored after the clamp above, so the next delta is measured from the size actually
			// applied.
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
			this.addChildButton.Enabled = enable;
			this.deleteButton.Enabled = enable;
			this.editButton.Enabled = enable;
			this.clearButton.Enabled = enable;
			this.addSiblingButton.Enabled = enable;


			// Disabling also clears the text, so no stale name remains from a removed node.
			if(!enable)
			{
				this.nodeTextBox.Text = "";
			}
		
			this.nodeTextBox.Enabled = enable;

			return;

		}

		// enable the node editing when the node edit button is clicked
		private void editButton_Click(object sender, EventArgs e)
		{
			UltraTreeNode node = this.ultraTree1.ActiveNode;
			// The active node is passed by ref to a modal NodePropertyDialog, which is disposed as
			// soon as it closes.
			NodePropertyDialog dialog = new NodePropertyDialog( ref node );
			dialog.ShowDialog( this );
			dialog.Dispose();
		}

		/// <summary>
		/// Transfers the node objects themselves instead of copying them; afterwards the editing
		/// tree's collection is empty and the caller's first node, if any, is made active.
		/// </summary>
		private void OK_Click(object sender, EventArgs e)
		{
			// Move the nodes directly from the editing tree to the original tree so
			// the existing node state is kept and no copies have to be made.
			m_ultraTreeView.Nodes.StealNodes( this.ultraTree1.Nodes );

			// The caller's first node, if any, is made active.
			if(m_ultraTreeView.Nodes.Count > 0)
				m_ultraTreeView.ActiveNode = m_ultraTreeView.Nodes[0];
		}

		private void ultraTree1_AfterCollapse(object sender, NodeEventArgs e)
		{
			this.nodeTextBox.Text = ((UltraTree)sender).ActiveNode.Text;
		}

		private void ultraTree1_AfterLabelEdit(object sender, NodeEventArgs e)
		{
			if(!m_ignoreTextUpdate)
				this.nodeTextBox.Text = e.TreeNode.Text;
		}

		private void nodeTextBox_Leave(object sender, EventArgs e)
		{
		}

		private void NodePropertyEditor_Load(object sender, EventArgs e)
		{
			this.CenterToParent();
			// OriginalSize, LastSize and MinimumSize all start from the size after centering, so
			// the form can grow but not shrink below it.
			this.OriginalSize = this.Size;
			this.LastSize = this.Size;
			this.MinimumSize = this.Size;
			this.ultraTree1.HideSelection = false;

			if ( this.ultraTree1.Nodes.Count > 0 )
				ultraTree1.SetSelected( this.ultraTree1.Nodes[ 0 ], true, true );
		}

		private void NodePropertyEditor_Activated(object sender, EventArgs e)
		{
			// Activated also fires when the form regains focus, for example after the Edit dialog
			// closes, so the first-node setup runs only until it succeeds once.
			if(this.m_firstActivationDone)
				return;

			// Single selection keeps one node as the target of every button.
			this.ultraTree1.Override.SelectionType = SelectType.Single;
			//Select first item by default
			if(this.ultraTree1.Nodes.Count > 0)
			{
				this.ultraTree1.ActiveNode = this.ultraTree1.Nodes[0];

				ultraTree1.SetSelected( this.ultraTree1.Nodes[ 0 ], true, true );

				this.nodeTextBox.Text = this.ultraTree1.ActiveNode.Text;
				this.EnableControls(true);
				this.m_firstActivationDone = true;
			}
			else
			{
				this.EnableControls(false);
			}
		}

		private void clearButton_Click(object sender, EventArgs e)
		{
			string message = Shared.SR.GetString("AllNodesDelete");
			DialogResult dlgResult  = System.Windows.Forms.MessageBox.Show(message,"Infragistics UltraWinTree",MessageBoxButtons.YesNo);
			if(dlgResult == DialogResult.Yes)
			{
				this.ultraTree1.Nodes.Clear();
				this.nodeTextBox.Text = "";
				// Add Root stays enabled because it is the only way to add nodes to an empty tree.
				this.addRootButton.Enabled = true;
				this.addChildButton.Enabled = false;
				this.deleteButton.Enabled = false;
				this.editButton.Enabled = false;
				this.clearButton.Enabled = false;
				this.addSiblingButton.Enabled = false;
				this.nodeTextBox.Enabled = false;

			}
		}

		private void addSiblingButton_Click(object sender, EventArgs e)
		{
			UltraTreeNode node = this.ultraTree1.ActiveNode;
			if (node == null) return;

			TreeNodesCollection parentCollection = null;
			// A root node has no Parent, so its siblings live in the control's Nodes collection.
			if (node.Parent == null)
				parentCollection = node.Control.Nodes;
			else
				parentCollection = node.Parent.Nodes;
			UltraTreeNode newNode = parentCollection.Add();
			newNode.BringIntoView();		
			ultraTree1.SetSelected(newNode, true, true );
			this.nodeTextBox.Focus();
			this.nodeTextBox.Text = newNode.Text;
			this.nodeTextBox.SelectAll();
		}

        private void ultraTree1_AfterActivate(object sender, NodeEventArgs e)
        {
			// Both the label and the text box show the active node's text; with no active node,
			// only the label is cleared.
			if(this.ultraTree1.ActiveNode != null)
				this.activeNodeLabel.Text = this.nodeTextBox.Text = this.ultraTree1.ActiveNode.Text;
			else
				this.activeNodeLabel.Text = string.Empty;
        }
	}
}
