// Stand-in for the outside base library: the element tree that lays out, draws and hit-tests a
// control, and the draw parameters. Written from the tree's own callers; it is not the original
// library.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// The child elements of an element, in drawing order.
	/// </summary>
	public class UIElementsCollection : ReadOnlyCollectionBase
	{
		/// <summary>
		/// Appends an element.
		/// </summary>
		public void Add( UIElement element )
		{
			this.InnerList.Add( element );
		}

		/// <summary>
		/// The element at the index.
		/// </summary>
		public UIElement this[ int index ]
		{
			get { return (UIElement)this.InnerList[ index ]; }
		}

		internal void RemoveAt( int index )
		{
			this.InnerList.RemoveAt( index );
		}
	}

	/// <summary>
	/// What an element draws with: the graphics, its resolved appearance and the area to repaint.
	/// </summary>
	public struct UIElementDrawParams
	{
		private Graphics graphics;
		private UIElement element;
		private AppearanceData appearanceData;
		private Rectangle invalidRect;

		internal UIElementDrawParams( Graphics graphics, UIElement element, AppearanceData appearanceData, Rectangle invalidRect )
		{
			this.graphics = graphics;
			this.element = element;
			this.appearanceData = appearanceData;
			this.invalidRect = invalidRect;
		}

		/// <summary>The graphics to draw on.</summary>
		public Graphics Graphics { get { return this.graphics; } }

		/// <summary>The element being drawn.</summary>
		public UIElement Element { get { return this.element; } }

		/// <summary>The element's resolved appearance.</summary>
		public AppearanceData AppearanceData { get { return this.appearanceData; } }

		/// <summary>The area being repainted.</summary>
		public Rectangle InvalidRect { get { return this.invalidRect; } }

		/// <summary>
		/// Draws the given sides of rect in the border style; lines use borderColor, 3D styles the
		/// system colors.
		/// </summary>
		public void DrawBorders( UIElementBorderStyle borderStyle, Border3DSide sides, Color borderColor, Rectangle rect, Rectangle invalidRect )
		{
			if ( rect.Width <= 0 || rect.Height <= 0 || !rect.IntersectsWith( invalidRect ) )
				return;

			switch ( borderStyle )
			{
				case UIElementBorderStyle.Solid:
				case UIElementBorderStyle.Dotted:
				case UIElementBorderStyle.Dashed:
					using ( Pen pen = new Pen( borderColor.IsEmpty ? SystemColors.ControlDark : borderColor ) )
					{
						if ( UIElementBorderStyle.Dotted == borderStyle )
							pen.DashStyle = DashStyle.Dot;
						else if ( UIElementBorderStyle.Dashed == borderStyle )
							pen.DashStyle = DashStyle.Dash;

						int right = rect.Right - 1;
						int bottom = rect.Bottom - 1;

						if ( 0 != ( sides & Border3DSide.Left ) )
							this.graphics.DrawLine( pen, rect.Left, rect.Top, rect.Left, bottom );
						if ( 0 != ( sides & Border3DSide.Top ) )
							this.graphics.DrawLine( pen, rect.Left, rect.Top, right, rect.Top );
						if ( 0 != ( sides & Border3DSide.Right ) )
							this.graphics.DrawLine( pen, right, rect.Top, right, bottom );
						if ( 0 != ( sides & Border3DSide.Bottom ) )
							this.graphics.DrawLine( pen, rect.Left, bottom, right, bottom );
					}
					break;
				case UIElementBorderStyle.Inset:
					ControlPaint.DrawBorder3D( this.graphics, rect, Border3DStyle.Sunken, sides );
					break;
				case UIElementBorderStyle.Raised:
					ControlPaint.DrawBorder3D( this.graphics, rect, Border3DStyle.Raised, sides );
					break;
				case UIElementBorderStyle.InsetSoft:
					ControlPaint.DrawBorder3D( this.graphics, rect, Border3DStyle.SunkenOuter, sides );
					break;
				case UIElementBorderStyle.RaisedSoft:
					ControlPaint.DrawBorder3D( this.graphics, rect, Border3DStyle.RaisedInner, sides );
					break;
			}
		}
	}

	/// <summary>
	/// One rectangle of a control's element tree: it positions its children on demand, draws itself
	/// and takes the mouse.
	/// </summary>
	public class UIElement
	{
		private UIElement parent;
		private object primaryContext;
		private bool childElementsDirty = true;

		/// <summary>
		/// The child elements; set to null to have the next ChildElements read start a new collection.
		/// </summary>
		protected UIElementsCollection childElementsCollection;

		/// <summary>
		/// The element's rectangle in client coordinates.
		/// </summary>
		protected Rectangle rectValue;

		/// <summary>
		/// Creates an element under the parent.
		/// </summary>
		protected UIElement( UIElement parent )
		{
			this.parent = parent;
		}

		#region Tree

		/// <summary>The parent element.</summary>
		public UIElement Parent
		{
			get { return this.parent; }
		}

		/// <summary>The object this element stands for; GetContext finds it.</summary>
		public object PrimaryContext
		{
			get { return this.primaryContext; }
			set { this.primaryContext = value; }
		}

		/// <summary>The root element, the one that is joined to the control.</summary>
		public ControlUIElementBase ControlElement
		{
			get
			{
				UIElement element = this;

				while ( null != element.parent )
					element = element.parent;

				return element as ControlUIElementBase;
			}
		}

		/// <summary>The control that the element tree belongs to.</summary>
		public Control Control
		{
			get
			{
				ControlUIElementBase root = this.ControlElement;
				return null == root ? null : root.control;
			}
		}

		/// <summary>
		/// The element's rectangle; a new rectangle makes the children be positioned again.
		/// </summary>
		public Rectangle Rect
		{
			get { return this.rectValue; }
			set
			{
				if ( value != this.rectValue )
				{
					this.rectValue = value;
					this.childElementsDirty = true;
				}
			}
		}

		/// <summary>The rectangle less the border.</summary>
		public Rectangle RectInsideBorders
		{
			get
			{
				Rectangle rect = this.rectValue;
				int width = BorderWidth( this.BorderStyle );
				rect.Inflate( -width, -width );
				return rect;
			}
		}

		private static int BorderWidth( UIElementBorderStyle borderStyle )
		{
			switch ( borderStyle )
			{
				case UIElementBorderStyle.Default:
				case UIElementBorderStyle.None:
					return 0;
				case UIElementBorderStyle.Inset:
				case UIElementBorderStyle.Raised:
					return 2;
				default:
					return 1;
			}
		}

		/// <summary>The child elements.</summary>
		public UIElementsCollection ChildElements
		{
			get
			{
				if ( null == this.childElementsCollection )
					this.childElementsCollection = new UIElementsCollection();

				return this.childElementsCollection;
			}
		}

		/// <summary>The border drawn round the element.</summary>
		public virtual UIElementBorderStyle BorderStyle
		{
			get { return UIElementBorderStyle.None; }
		}

		/// <summary>Whether the element takes the mouse; by default as its parent, or its control.</summary>
		public virtual bool Enabled
		{
			get
			{
				if ( null != this.parent )
					return this.parent.Enabled;

				return null == this.Control || this.Control.Enabled;
			}
		}

		/// <summary>
		/// Returns the nearest context of the type, from this element's PrimaryContext up through its
		/// ancestors.
		/// </summary>
		public object GetContext( Type type )
		{
			for ( UIElement element = this; null != element; element = element.parent )
			{
				if ( null != element.primaryContext && type.IsInstanceOfType( element.primaryContext ) )
					return element.primaryContext;
			}

			return null;
		}

		/// <summary>Returns the nearest ancestor of the type.</summary>
		public UIElement GetAncestor( Type type )
		{
			for ( UIElement element = this.parent; null != element; element = element.parent )
			{
				if ( type.IsInstanceOfType( element ) )
					return element;
			}

			return null;
		}

		/// <summary>Returns the first descendant of the type.</summary>
		public UIElement GetDescendant( Type type )
		{
			return this.GetDescendant( type, null );
		}

		/// <summary>
		/// Returns the first descendant of the type whose contexts include each given context; the
		/// search enters only the elements whose ContinueDescendantSearch agrees.
		/// </summary>
		public UIElement GetDescendant( Type type, object[] contexts )
		{
			if ( null == this.childElementsCollection )
				return null;

			foreach ( UIElement child in this.childElementsCollection )
			{
				if ( type.IsInstanceOfType( child ) && child.HasContexts( contexts ) )
					return child;

				if ( child.ContinueDescendantSearch( type, contexts ) )
				{
					UIElement found = child.GetDescendant( type, contexts );

					if ( null != found )
						return found;
				}
			}

			return null;
		}

		private bool HasContexts( object[] contexts )
		{
			if ( null != contexts )
			{
				foreach ( object context in contexts )
				{
					if ( null != context && context != this.GetContext( context.GetType() ) )
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Whether GetDescendant looks inside this element for the type and contexts.
		/// </summary>
		protected internal virtual bool ContinueDescendantSearch( Type type, object[] contexts )
		{
			return true;
		}

		/// <summary>
		/// Takes the first element of exactly the type out of the collection, for reuse, or returns
		/// null.
		/// </summary>
		public static UIElement ExtractExistingElement( UIElementsCollection elements, Type type, bool ignoreContext )
		{
			if ( null == elements )
				return null;

			for ( int i = 0; i < elements.Count; i++ )
			{
				if ( elements[i].GetType() == type )
				{
					UIElement element = elements[i];
					elements.RemoveAt( i );
					return element;
				}
			}

			return null;
		}

		/// <summary>Returns the deepest element at the point, or null.</summary>
		public UIElement ElementFromPoint( Point point )
		{
			if ( !this.rectValue.Contains( point ) )
				return null;

			if ( null != this.childElementsCollection )
			{
				for ( int i = this.childElementsCollection.Count - 1; i >= 0; i-- )
				{
					UIElement found = this.childElementsCollection[i].ElementFromPoint( point );

					if ( null != found )
						return found;
				}
			}

			return this;
		}

		#endregion Tree

		#region Layout

		/// <summary>Marks the children to be positioned again and repaints.</summary>
		public void DirtyChildElements()
		{
			this.DirtyChildElements( true );
		}

		/// <summary>Marks the children to be positioned again, repainting if asked.</summary>
		public void DirtyChildElements( bool invalidate )
		{
			this.childElementsDirty = true;

			if ( invalidate )
				this.Invalidate();
		}

		/// <summary>Repaints the element's rectangle.</summary>
		public void Invalidate()
		{
			Control control = this.Control;

			if ( null != control )
				control.Invalidate( this.rectValue );
		}

		/// <summary>
		/// Positions the children if they are marked, and verifies the children in turn; children of
		/// a positioned element are positioned too.
		/// </summary>
		public void VerifyChildElements()
		{
			if ( this.childElementsDirty )
			{
				this.childElementsDirty = false;
				this.PositionChildElements();

				if ( null != this.childElementsCollection )
				{
					foreach ( UIElement child in this.childElementsCollection )
						child.childElementsDirty = true;
				}
			}

			if ( null != this.childElementsCollection )
			{
				foreach ( UIElement child in this.childElementsCollection )
					child.VerifyChildElements();
			}
		}

		/// <summary>Creates and places the child elements.</summary>
		protected internal virtual void PositionChildElements()
		{
		}

		#endregion Layout

		#region Drawing

		/// <summary>
		/// Fills in the appearance that the element draws with; by default the parent's.
		/// </summary>
		protected internal virtual void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( null != this.parent )
				this.parent.InitAppearance( ref appearance, ref requestedProps );
		}

		/// <summary>Whether DrawBackColor is called.</summary>
		protected internal virtual bool DrawsBackColor
		{
			get { return true; }
		}

		/// <summary>Whether the focus rectangle is drawn while the control has focus.</summary>
		protected internal virtual bool DrawsFocusRect
		{
			get { return false; }
		}

		/// <summary>Whether the children are drawn clipped to this element.</summary>
		protected internal virtual bool ClipChildren
		{
			get { return false; }
		}

		/// <summary>Fills the element with the back color.</summary>
		protected internal virtual void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			Color color = drawParams.AppearanceData.BackColor;

			if ( color.IsEmpty || Color.Transparent == color )
				return;

			using ( SolidBrush brush = new SolidBrush( color ) )
				drawParams.Graphics.FillRectangle( brush, this.rectValue );
		}

		/// <summary>Draws the background image stretched over the element.</summary>
		protected internal virtual void DrawImageBackground( ref UIElementDrawParams drawParams )
		{
			Image image = drawParams.AppearanceData.ImageBackground;

			if ( null != image )
				drawParams.Graphics.DrawImage( image, this.rectValue );
		}

		/// <summary>Draws what the element shows in front of its background.</summary>
		protected internal virtual void DrawForeground( ref UIElementDrawParams drawParams )
		{
		}

		/// <summary>Draws the focus rectangle.</summary>
		protected internal virtual void DrawFocus( ref UIElementDrawParams drawParams )
		{
			ControlPaint.DrawFocusRectangle( drawParams.Graphics, this.rectValue );
		}

		internal void Draw( Graphics graphics, Rectangle invalidRect )
		{
			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.AllRender;
			this.InitAppearance( ref appearance, ref flags );

			UIElementDrawParams drawParams = new UIElementDrawParams( graphics, this, appearance, invalidRect );

			if ( this.rectValue.IntersectsWith( invalidRect ) )
			{
				if ( this.DrawsBackColor )
					this.DrawBackColor( ref drawParams );

				this.DrawImageBackground( ref drawParams );

				UIElementBorderStyle borderStyle = this.BorderStyle;

				if ( UIElementBorderStyle.None != borderStyle && UIElementBorderStyle.Default != borderStyle )
					drawParams.DrawBorders( borderStyle, Border3DSide.All, appearance.BorderColor, this.rectValue, invalidRect );

				this.DrawForeground( ref drawParams );
			}

			if ( null != this.childElementsCollection )
			{
				Region clip = null;

				if ( this.ClipChildren )
				{
					clip = graphics.Clip;
					graphics.IntersectClip( this.RectInsideBorders );
				}

				foreach ( UIElement child in this.childElementsCollection )
					child.Draw( graphics, invalidRect );

				if ( null != clip )
					graphics.Clip = clip;
			}

			if ( this.DrawsFocusRect && null != this.Control && this.Control.ContainsFocus )
				this.DrawFocus( ref drawParams );
		}

		#endregion Drawing

		#region Mouse

		/// <summary>Called when the mouse enters the element.</summary>
		protected internal virtual void OnMouseEnter()
		{
		}

		/// <summary>Called when the mouse leaves the element.</summary>
		protected internal virtual void OnMouseLeave()
		{
		}

		/// <summary>
		/// Called when a button is pressed over the element; returns true when handled, otherwise the
		/// parent is asked next. Setting captureMouseForElement sends the following moves and the
		/// release to that element.
		/// </summary>
		protected internal virtual bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			return false;
		}

		/// <summary>Called on the element that captured the mouse when the mouse moves.</summary>
		protected internal virtual void OnMouseMove( MouseEventArgs e )
		{
		}

		/// <summary>Called on the element that captured the mouse when the button is released.</summary>
		protected internal virtual void OnMouseUp( MouseEventArgs e )
		{
		}

		/// <summary>Called when the left button is pressed and released over the element.</summary>
		protected internal virtual void OnClick()
		{
		}

		/// <summary>Called on a double-click; by default the parent handles it.</summary>
		protected internal virtual void OnDoubleClick( bool adjustableArea )
		{
			if ( null != this.parent && this.parent.Enabled )
				this.parent.OnDoubleClick( adjustableArea );
		}

		#endregion Mouse
	}
}
