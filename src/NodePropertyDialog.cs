using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// Dialog for editing the properties of a node.
	/// </summary>
	public class NodePropertyDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Button Cancel;		
		Size initialSize;
		Size lastSize;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private UltraTreeNode node = null;
		private UltraTreeNode initialNodeCopy = null;
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="node">Node to edit the properties for.</param>
		public NodePropertyDialog( ref UltraTreeNode node )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.OK.Text = Infragistics.Shared.SR.GetString("NodePropertyOK" );
			this.Text = Infragistics.Shared.SR.GetString("NodeProperty" );
			this.Cancel.Text = Infragistics.Shared.SR.GetString("NodePropertyCancel" );
			this.node = node;
			// Snapshot taken before any edits, so that Cancel can restore the node to this state.
			this.initialNodeCopy = new UltraTreeNode( node );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();

			this.SuspendLayout();
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.HelpVisible = false;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Location = new System.Drawing.Point( 16, 8 );
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size( 208, 288 );
			this.propertyGrid1.TabIndex = 0;
			this.propertyGrid1.Text = "propertyGrid1";
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// OK
			// 
			this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK.Location = new System.Drawing.Point( 72, 304 );
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size( 72, 24 );
			this.OK.TabIndex = 1;
			this.OK.Text = "OK";
			// 
			// Cancel
			// 
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Location = new System.Drawing.Point( 152, 304 );
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size( 72, 24 );
			this.Cancel.TabIndex = 2;
			this.Cancel.Text = "Cancel";
			this.Cancel.Click += new System.EventHandler( this.Cancel_Click );
			// 
			// NodePropertyDialog
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size( 240, 341 );
			this.ControlBox = false;
			this.Controls.AddRange( new System.Windows.Forms.Control[] {this.Cancel,
																			this.OK,
																			this.propertyGrid1} );
			this.Name = "NodePropertyDialog";
			this.Text = "Node Property";
			this.Resize += new System.EventHandler( this.NodePropertyDialog_Resize );
			this.Load += new System.EventHandler( this.NodePropertyDialog_Load );
			this.Activated += new System.EventHandler( this.NodePropertyDialog_Activated );
			this.ResumeLayout( false );

		}
		#endregion

		private void NodePropertyDialog_Load( object sender, System.EventArgs e )
		{
			propertyGrid1.SelectedObject = this.TreeNode;

			propertyGrid1.ToolbarVisible = false;
			propertyGrid1.HelpVisible = false;
			propertyGrid1.PropertySort = PropertySort.Alphabetical;

			// center in parent
			CenterToParent();

			// remember initial size
			// we will use it to ajust the property grid and the 
			// button locations and modify the minimum size 
			// so the form is not resized onto a control breaking 
			// our layout.
			initialSize		= this.Size;
			// lastSize holds the last form size that was applied. Resize moves the controls
			// by the difference from it.
			lastSize  = this.Size;
			MinimumSize		= this.Size;
			this.ControlBox = false;
		}

		private void NodePropertyDialog_Resize( object sender, System.EventArgs e )
		{
			// Resize can fire before Load records the initial size. While that size is still
			// empty, no layout is done.
			if ( this.initialSize.Height < 1 && this.initialSize.Width < 1 )
				return;

			// Keeps the form at least its initial size, so that the controls are never pushed onto
			// each other.
			this.Height = Math.Max( this.initialSize.Height, this.Size.Height );
			this.Width  = Math.Max( this.initialSize.Width,  this.Size.Width  );

			// Each resize moves the buttons and grows the grid by the delta only. Growing from 240
			// to 300 wide adds 60 to the grid width and to each button's X.
			Size sizeChange = new Size( this.Size.Width - lastSize.Width, this.Size.Height - lastSize.Height );
			
			this.propertyGrid1.Width += sizeChange.Width;
			this.propertyGrid1.Height += sizeChange.Height;
			this.OK.Location += sizeChange;
			this.Cancel.Location += sizeChange;

			lastSize.Height		= this.Height;
			lastSize.Width		= this.Width;
			
		}

		private void Cancel_Click( object sender, System.EventArgs e )
		{
			// The image lists and override appearances are cleared first. CloneFrom is then
			// applied to a cleared node, so entries added in the grid do not remain after the
			// restore.
			this.TreeNode.RightImages.Clear();
			this.TreeNode.LeftImages.Clear();
			if ( this.TreeNode.HasOverride )
				this.TreeNode.Override.ResetAppearances();
			this.TreeNode.CloneFrom( this.initialNodeCopy );
		}

		private UltraTreeNode TreeNode
		{
			get
			{
				return this.node;
			}
		}

		private void NodePropertyDialog_Activated( object sender, System.EventArgs e )
		{
			// Repaints the buttons whenever the dialog is activated.
			this.Cancel.Invalidate();
			this.OK.Invalidate();
		}
	}
}
