// Stand-in for the outside base library: the root element that joins an element tree to its
// control (paint, mouse, keys), the key mappings, and the image, text and option button elements.
// Written from the tree's own callers; it is not the original library.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// The mouse message that OnPreMouseDown receives.
	/// </summary>
	public struct MouseMessageInfo
	{
		private MouseEventArgs mouseEventArgs;

		internal MouseMessageInfo( MouseEventArgs mouseEventArgs )
		{
			this.mouseEventArgs = mouseEventArgs;
		}

		/// <summary>The mouse event.</summary>
		public MouseEventArgs MouseEventArgs
		{
			get { return this.mouseEventArgs; }
		}
	}

	/// <summary>
	/// Modifier keys of a key mapping.
	/// </summary>
	[Flags]
	public enum SpecialKeys
	{
		/// <summary>None.</summary>
		None = 0,
		/// <summary>Shift.</summary>
		Shift = 1,
		/// <summary>Ctrl.</summary>
		Ctrl = 2,
		/// <summary>Alt.</summary>
		Alt = 4,
		/// <summary>Any modifier.</summary>
		All = 7
	}

	/// <summary>
	/// Maps a key, in the control states and with the modifiers it allows, to an action.
	/// </summary>
	public class KeyActionMappingBase
	{
		private Keys keyCode;
		private Enum actionCode;
		private long stateDisallowed;
		private long stateRequired;
		private SpecialKeys specialKeysDisallowed;
		private SpecialKeys specialKeysRequired;

		/// <summary>
		/// Creates a mapping: the action runs for the key when no disallowed and every required state
		/// bit is set, and no disallowed and every required modifier is down.
		/// </summary>
		public KeyActionMappingBase( Keys keyCode, Enum actionCode, long stateDisallowed, long stateRequired, SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired )
		{
			this.keyCode = keyCode;
			this.actionCode = actionCode;
			this.stateDisallowed = stateDisallowed;
			this.stateRequired = stateRequired;
			this.specialKeysDisallowed = specialKeysDisallowed;
			this.specialKeysRequired = specialKeysRequired;
		}

		/// <summary>The key.</summary>
		public Keys KeyCode { get { return this.keyCode; } }

		/// <summary>The action.</summary>
		public Enum ActionCode { get { return this.actionCode; } }

		internal bool Matches( Keys key, SpecialKeys special, long state )
		{
			return key == this.keyCode &&
				0 == ( special & this.specialKeysDisallowed ) &&
				this.specialKeysRequired == ( special & this.specialKeysRequired ) &&
				0 == ( state & this.stateDisallowed ) &&
				this.stateRequired == ( state & this.stateRequired );
		}
	}

	/// <summary>
	/// The key mappings of a control.
	/// </summary>
	public class KeyActionMappingsBase : ReadOnlyCollectionBase
	{
		/// <summary>Appends a mapping.</summary>
		public void Add( KeyActionMappingBase mapping )
		{
			this.InnerList.Add( mapping );
		}

		/// <summary>The mapping at the index.</summary>
		public KeyActionMappingBase this[ int index ]
		{
			get { return (KeyActionMappingBase)this.InnerList[ index ]; }
		}
	}

	/// <summary>
	/// The root element of a control: it takes the control's paint, mouse and key events and hands
	/// them to the elements.
	/// </summary>
	public abstract class ControlUIElementBase : UIElement
	{
		internal Control control;
		private UIElement hotElement;
		private object hotContext;
		private UIElement captureElement;
		private UIElement mouseDownElement;
		private bool panning;
		private Point panOrigin;

		/// <summary>
		/// Creates the root element of the control; owner becomes the element's PrimaryContext.
		/// </summary>
		protected ControlUIElementBase( Control control, object owner ) : base( null )
		{
			this.control = control;
			this.PrimaryContext = owner;
			this.rectValue = control.ClientRectangle;

			control.Paint += new PaintEventHandler( this.OnControlPaint );
			control.Resize += new EventHandler( this.OnControlResize );
			control.MouseDown += new MouseEventHandler( this.OnControlMouseDown );
			control.MouseUp += new MouseEventHandler( this.OnControlMouseUp );
			control.MouseMove += new MouseEventHandler( this.OnControlMouseMove );
			control.MouseLeave += new EventHandler( this.OnControlMouseLeave );
			control.MouseDoubleClick += new MouseEventHandler( this.OnControlMouseDoubleClick );
			control.KeyDown += new KeyEventHandler( this.OnControlKeyDown );
			control.FontChanged += new EventHandler( this.OnControlFontChanged );
		}

		#region Overridables

		/// <summary>
		/// Called before a mouse down reaches the elements; returning true cancels it.
		/// </summary>
		protected virtual bool OnPreMouseDown( ref MouseMessageInfo msgInfo )
		{
			return false;
		}

		/// <summary>The key mappings that key presses are looked up in.</summary>
		protected abstract KeyActionMappingsBase KeyActionMappings { get; }

		/// <summary>Performs a mapped action; returns true when it was performed.</summary>
		protected virtual bool PerformKeyAction( Enum actionCode, bool shiftKeyDown, bool ctlKeyDown )
		{
			return false;
		}

		/// <summary>The state bits that the key mappings are matched against.</summary>
		protected virtual long CurrentState
		{
			get { return 0; }
		}

		/// <summary>Called when the control's font changes.</summary>
		protected virtual void OnFontChanged()
		{
			this.DirtyChildElements();
		}

		/// <summary>Whether the middle button pans vertically.</summary>
		protected virtual bool SupportsVerticalMousePanning
		{
			get { return false; }
		}

		/// <summary>Whether the middle button pans horizontally.</summary>
		protected virtual bool SupportsHorizontalMousePanning
		{
			get { return false; }
		}

		/// <summary>Called while panning horizontally, with the distance moved.</summary>
		protected virtual void OnMousePanHorizontal( int delta )
		{
		}

		/// <summary>Called while panning vertically, with the distance moved.</summary>
		protected virtual void OnMousePanVertical( int delta )
		{
		}

		#endregion Overridables

		#region Control events

		private void Verify()
		{
			this.Rect = this.control.ClientRectangle;
			this.VerifyChildElements();
		}

		private void OnControlPaint( object sender, PaintEventArgs e )
		{
			this.Verify();
			this.Draw( e.Graphics, e.ClipRectangle );
		}

		private void OnControlResize( object sender, EventArgs e )
		{
			this.Rect = this.control.ClientRectangle;
			this.control.Invalidate();
		}

		private void OnControlFontChanged( object sender, EventArgs e )
		{
			this.OnFontChanged();
		}

		private void OnControlMouseDown( object sender, MouseEventArgs e )
		{
			this.Verify();

			MouseMessageInfo info = new MouseMessageInfo( e );

			if ( this.OnPreMouseDown( ref info ) )
				return;

			if ( MouseButtons.Middle == e.Button &&
				( this.SupportsVerticalMousePanning || this.SupportsHorizontalMousePanning ) )
			{
				this.panning = true;
				this.panOrigin = e.Location;
				return;
			}

			UIElement element = this.ElementFromPoint( e.Location );
			UIElement capture = null;

			this.mouseDownElement = element;

			// The press goes to the deepest element first and up through its parents until one
			// handles it.
			for ( ; null != element; element = element.Parent )
			{
				if ( element.Enabled && element.OnMouseDown( e, false, ref capture ) )
					break;
			}

			this.captureElement = capture;
		}

		private void OnControlMouseUp( object sender, MouseEventArgs e )
		{
			if ( this.panning )
			{
				this.panning = false;
				return;
			}

			if ( null != this.captureElement )
			{
				UIElement capture = this.captureElement;
				this.captureElement = null;
				capture.OnMouseUp( e );
			}

			UIElement down = this.mouseDownElement;
			this.mouseDownElement = null;

			if ( null != down && MouseButtons.Left == e.Button && down.Rect.Contains( e.Location ) && down.Enabled )
				down.OnClick();
		}

		private void OnControlMouseMove( object sender, MouseEventArgs e )
		{
			if ( this.panning )
			{
				this.Pan( e.Location );
				return;
			}

			if ( null != this.captureElement )
			{
				this.captureElement.OnMouseMove( e );
				return;
			}

			this.Verify();
			this.SetHotElement( this.ElementFromPoint( e.Location ) );
		}

		private void OnControlMouseLeave( object sender, EventArgs e )
		{
			// A window over the control, such as a tip, takes the pointer without it leaving.
			if ( this.control.ClientRectangle.Contains( this.control.PointToClient( Control.MousePosition ) ) )
				return;

			this.SetHotElement( null );
		}

		private void OnControlMouseDoubleClick( object sender, MouseEventArgs e )
		{
			this.Verify();

			UIElement element = this.ElementFromPoint( e.Location );

			if ( null != element && element.Enabled )
				element.OnDoubleClick( false );
		}

		private void OnControlKeyDown( object sender, KeyEventArgs e )
		{
			if ( e.Handled )
				return;

			SpecialKeys special = SpecialKeys.None;

			if ( e.Shift )
				special |= SpecialKeys.Shift;
			if ( e.Control )
				special |= SpecialKeys.Ctrl;
			if ( e.Alt )
				special |= SpecialKeys.Alt;

			long state = this.CurrentState;

			// The first mapping that matches the key, the modifiers and the state, and whose action
			// is performed, handles the key.
			foreach ( KeyActionMappingBase mapping in this.KeyActionMappings )
			{
				if ( mapping.Matches( e.KeyCode, special, state ) &&
					this.PerformKeyAction( mapping.ActionCode, e.Shift, e.Control ) )
				{
					e.Handled = true;
					break;
				}
			}
		}

		#endregion Control events

		private void Pan( Point point )
		{
			int deltaY = point.Y - this.panOrigin.Y;
			int deltaX = point.X - this.panOrigin.X;

			if ( Math.Abs( deltaY ) >= 12 && this.SupportsVerticalMousePanning )
			{
				this.OnMousePanVertical( deltaY );
				this.panOrigin.Y = point.Y;
			}

			if ( 0 != deltaX && this.SupportsHorizontalMousePanning )
			{
				this.OnMousePanHorizontal( deltaX );
				this.panOrigin.X = point.X;
			}
		}

		/// <summary>
		/// Sends OnMouseLeave to the elements that the mouse left and OnMouseEnter to those it entered.
		/// An element laid out again for another object, as rows are after a scroll, is left in full.
		/// </summary>
		private void SetHotElement( UIElement element )
		{
			if ( null != this.hotElement && this.hotContext != this.hotElement.GetContext( typeof( object ) ) )
			{
				for ( UIElement left = this.hotElement; null != left; left = left.Parent )
					left.OnMouseLeave();

				this.hotElement = null;
			}

			if ( element == this.hotElement )
				return;

			UIElement old = this.hotElement;
			this.hotElement = element;
			this.hotContext = null == element ? null : element.GetContext( typeof( object ) );

			for ( UIElement left = old; null != left && !IsSelfOrAncestor( left, element ); left = left.Parent )
				left.OnMouseLeave();

			ArrayList entered = new ArrayList();

			for ( UIElement enter = element; null != enter && !IsSelfOrAncestor( enter, old ); enter = enter.Parent )
				entered.Insert( 0, enter );

			foreach ( UIElement enter in entered )
				enter.OnMouseEnter();
		}

		private static bool IsSelfOrAncestor( UIElement element, UIElement of )
		{
			for ( ; null != of; of = of.Parent )
			{
				if ( of == element )
					return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Draws an image.
	/// </summary>
	public class ImageUIElement : UIElement
	{
		private Image image;
		private bool scaled;

		/// <summary>Creates the element for the image.</summary>
		public ImageUIElement( UIElement parent, Image image ) : base( parent )
		{
			this.image = image;
		}

		/// <summary>The image.</summary>
		public Image Image
		{
			get { return this.image; }
			set { this.image = value; }
		}

		/// <summary>Whether the image is stretched to the element.</summary>
		public bool Scaled
		{
			get { return this.scaled; }
			set { this.scaled = value; }
		}

		/// <summary>Images draw no background.</summary>
		protected internal override bool DrawsBackColor
		{
			get { return false; }
		}

		/// <summary>Images draw no background image.</summary>
		protected internal override void DrawImageBackground( ref UIElementDrawParams drawParams )
		{
		}

		/// <summary>Draws the image.</summary>
		protected internal override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			if ( null == this.image )
				return;

			if ( this.scaled )
				drawParams.Graphics.DrawImage( this.image, this.rectValue );
			else
				drawParams.Graphics.DrawImageUnscaledAndClipped( this.image, this.rectValue );
		}
	}

	/// <summary>
	/// Draws a text with the element's appearance.
	/// </summary>
	public class TextUIElement : UIElement
	{
		private string text;
		private HAlign textHAlign;
		private VAlign textVAlign;

		/// <summary>Creates the element for the text.</summary>
		public TextUIElement( UIElement parent, string text ) : base( parent )
		{
			this.text = text;
		}

		/// <summary>The text.</summary>
		public string Text
		{
			get { return this.text; }
			set { this.text = value; }
		}

		/// <summary>Horizontal alignment of the text.</summary>
		public HAlign TextHAlign
		{
			get { return this.textHAlign; }
			set { this.textHAlign = value; }
		}

		/// <summary>Vertical alignment of the text.</summary>
		public VAlign TextVAlign
		{
			get { return this.textVAlign; }
			set { this.textVAlign = value; }
		}

		/// <summary>Draws the text in the appearance's font and fore color, clipped to the element.</summary>
		protected internal override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			if ( null == this.text || null == this.Control )
				return;

			AppearanceData appearance = drawParams.AppearanceData;
			Font font = appearance.CreateFont( this.Control.Font );
			Color color = appearance.ForeColor.IsEmpty ? this.Control.ForeColor : appearance.ForeColor;

			using ( StringFormat format = new StringFormat( StringFormatFlags.NoWrap ) )
			using ( SolidBrush brush = new SolidBrush( color ) )
			{
				format.Alignment = HAlign.Center == this.textHAlign ? StringAlignment.Center :
					HAlign.Right == this.textHAlign ? StringAlignment.Far : StringAlignment.Near;
				format.LineAlignment = VAlign.Top == this.textVAlign ? StringAlignment.Near :
					VAlign.Bottom == this.textVAlign ? StringAlignment.Far : StringAlignment.Center;

				drawParams.Graphics.DrawString( this.text, null != font ? font : this.Control.Font, brush, this.RectInsideBorders, format );
			}

			if ( null != font )
				font.Dispose();
		}
	}

	/// <summary>
	/// Draws an option button glyph; a click checks it.
	/// </summary>
	public class OptionButtonUIElement : UIElement
	{
		private ContentAlignment checkAlign = ContentAlignment.MiddleLeft;
		private CheckState checkState;

		/// <summary>Creates the element.</summary>
		public OptionButtonUIElement( UIElement parent ) : base( parent )
		{
		}

		/// <summary>Where the glyph sits in the element.</summary>
		public ContentAlignment CheckAlign
		{
			get { return this.checkAlign; }
			set { this.checkAlign = value; }
		}

		/// <summary>The state the glyph shows.</summary>
		public CheckState CheckState
		{
			get { return this.checkState; }
			set
			{
				this.checkState = value;
				this.Invalidate();
			}
		}

		/// <summary>Option buttons show the focus rectangle while the control has focus.</summary>
		protected internal override bool DrawsFocusRect
		{
			get { return true; }
		}

		/// <summary>Checks the button.</summary>
		protected internal override void OnClick()
		{
			this.CheckState = CheckState.Checked;
		}

		/// <summary>Draws the glyph.</summary>
		protected internal override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			Rectangle rect = this.rectValue;
			int size = Math.Min( 13, Math.Min( rect.Width, rect.Height ) );

			if ( 0 != ( this.checkAlign & ( ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter ) ) )
				rect.X += ( rect.Width - size ) / 2;
			else if ( 0 != ( this.checkAlign & ( ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight ) ) )
				rect.X = rect.Right - size;

			if ( 0 != ( this.checkAlign & ( ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight ) ) )
				rect.Y += ( rect.Height - size ) / 2;
			else if ( 0 != ( this.checkAlign & ( ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight ) ) )
				rect.Y = rect.Bottom - size;

			ControlPaint.DrawRadioButton( drawParams.Graphics, rect.X, rect.Y, size, size,
				CheckState.Unchecked == this.checkState ? ButtonState.Normal : ButtonState.Checked );
		}
	}
}
