using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.UltraWinTree
{
	#region NodeClientAreaUIElement

	/// <summary>
	/// The area that holds one TreeNodeUIElement per visible node, from the top node down, shifted
	/// by the horizontal scroll position.
	/// </summary>
	public class NodeClientAreaUIElement : UIElement
	{
		/// <summary>
		/// Creates the area.
		/// </summary>
		public NodeClientAreaUIElement( UIElement parent ) : base( parent )
		{
		}

		/// <summary>
		/// The tree's element has drawn the background already.
		/// </summary>
		protected override void DrawImageBackground( ref UIElementDrawParams drawParams )
		{
		}

		/// <summary>
		/// Nodes scrolled past the edges are cut off.
		/// </summary>
		protected override bool ClipChildren
		{
			get { return true; }
		}

		/// <summary>
		/// Places a row for each visible node from the top node until the area is full.
		/// </summary>
		protected override void PositionChildElements()
		{
			UltraTree tree = this.Control as UltraTree;
			UIElementsCollection elements = this.ChildElements;

			this.childElementsCollection = null;

			if ( null == tree )
				return;

			( (IScrollbarHost)tree ).InitializeScrollbars();

			ArrayList visibleNodes = tree.VisibleNodesManager.VisibleNodes;
			Rectangle area = this.RectInsideBorders;
			int left = area.Left - tree.HorizontalOffset;
			int itemHeight = tree.ItemHeight;
			int y = area.Top;

			for ( int i = tree.TopIndex; i < visibleNodes.Count && y < area.Bottom; i++ )
			{
				UltraTreeNode node = (UltraTreeNode)visibleNodes[i];
				TreeNodeUIElement element = (TreeNodeUIElement)UIElement.ExtractExistingElement( elements, typeof( TreeNodeUIElement ), true );

				if ( null == element )
					element = new TreeNodeUIElement( this );

				element.SetNode( node );

				// A row spans the area in full-row select mode, else it ends where the node's text or images end.
				int x = left + tree.GetNodeIndentOffset( node );
				int right = tree.IsInFullRowSelectMode ? area.Right : left + tree.GetNodeWidth( node );
				element.Rect = new Rectangle( x, y, Math.Max( 0, right - x ), itemHeight );
				this.ChildElements.Add( element );

				y += itemHeight;
			}
		}
	}

	#endregion NodeClientAreaUIElement

	#region PreNodeAreaUIElement

	/// <summary>
	/// The indent column before a node: the connector lines and the expansion indicator.
	/// </summary>
	public class PreNodeAreaUIElement : UIElement
	{
		private const int IndicatorSize = 9;

		/// <summary>
		/// Creates the area.
		/// </summary>
		public PreNodeAreaUIElement( UIElement parent ) : base( parent )
		{
		}

		/// <summary>
		/// The node the area belongs to.
		/// </summary>
		public UltraTreeNode Node
		{
			get { return (UltraTreeNode)this.GetContext( typeof( UltraTreeNode ) ); }
		}

		private Rectangle IndicatorRect
		{
			get
			{
				Rectangle rect = this.rectValue;
				return new Rectangle( rect.X + ( rect.Width - IndicatorSize ) / 2, rect.Y + ( rect.Height - IndicatorSize ) / 2, IndicatorSize, IndicatorSize );
			}
		}

		/// <summary>
		/// Places the vertical connector lines: this node's, down to its middle or on to the next
		/// sibling, and one in each ancestor's column whose ancestor has a next sibling.
		/// </summary>
		protected override void PositionChildElements()
		{
			UltraTreeNode node = this.Node;
			UIElementsCollection elements = this.ChildElements;

			this.childElementsCollection = null;

			if ( null == node || null == node.Control || UIElementBorderStyle.None == node.Control.NodeConnectorBorderStyle )
				return;

			UltraTree tree = node.Control;
			Rectangle rect = this.rectValue;
			int middle = rect.Top + rect.Height / 2;
			int top = null == node.Parent && 0 == node.Index ? middle : rect.Top;
			int bottom = null != node.GetSibling( NodePosition.Next ) ? rect.Bottom : middle;

			// The line stops above the expansion indicator and goes on below it, so as not to cross it.
			if ( node.HasExpansionIndicator )
			{
				this.AddConnector( elements, new Rectangle( rect.X, top, rect.Width, this.IndicatorRect.Top - top ) );
				top = this.IndicatorRect.Bottom;
			}

			this.AddConnector( elements, new Rectangle( rect.X, top, rect.Width, bottom - top ) );

			int x = rect.X;

			for ( UltraTreeNode ancestor = node.Parent; null != ancestor; ancestor = ancestor.Parent )
			{
				if ( ancestor.IsRootLevelNode && !tree.ShouldIndentRootLevel )
					break;

				x -= tree.Indent;

				if ( null != ancestor.GetSibling( NodePosition.Next ) )
					this.AddConnector( elements, new Rectangle( x, rect.Top, rect.Width, rect.Height ) );
			}
		}

		private void AddConnector( UIElementsCollection elements, Rectangle rect )
		{
			if ( rect.Height <= 0 )
				return;

			NodeConnectorUIElement connector = (NodeConnectorUIElement)UIElement.ExtractExistingElement( elements, typeof( NodeConnectorUIElement ), true );

			if ( null == connector )
				connector = new NodeConnectorUIElement( this );

			connector.Rect = rect;
			this.ChildElements.Add( connector );
		}

		/// <summary>
		/// The indent column takes no back color.
		/// </summary>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
		}

		/// <summary>
		/// The indent column takes no background image.
		/// </summary>
		protected override void DrawImageBackground( ref UIElementDrawParams drawParams )
		{
		}

		/// <summary>
		/// Draws the line to the node and the expansion indicator.
		/// </summary>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			UltraTreeNode node = this.Node;

			if ( null == node || null == node.Control )
				return;

			Rectangle rect = this.rectValue;
			int center = ( rect.Left + rect.Right ) / 2;
			int middle = rect.Top + rect.Height / 2;

			drawParams.DrawBorders( node.Control.NodeConnectorBorderStyle, Border3DSide.Top, node.Control.NodeConnectorColor,
				new Rectangle( center, middle, rect.Right - center, 1 ), drawParams.InvalidRect );

			if ( !node.HasExpansionIndicator )
				return;

			Graphics g = drawParams.Graphics;
			Rectangle box = this.IndicatorRect;

			g.FillRectangle( SystemBrushes.Window, box );
			g.DrawRectangle( SystemPens.ControlDark, box.X, box.Y, box.Width - 1, box.Height - 1 );

			int boxMiddle = box.Y + box.Height / 2;
			int boxCenter = box.X + box.Width / 2;

			g.DrawLine( SystemPens.ControlText, box.X + 2, boxMiddle, box.Right - 3, boxMiddle );

			if ( !node.Expanded )
				g.DrawLine( SystemPens.ControlText, boxCenter, box.Y + 2, boxCenter, box.Bottom - 3 );
		}

		/// <summary>
		/// A single press on the expansion indicator expands or collapses the node.
		/// </summary>
		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			UltraTreeNode node = this.Node;

			if ( null != node && MouseButtons.Left == e.Button && 1 == e.Clicks &&
				node.HasExpansionIndicator && this.IndicatorRect.Contains( e.X, e.Y ) )
			{
				node.Toggle();
				return true;
			}

			return base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );
		}
	}

	#endregion PreNodeAreaUIElement

	#region NodeCheckBoxUIElement

	/// <summary>
	/// The check box of a node; a click moves the node to its next check state.
	/// </summary>
	public class NodeCheckBoxUIElement : UIElement
	{
		private bool threeState = false;
		private CheckState checkState = CheckState.Unchecked;

		/// <summary>
		/// Creates the check box.
		/// </summary>
		public NodeCheckBoxUIElement( UIElement parent ) : base( parent )
		{
		}

		/// <summary>
		/// Whether the box has the indeterminate state too.
		/// </summary>
		public bool ThreeState
		{
			get { return this.threeState; }
			set { this.threeState = value; }
		}

		/// <summary>
		/// The state the box shows.
		/// </summary>
		public CheckState CheckState
		{
			get { return this.checkState; }
			set { this.checkState = value; }
		}

		/// <summary>
		/// The node the box belongs to.
		/// </summary>
		public UltraTreeNode Node
		{
			get { return (UltraTreeNode)this.GetContext( typeof( UltraTreeNode ) ); }
		}

		/// <summary>
		/// The box takes no back color.
		/// </summary>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
		}

		/// <summary>
		/// Draws the box in its state.
		/// </summary>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			if ( CheckState.Indeterminate == this.checkState )
				ControlPaint.DrawMixedCheckBox( drawParams.Graphics, this.rectValue, ButtonState.Checked );
			else
				ControlPaint.DrawCheckBox( drawParams.Graphics, this.rectValue,
					CheckState.Checked == this.checkState ? ButtonState.Checked : ButtonState.Normal );
		}

		/// <summary>
		/// Moves the node to its next check state, through BeforeCheck and AfterCheck.
		/// </summary>
		protected override void OnClick()
		{
			UltraTreeNode node = this.Node;

			if ( null != node )
				node.CheckedState = node.NextCheckState;
		}
	}

	#endregion NodeCheckBoxUIElement

	#region HorizontalScrollbarUIElement

	/// <summary>
	/// A ScrollBarUIElement for scrolling left and right.
	/// </summary>
	public class HorizontalScrollbarUIElement : ScrollBarUIElement
	{
		internal HorizontalScrollbarUIElement( UIElement parent, ScrollBarInfo scrollInfo )
			: base( parent, scrollInfo )
		{
		}

		internal void Initialize( UltraTree tree )
		{
			this.PrimaryContext = tree;
		}
	}

	#endregion HorizontalScrollbarUIElement

	#region ScrollbarIntersectionUIElement

	/// <summary>
	/// Fills the corner between the two scroll bars.
	/// </summary>
	public class ScrollbarIntersectionUIElement : UIElement
	{
		/// <summary>
		/// Creates the corner.
		/// </summary>
		public ScrollbarIntersectionUIElement( UIElement parent ) : base( parent )
		{
		}

		/// <summary>
		/// Fills the corner in the scroll bar color.
		/// </summary>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			drawParams.Graphics.FillRectangle( SystemBrushes.Control, this.rectValue );
		}
	}

	#endregion ScrollbarIntersectionUIElement
}
