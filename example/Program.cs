/*
 * Builds a window with an UltraTree on the left, filled in code with three root nodes and their
 * children, and a property grid beside it that shows the tree. The image list is filled first
 * because nodes refer to its images by index, then the nodes are added, then the layout is docked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace TreeExample
{
	/// <summary>
	/// A form with a tree filled in code and a property grid showing the tree.
	/// </summary>
	public class MainForm : Form
	{
		private UltraTree tree = new UltraTree();
		private PropertyGrid propertyGrid = new PropertyGrid();
		private ImageList images = new ImageList();

		public MainForm()
		{
			this.Text = "Tree example";
			this.ClientSize = new Size( 640, 420 );

			this.images.ImageSize = new Size( 16, 16 );
			this.images.Images.Add( MakeImage( Color.Goldenrod ) );
			this.images.Images.Add( MakeImage( Color.SeaGreen ) );

			this.tree.Name = "tree";
			this.tree.Dock = DockStyle.Left;
			this.tree.Width = 300;
			this.tree.ImageList = this.images;
			this.tree.Override.HotTracking = DefaultableBoolean.True;
			this.tree.Override.LabelEdit = DefaultableBoolean.True;
			this.tree.NodeLevelOverrides[1].NodeStyle = NodeStyle.CheckBox;

			UltraTreeNode fruit = this.tree.Nodes.Add( "fruit", "Fruit" );
			fruit.Image = this.images.Images[0];
			fruit.Nodes.Add( "apple", "Apple" ).Nodes.Add( "cox", "Cox's Orange Pippin, an old English dessert apple" );
			fruit.Nodes.Add( "pear", "Pear" );
			// Index 1 is the green circle, drawn to the left of the plum's text.
			fruit.Nodes.Add( "plum", "Plum" ).LeftImages.Add( 1 );

			UltraTreeNode size = this.tree.Nodes.Add( "size", "Size" );
			// Size's children are on level 1 as well; this collection setting gives them option
			// buttons in place of the level's check boxes.
			size.Nodes.Override.NodeStyle = NodeStyle.OptionButton;
			size.Nodes.Add( "small", "Small" );
			size.Nodes.Add( "medium", "Medium" ).CheckedState = CheckState.Checked;
			size.Nodes.Add( "large", "Large" );

			UltraTreeNode colours = this.tree.Nodes.Add( "colours", "Colours" );
			colours.Nodes.Add( "red", "Red" ).Nodes.Add( "crimson", "Crimson" );
			colours.Nodes.Add( "blue", "Blue" );

			// Expands fruit and apple, which have children, and leaves pear, plum and cox without
			// expanding them.
			fruit.ExpandAll( ExpandAllType.OnlyNodesWithChildren );
			size.Expanded = true;

			this.propertyGrid.Dock = DockStyle.Fill;
			this.propertyGrid.SelectedObject = this.tree;

			// The grid goes in first so that the tree, added last, is docked first and takes its
			// 300 pixels before the grid fills the rest.
			this.Controls.Add( this.propertyGrid );
			this.Controls.Add( this.tree );
		}

		private static Image MakeImage( Color color )
		{
			Bitmap bitmap = new Bitmap( 16, 16 );

			using ( Graphics g = Graphics.FromImage( bitmap ) )
			using ( SolidBrush brush = new SolidBrush( color ) )
			{
				g.Clear( Color.Transparent );
				// A 14-pixel circle placed at (1,1) leaves a one-pixel transparent rim in the
				// 16-pixel image.
				g.FillEllipse( brush, 1, 1, 14, 14 );
			}

			return bitmap;
		}

		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run( new MainForm() );
		}
	}
}
