using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Xunit;

// The tests share one display and WinForms state, so they run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace UltraWinTree.Tests
{
	/// <summary>
	/// An UltraTree that takes mouse presses and keys the way the message loop hands them over.
	/// </summary>
	public class TestTree : UltraTree
	{
		public TestTree()
		{
			this.Size = new Size( 200, 160 );
		}

		public void Press( Point point, int clicks = 1, MouseButtons button = MouseButtons.Left )
		{
			this.OnMouseDown( new MouseEventArgs( button, clicks, point.X, point.Y, 0 ) );
		}

		public void Release( Point point, MouseButtons button = MouseButtons.Left )
		{
			this.OnMouseUp( new MouseEventArgs( button, 1, point.X, point.Y, 0 ) );
		}

		public void ClickAt( Point point )
		{
			this.Press( point );
			this.Release( point );
		}

		public void DoubleClickAt( Point point )
		{
			this.ClickAt( point );
			this.Press( point, 2 );
			this.OnMouseDoubleClick( new MouseEventArgs( MouseButtons.Left, 2, point.X, point.Y, 0 ) );
			this.Release( point );
		}

		public void MoveTo( Point point, MouseButtons button = MouseButtons.None )
		{
			this.OnMouseMove( new MouseEventArgs( button, 0, point.X, point.Y, 0 ) );
		}

		public void Wheel( int delta )
		{
			this.OnMouseWheel( new MouseEventArgs( MouseButtons.None, 0, 10, 10, delta ) );
		}

		public bool Key( Keys keys )
		{
			KeyEventArgs e = new KeyEventArgs( keys );
			this.OnKeyDown( e );
			return e.Handled;
		}

		/// <summary>Lays the elements out as a paint would.</summary>
		public void LayOut()
		{
			this.UIElement.Rect = this.ClientRectangle;
			this.UIElement.VerifyChildElements();
		}

		/// <summary>The centre of the node's element of the given type, after layout.</summary>
		public Point CenterOf( UltraTreeNode node, System.Type type )
		{
			this.LayOut();
			UIElement element = this.UIElement.GetDescendant( type, new object[] { node } );
			Assert.NotNull( element );
			Rectangle rect = element.Rect;
			return new Point( rect.X + rect.Width / 2, rect.Y + rect.Height / 2 );
		}

		/// <summary>The texts of the nodes, comma separated.</summary>
		public static string Texts( TreeNodesCollection nodes )
		{
			string texts = "";
			foreach ( UltraTreeNode node in nodes )
				texts += ( texts.Length > 0 ? "," : "" ) + node.Text;
			return texts;
		}

		public Point TextOf( UltraTreeNode node )
		{
			return this.CenterOf( node, typeof( NodeTextUIElement ) );
		}
	}
}
