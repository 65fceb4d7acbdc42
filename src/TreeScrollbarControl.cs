using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// The tree's two scroll bars: their places, their ranges from the host, and their scrolling,
	/// which the host carries out in OnScroll.
	/// </summary>
	internal class TreeScrollbarControl
	{
		private IScrollbarHost host;
		private ScrollBarInfo verticalScroll = new ScrollBarInfo( Orientation.Vertical );
		private ScrollBarInfo horizontalScroll = new ScrollBarInfo( Orientation.Horizontal );

		internal TreeScrollbarControl( IScrollbarHost host )
		{
			this.host = host;
			this.verticalScroll.Scroll += new ScrollEventHandler( this.OnVerticalScroll );
			this.horizontalScroll.Scroll += new ScrollEventHandler( this.OnHorizontalScroll );
		}

		internal ScrollBarInfo VerticalScroll
		{
			get { return this.verticalScroll; }
		}

		internal ScrollBarInfo HorizontalScroll
		{
			get { return this.horizontalScroll; }
		}

		/// <summary>
		/// Along the right edge inside the borders, above the horizontal scroll bar when it shows.
		/// </summary>
		internal Rectangle VScrollRect
		{
			get
			{
				Rectangle rect = this.host.RectInsideBorders;
				int width = SystemInformation.VerticalScrollBarWidth;
				int height = rect.Height;

				if ( this.host.IsScrollbarVisible( ScrollBarType.horizontal ) )
					height -= SystemInformation.HorizontalScrollBarHeight;

				return new Rectangle( rect.Right - width, rect.Top, width, height );
			}
		}

		/// <summary>
		/// Along the bottom edge inside the borders, left of the vertical scroll bar when it shows.
		/// </summary>
		internal Rectangle HScrollRect
		{
			get
			{
				Rectangle rect = this.host.RectInsideBorders;
				int height = SystemInformation.HorizontalScrollBarHeight;
				int width = rect.Width;

				if ( this.host.IsScrollbarVisible( ScrollBarType.vertical ) )
					width -= SystemInformation.VerticalScrollBarWidth;

				return new Rectangle( rect.Left, rect.Bottom - height, width, height );
			}
		}

		/// <summary>
		/// True when both scroll bars show, leaving a corner between them.
		/// </summary>
		internal bool ShowIntersectionElement
		{
			get
			{
				return this.host.IsScrollbarVisible( ScrollBarType.vertical ) &&
					this.host.IsScrollbarVisible( ScrollBarType.horizontal );
			}
		}

		internal Rectangle IntersectionElementRect
		{
			get
			{
				Rectangle rect = this.host.RectInsideBorders;
				int width = SystemInformation.VerticalScrollBarWidth;
				int height = SystemInformation.HorizontalScrollBarHeight;

				return new Rectangle( rect.Right - width, rect.Bottom - height, width, height );
			}
		}

		/// <summary>
		/// The horizontal scroll offset in pixels; setting it scrolls.
		/// </summary>
		internal int HScrollPosition
		{
			get { return this.horizontalScroll.Value; }
			set { this.ProcessScroll( ScrollBarType.horizontal, new ScrollEventArgs( ScrollEventType.ThumbPosition, value ) ); }
		}

		/// <summary>
		/// Takes the ranges and steps of both scroll bars from the host.
		/// </summary>
		internal void Initialize()
		{
			this.verticalScroll.Maximum = this.host.GetScrollMaximum( ScrollBarType.vertical );
			this.verticalScroll.LargeChange = this.host.GetScrollLargeChange( ScrollBarType.vertical );
			this.verticalScroll.SmallChange = this.host.GetScrollSmallChange( ScrollBarType.vertical );
			this.horizontalScroll.Maximum = this.host.GetScrollMaximum( ScrollBarType.horizontal );
			this.horizontalScroll.LargeChange = this.host.GetScrollLargeChange( ScrollBarType.horizontal );
			this.horizontalScroll.SmallChange = this.host.GetScrollSmallChange( ScrollBarType.horizontal );
		}

		/// <summary>
		/// Scrolls vertically to the event's NewValue, as the host allows.
		/// </summary>
		internal void ProcessScroll( ScrollEventArgs e )
		{
			this.ProcessScroll( ScrollBarType.vertical, e );
		}

		private void ProcessScroll( ScrollBarType type, ScrollEventArgs e )
		{
			int position = e.NewValue;

			this.host.OnScroll( type, e, ref position );

			if ( ScrollBarType.vertical == type )
				this.verticalScroll.Value = position;
			else
				this.horizontalScroll.Value = position;
		}

		private void OnVerticalScroll( object sender, ScrollEventArgs e )
		{
			this.ProcessScroll( ScrollBarType.vertical, e );
		}

		private void OnHorizontalScroll( object sender, ScrollEventArgs e )
		{
			this.ProcessScroll( ScrollBarType.horizontal, e );
		}
	}

	/// <summary>
	/// The tip that shows the whole text of a node that is cut off.
	/// </summary>
	internal class TreeToolTip : IDisposable
	{
		private Control owner;
		private ToolTip toolTip = new ToolTip();
		private string toolTipText = "";

		internal TreeToolTip( Control owner )
		{
			this.owner = owner;
		}

		internal string ToolTipText
		{
			get { return this.toolTipText; }
			set { this.toolTipText = value; }
		}

		/// <summary>
		/// Shows the text at the screen location.
		/// </summary>
		internal void Show( Point location )
		{
			this.toolTip.Show( this.toolTipText, this.owner, this.owner.PointToClient( location ) );
		}

		internal void Hide()
		{
			this.toolTip.Hide( this.owner );
		}

		public void Dispose()
		{
			this.toolTip.Dispose();
		}
	}
}
