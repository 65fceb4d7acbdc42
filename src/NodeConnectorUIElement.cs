#region Namespace Imports

using Infragistics.Win;
using System.Windows.Forms;
using System.Drawing;

#endregion

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// The UIElement class for the connector lines between the nodes.
    /// </summary>
	public class NodeConnectorUIElement : UIElement
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">Parent UIElement</param>
		public NodeConnectorUIElement( UIElement parent ) : base( parent )
		{
		}

		/// <summary>
		/// This does the implementation to get the AppearanceData properties set.
		/// </summary>
		/// <param name="appearance">AppearanceData to set properties on</param>
		/// <param name="requestedProps">Flags to specify which properties are 
		/// being requested. Note that even if a property is not requested,
		/// it still needs to be set if it is involved in a property alias for
		/// a requested property.</param>
		/// <remarks>
		/// <para>If override is called and no properties are set on the AppearanceData object, 
		/// it will be initialized with the control's appearance before the override is called.</para>
		/// </remarks>
		protected override void InitAppearance(	ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// Only the border color is set, because DrawForeground draws the connector with the
			// border color alone.
			appearance.BorderColor = this.TreeControl.NodeConnectorColor;
		}

		/// <summary>
		/// Draws the background of this element
		/// </summary>
		/// <param name="drawParams">Struct that contains the parameters necessary 
		/// for drawing</param>
		protected override void DrawBackColor(  ref UIElementDrawParams drawParams )
		{
		}

		/// <summary>
		/// Draws the background image of this element
		/// </summary>
		/// <param name="drawParams">Struct that contains the parameters necessary 
		/// for drawing</param>
		protected override void DrawImageBackground( ref UIElementDrawParams drawParams )
		{
		}

        /// <summary>
        /// Draws the foreground of this element
        /// </summary>
        /// <param name="drawParams">Struct that contains the parameters necessary for drawing</param>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			// Skips painting when this element lies outside the region being repainted.
			if (!drawParams.InvalidRect.IntersectsWith(this.rectValue))
				return;
			
			Rectangle lineRect = this.rectValue;
			// Centers a one-pixel-wide strip horizontally in the element. For Left 10 and Right 30
			// the line goes at X 20.
			lineRect.X = (lineRect.Left + lineRect.Right) / 2;
			lineRect.Width = 1;
			// One extra pixel of height, likely so that the lines of vertically adjacent
			// connectors meet without a gap.
			lineRect.Height += 1;
			
			Border3DSide borders = Border3DSide.Left;
			UIElementBorderStyle borderStyle = this.TreeControl.NodeConnectorBorderStyle;
			switch ( borderStyle )
			{
				case UIElementBorderStyle.Dotted :
				case UIElementBorderStyle.Dashed :
				case UIElementBorderStyle.Solid :
				case UIElementBorderStyle.Inset :
				case UIElementBorderStyle.Raised :
					break;
				// The soft styles draw on two sides, so the strip widens to two pixels. RaisedSoft
				// also shifts left by one to stay centered on the same midpoint.
				case UIElementBorderStyle.InsetSoft :
					lineRect.Width++;
					borders |= Border3DSide.Right;
					break;
				case UIElementBorderStyle.RaisedSoft :
					lineRect.X--;
					lineRect.Width++;
					borders |= Border3DSide.Right;
					break;
			}
			
			// Only the left edge, or left and right for the soft styles, of the one- or two-pixel
			// strip is drawn, so the connector shows up as a vertical line rather than a box.
			drawParams.DrawBorders( borderStyle, borders, drawParams.AppearanceData.BorderColor,
				lineRect, drawParams.InvalidRect );
		}

        /// <summary>
        /// Returns the tree control associated with the connector.
        /// </summary>
        public UltraTree TreeControl
		{
			get 
			{
				// Resolves the owning tree from the element's context. It is null if no UltraTree
				// is in the context chain.
				return (UltraTree)this.GetContext( typeof( UltraTree ) );
			}
		}
	}
}
