// Stand-in for the outside base library: scroll bar settings and the scroll bar element (arrows,
// track and thumb). Written from the tree's own callers; it is not the original library.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinScrollBar
{
	/// <summary>
	/// The range, steps and position of a scroll bar; scrolling it raises Scroll.
	/// </summary>
	public class ScrollBarInfo
	{
		private Orientation orientation;
		private int minimum = 0;
		private int maximum = 100;
		private int smallChange = 1;
		private int largeChange = 10;
		private int value = 0;

		/// <summary>
		/// Occurs when the user scrolls; a handler may change NewValue, which becomes Value.
		/// </summary>
		public event ScrollEventHandler Scroll;

		/// <summary>Creates the settings of a scroll bar of the orientation.</summary>
		public ScrollBarInfo( Orientation orientation )
		{
			this.orientation = orientation;
		}

		/// <summary>Vertical or horizontal.</summary>
		public Orientation Orientation { get { return this.orientation; } }

		/// <summary>The lowest value.</summary>
		public int Minimum
		{
			get { return this.minimum; }
			set { this.minimum = value; this.Value = this.value; }
		}

		/// <summary>The highest value of the range; the thumb reaches Maximum - LargeChange + 1.</summary>
		public int Maximum
		{
			get { return this.maximum; }
			set { this.maximum = value; this.Value = this.value; }
		}

		/// <summary>The step of the arrows.</summary>
		public int SmallChange
		{
			get { return this.smallChange; }
			set { this.smallChange = value; }
		}

		/// <summary>The step of the track, the size of a page.</summary>
		public int LargeChange
		{
			get { return this.largeChange; }
			set { this.largeChange = Math.Max( 1, value ); this.Value = this.value; }
		}

		/// <summary>The position, kept between Minimum and Maximum - LargeChange + 1.</summary>
		public int Value
		{
			get { return this.value; }
			set { this.value = Math.Max( this.minimum, Math.Min( this.MaxValue, value ) ); }
		}

		internal int MaxValue
		{
			get { return Math.Max( this.minimum, this.maximum - this.largeChange + 1 ); }
		}

		/// <summary>
		/// Raises Scroll for a scroll to newValue, kept in range, and takes the value the handlers
		/// leave in NewValue.
		/// </summary>
		public void PerformScroll( ScrollEventType type, int newValue )
		{
			newValue = Math.Max( this.minimum, Math.Min( this.MaxValue, newValue ) );

			ScrollEventArgs e = new ScrollEventArgs( type, this.value, newValue,
				Orientation.Vertical == this.orientation ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll );

			if ( null != this.Scroll )
				this.Scroll( this, e );

			this.Value = e.NewValue;
		}
	}

	/// <summary>
	/// A scroll bar: arrows step by SmallChange, the track by LargeChange and the thumb drags.
	/// </summary>
	public class ScrollBarUIElement : UIElement
	{
		private ScrollBarInfo scrollInfo;
		private int thumbGrabOffset = -1;

		/// <summary>Creates the element for the scroll bar settings.</summary>
		protected ScrollBarUIElement( UIElement parent, ScrollBarInfo scrollInfo ) : base( parent )
		{
			this.scrollInfo = scrollInfo;
		}

		/// <summary>The scroll bar settings.</summary>
		public ScrollBarInfo ScrollBarInfo
		{
			get { return this.scrollInfo; }
		}

		private bool Vertical
		{
			get { return Orientation.Vertical == this.scrollInfo.Orientation; }
		}

		private int Length
		{
			get { return this.Vertical ? this.rectValue.Height : this.rectValue.Width; }
		}

		private int ArrowLength
		{
			get { return Math.Min( this.Vertical ? this.rectValue.Width : this.rectValue.Height, this.Length / 2 ); }
		}

		private int TrackLength
		{
			get { return this.Length - 2 * this.ArrowLength; }
		}

		private int ThumbLength
		{
			get
			{
				int range = this.scrollInfo.Maximum - this.scrollInfo.Minimum + 1;

				if ( range <= 0 )
					return this.TrackLength;

				return Math.Min( this.TrackLength, Math.Max( 8, this.TrackLength * this.scrollInfo.LargeChange / range ) );
			}
		}

		private int ThumbPosition
		{
			get
			{
				int span = this.scrollInfo.MaxValue - this.scrollInfo.Minimum;

				if ( span <= 0 )
					return this.ArrowLength;

				return this.ArrowLength + ( this.TrackLength - this.ThumbLength ) * ( this.scrollInfo.Value - this.scrollInfo.Minimum ) / span;
			}
		}

		private Rectangle Part( int start, int length )
		{
			Rectangle rect = this.rectValue;

			if ( this.Vertical )
				return new Rectangle( rect.X, rect.Y + start, rect.Width, length );

			return new Rectangle( rect.X + start, rect.Y, length, rect.Height );
		}

		private int PositionOf( MouseEventArgs e )
		{
			return this.Vertical ? e.Y - this.rectValue.Y : e.X - this.rectValue.X;
		}

		private int ValueAt( int thumbPosition )
		{
			int travel = this.TrackLength - this.ThumbLength;
			int span = this.scrollInfo.MaxValue - this.scrollInfo.Minimum;

			if ( travel <= 0 )
				return this.scrollInfo.Minimum;

			return this.scrollInfo.Minimum + ( thumbPosition - this.ArrowLength ) * span / travel;
		}

		/// <summary>The scroll bar draws its own track.</summary>
		protected internal override bool DrawsBackColor
		{
			get { return false; }
		}

		/// <summary>Draws the track, the arrows and the thumb.</summary>
		protected internal override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			Graphics g = drawParams.Graphics;
			int arrow = this.ArrowLength;

			using ( SolidBrush brush = new SolidBrush( SystemColors.ScrollBar ) )
				g.FillRectangle( brush, this.rectValue );

			if ( arrow <= 0 )
				return;

			ControlPaint.DrawScrollButton( g, this.Part( 0, arrow ), this.Vertical ? ScrollButton.Up : ScrollButton.Left, ButtonState.Normal );
			ControlPaint.DrawScrollButton( g, this.Part( this.Length - arrow, arrow ), this.Vertical ? ScrollButton.Down : ScrollButton.Right, ButtonState.Normal );

			if ( this.scrollInfo.MaxValue > this.scrollInfo.Minimum && this.ThumbLength > 0 )
				ControlPaint.DrawButton( g, this.Part( this.ThumbPosition, this.ThumbLength ), ButtonState.Normal );
		}

		/// <summary>Steps on the arrows and the track; grabs the thumb.</summary>
		protected internal override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			int position = this.PositionOf( e );
			int value = this.scrollInfo.Value;

			if ( position < this.ArrowLength )
				this.scrollInfo.PerformScroll( ScrollEventType.SmallDecrement, value - this.scrollInfo.SmallChange );
			else if ( position >= this.Length - this.ArrowLength )
				this.scrollInfo.PerformScroll( ScrollEventType.SmallIncrement, value + this.scrollInfo.SmallChange );
			else if ( position < this.ThumbPosition )
				this.scrollInfo.PerformScroll( ScrollEventType.LargeDecrement, value - this.scrollInfo.LargeChange );
			else if ( position >= this.ThumbPosition + this.ThumbLength )
				this.scrollInfo.PerformScroll( ScrollEventType.LargeIncrement, value + this.scrollInfo.LargeChange );
			else
			{
				this.thumbGrabOffset = position - this.ThumbPosition;
				captureMouseForElement = this;
			}

			this.Invalidate();
			return true;
		}

		/// <summary>Drags the thumb.</summary>
		protected internal override void OnMouseMove( MouseEventArgs e )
		{
			if ( this.thumbGrabOffset < 0 )
				return;

			this.scrollInfo.PerformScroll( ScrollEventType.ThumbTrack, this.ValueAt( this.PositionOf( e ) - this.thumbGrabOffset ) );
			this.Invalidate();
		}

		/// <summary>Drops the thumb.</summary>
		protected internal override void OnMouseUp( MouseEventArgs e )
		{
			if ( this.thumbGrabOffset < 0 )
				return;

			this.scrollInfo.PerformScroll( ScrollEventType.ThumbPosition, this.ValueAt( this.PositionOf( e ) - this.thumbGrabOffset ) );
			this.thumbGrabOffset = -1;
			this.Invalidate();
		}
	}
}
