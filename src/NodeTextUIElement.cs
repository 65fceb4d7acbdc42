using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;


namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// This UIElement represents the text of the node.
	/// </summary>
	public class NodeTextUIElement : TextUIElement
	{
		#region Constructor
		/// <summary>
		/// Initializes a new NodeTextUIElement.
		/// </summary>
		/// <param name="parent">Parents of NodeText element</param>
		/// <param name="text">Text of the NodeText UI element</param>
		public NodeTextUIElement( UIElement parent, string text ) : base( parent, text )
		{
		}		
		#endregion Constructor

		#region PositionChildElements

		/// <summary>
		/// Derived classes should override this method if they have child elements
		/// which they wish to position. Overriden methods should call their base class 
		/// method before performing any work.
		/// </summary>
		protected override void PositionChildElements()
		{
		}

		#endregion PositionChildElements

		#region InitAppearance
		/// <summary>
		/// Used to set the properties of an appearance object to be used to draw this element.
		/// </summary>
		/// <param name="appearance">AppearanceData structure to set properties on (passed by ref)</param>
		/// <param name="requestedProps">The properties that should be resolved</param>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			Node.ResolveAppearance( ref appearance, ref requestedProps );
			base.InitAppearance( ref appearance, ref requestedProps );
		}
		#endregion InitAppearance

		#region DrawsBackColor
		/// <summary>
		/// Determines if this element draws its background.
		/// </summary>
		protected override bool DrawsBackColor
		{
			get
			{
				return true;
			}
		}
		#endregion DrawsBackColor

		#region Node

		/// <summary>
		/// The node that this NodeTextUIElement represents.
		/// </summary>
		public UltraTreeNode Node
		{
			get
			{
				return this.GetContext(typeof(UltraTreeNode)) as UltraTreeNode;
			}
		}
		#endregion Node

		#region DrawsFocusRect
		/// <summary>
		/// Determines if this element draws its focus rect. Returns true if the node is active and 
		/// FullRowSelect is off.
		/// </summary>
		protected override bool DrawsFocusRect
		{
			get
			{
				UltraTree tree = this.Control as UltraTree;

				// In full row select mode the row draws the focus instead of the text.
				return this.Node.IsActive && !tree.IsInFullRowSelectMode;
			}
		}
		#endregion DrawsFocusRect

		#region OnMouseEnter

		/// <summary>
		/// OnMouseEnter
		/// </summary>
		protected override void OnMouseEnter()
		{
			// Sets hot tracking before showing the tip.
			if (Node.HotTrackingResolved)
				Node.Control.HotTrackingNode = Node;

			// If the tooltips are enabled, show the node's text as a tip.
			//
			if ( this.ToolTipEnabled )
			{
				UltraTree control = this.Control as UltraTree;
				Point loc = this.Rect.Location;
				loc = control.PointToScreen( loc );
				// The offset of -2, -1 puts the tip over the drawn text.
				loc.Offset( -2, -1 ); // to get the tooltips to better line up
				control.ToolTipControl.ToolTipText = Node.Text;
				control.ToolTipControl.Show( loc );
			}

			base.OnMouseEnter();
		}

		#endregion OnMouseEnter

		#region OnMouseLeave
		/// <summary>
		/// OnMouseLeave
		/// </summary>
		protected override void OnMouseLeave()
		{
			// The tip is hidden on every mouse leave, even when none was shown.
			UltraTree tree = this.Control as UltraTree; 
			tree.ToolTipControl.Hide();

			if (Node.HotTrackingResolved)
				Node.Control.HotTrackingNode = null;

			base.OnMouseLeave();
		}

		#endregion OnMouseLeave

		#region OnMouseDown

		/// <summary>
		/// OnMouseDown
		/// </summary>
		/// <param name="e"></param>
		/// <param name="adjustableArea"></param>
		/// <param name="captureMouseForElement"></param>
		/// <returns></returns>
		protected override bool OnMouseDown( System.Windows.Forms.MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			// If another node is being edited, end its editing.
			//
			if ( Node.Control.ActiveNode != Node && Node.Control.ActiveNode.IsEditing )
				Node.Control.TerminateEditing( Node.Control.ActiveNode, false );

			// If this node is already selected and this is a single click without
			// Control or Shift, wait to see if this is a drag/click action instead of
			// a selection.
			//
			if ( null != Node.Control.SelectedNodes &&
				Node.Control.SelectedNodes.Contains( Node ) &&
				e.Clicks == 1 &&
				( Keys.Control != ( System.Windows.Forms.Control.ModifierKeys & Keys.Control ) ) &&
				( Keys.Shift != ( System.Windows.Forms.Control.ModifierKeys & Keys.Shift ) ) )
			{
				// Putting selection off on a plain single click of an already selected node means
				// a drag or a delayed action can begin without changing the selection first.
				Node.OKToStartTimer = true;
			}
			else
			{
				Node.SelectedNodeOnDown();
			}

			return base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );		
		}
		#endregion OnMouseDown 

		/// <summary>
		/// Returns true if a tool tip should be shown for this node: tips are not hidden for the
		/// node, no node is being edited and the text is scrolled off to the left or is wider
		/// than the visible client area.
		/// </summary>
		internal bool ToolTipEnabled
		{
			// A tip is shown only when the text is clipped: its left edge is to the left of the
			// client area, or the measured width is more than the space from its left edge to the
			// client area's right edge.
			get
			{
				UltraTree tree = this.Control as UltraTree;

				if (tree == null)
					return false;

				if ( Node.TipStyleNodeResolved == TipStyleNode.Hide )
					return false;


				// If we're editing, we don't need the tip.
				if ( tree.ActiveNode.IsEditing )
					return false;

				NodeClientAreaUIElement clientArea = tree.UIElement.GetDescendant(typeof(NodeClientAreaUIElement)) as NodeClientAreaUIElement;

				if (clientArea == null)
					return false;

				// if our left edge is to the left of what's visible,
				// or our width is greater that what's visible,
				// we need to show the tip
				int left = RectInsideBorders.Left;

				if (left < clientArea.RectInsideBorders.Left)
					return true;

				// get the whole string 
				int stringWidth = this.GetTextWidth();

				if (stringWidth > clientArea.RectInsideBorders.Right - left)
					return true;

				return false;
			}
		}

		/// <summary>
		/// Measures the full node text in the node's resolved font rather than the element's width.
		/// It falls back to the element's inner width when there is no node or no tree.
		/// </summary>
		private int GetTextWidth()
		{
			UltraTreeNode node = this.Node;

			if (node == null)
				return this.RectInsideBorders.Width;

			// To properly calculate the width, we must include the font of the node. We can
			// do this by initializing the appearance and then get the font data from that appearance.
			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.FontData;
	
			this.InitAppearance(ref appearance, ref flags);

			UltraTree tree = node.Control;

			// Return the rect inside the borders if the tree has not 
			// been created yet.
			if (tree == null)
				return this.RectInsideBorders.Width;

			int result = 0;
			Graphics graphics = tree.CreateGraphics();
			string nodeText = node.Text;
			Font font = appearance.CreateFont(tree.Font);

			// When the appearance gives no font, the tree's font is used. A font created here is
			// disposed; the tree's font is not.
			if (font == null)
				result = graphics.MeasureString(nodeText, tree.Font).ToSize().Width;
			else
			{
				result = graphics.MeasureString(nodeText, font).ToSize().Width;
				font.Dispose();
			}

			graphics.Dispose();
			
			return result;
		}

		#region DrawBackColor

		/// <summary>
		/// Used to draw the back color (can be overridden by derived classes).
		/// </summary>
		/// <param name="drawParams">Draw parameters and current state information</param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{	
			UltraTree tree = this.Control as UltraTree;
			// In full row select mode the row draws the background, so the text does not draw it
			// as well.
			if (!tree.IsInFullRowSelectMode)
			{
				base.DrawBackColor(ref drawParams);
			}
		}

		#endregion DrawBackColor

		#region DrawImageBackground

		/// <summary>
		/// Used to draw text to text area's image background area
		/// </summary>
		/// <param name="drawParams">Draw parameters and current state information</param>
		protected override void DrawImageBackground(ref UIElementDrawParams drawParams)
		{
			UltraTree tree = this.Control as UltraTree;
			if (!tree.IsInFullRowSelectMode)
			{
				base.DrawImageBackground(ref drawParams);
			}
		}
		#endregion DrawImageBackground        
	}

}
