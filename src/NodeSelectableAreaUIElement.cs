using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// The selectable area of a node, holding its images and text.
	/// </summary>
	public class NodeSelectableAreaUIElement :  UIElement
	{
		#region Constructor

		/// <summary>
		/// NodeSelectableAreaUIElement constructor
		/// </summary>
		/// <param name="parent"></param>
		public NodeSelectableAreaUIElement( UIElement parent ) : base( parent )			
		{
		}

		#endregion Constructor 
	
		/// <summary>
		/// The node is stored as the primary context, and the Node property reads it back from
		/// there.
		/// </summary>
		internal void SetNode( UltraTreeNode node )
		{
			this.PrimaryContext = node;
		}

		#region Node

		/// <summary>
		/// The node that this NodeSelectableAreaUIElement represents
		/// </summary>
		[ CLSCompliant(false) ]
		public UltraTreeNode Node 
		{
			get
			{
				return this.PrimaryContext as UltraTreeNode;
			}
		}

		#endregion Node

		#region InitAppearance

		/// <summary>
		/// Used to set the properties of an appearance object to be used to draw this element
		/// </summary>
		/// <param name="appearance">AppearanceData structure to set properties on (passed by ref)</param>
		/// <param name="requestedProps">The properties that should be resolved</param>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			Node.ResolveAppearance( ref appearance, ref requestedProps );
		}
		#endregion InitAppearance

		#region DrawBackColor

		/// <summary>
		/// Used to draw the back color (can be overridden by derived classes).
		/// </summary>
		/// <param name="drawParams">Draw parameters and current state information</param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
		}

		#endregion DrawBackColor

		#region DrawImageBackground
		/// <summary>
		/// Used to draw text to selectable area's image background area
		/// </summary>
		/// <param name="drawParams">Draw parameters and current state information</param>
		protected override void DrawImageBackground(ref UIElementDrawParams drawParams)
		{
			// Check if we are to draw the image background
			if ( this.Node != null &&
				this.Node.DrawImageBackgroundResolved == DefaultableBoolean.True )
				base.DrawImageBackground(ref drawParams);
		}
		#endregion DrawImageBackground
 
		#region BorderStyle
		/// <summary>
		/// Border style of the selectable area element
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			// Default is turned into None, so no border is drawn unless a style has been set.
			get
			{
				UIElementBorderStyle borderStyle = Node.BorderStyleNodeResolved;
				if (borderStyle == UIElementBorderStyle.Default)
					borderStyle = UIElementBorderStyle.None;
				return borderStyle;
			}
		}
		#endregion BorderStyle

		#region PositionChildElements

		/// <summary>
		/// Derived classes should override this method if they have child elements
		/// which they wish to position. Overriden methods should call their base class 
		/// method before performing any work.
		/// </summary>
		protected override void PositionChildElements()
		{
			// Lays out, from left to right, the node image, the left images, the text and then the
			// right images. rcAvail moves forward as each is placed; contentsRect is the text's
			// rectangle.
			UltraTreeNode node = this.Node;
			Rectangle rcAvail = this.Rect;
			UIElementsCollection elements = this.ChildElements;
        
			// Clear the existing child element collection. This will prevent the
			// element positioning code from caching the current collection and
			// re-using the elements in it.
			//
			this.childElementsCollection = null;

			// First is image
			ImageUIElement imageElement = null;

			Rectangle contentsRect = this.RectInsideBorders;
			Size imageSize = node.ImageSizeResolved;
			// Space for the image size is reserved even when the node has no image, so text on
			// nodes with and without images lines up. For example, a 16-wide image puts the text
			// 19 pixels to the right.
			if (imageSize.Width > 0)
				contentsRect.X += (imageSize.Width + 3);

			if(node.HasImage)
			{
			
				Image image   = node.Image;
			
				imageElement = (ImageUIElement)UIElement.ExtractExistingElement(elements, typeof(ImageUIElement), true);
			
				if (imageElement == null)
					imageElement = new ImageUIElement( this, image );
				else
					imageElement.Image = image;
			
				imageElement.Scaled = true;
			
				Rectangle imageRect = rcAvail;
				imageRect.Width = imageSize.Width;
				imageRect.Height = imageSize.Height;

				AppearanceData appData = new AppearanceData();
				AppearancePropFlags flags = AppearancePropFlags.ImageHAlign | AppearancePropFlags.ImageVAlign;
				this.InitAppearance( ref appData, ref flags );
            
				// Middle alignment centers the image in the content height. For example, a height
				// of 20 and an image 16 high gives an offset of 2.
				if (appData.ImageVAlign == VAlign.Default || appData.ImageVAlign == VAlign.Middle)
					imageRect.Y = imageRect.Y + ((contentsRect.Height - imageRect.Height) / 2);
				else if (appData.ImageVAlign == VAlign.Bottom)
					imageRect.Y = contentsRect.Bottom - imageRect.Height;

				imageElement.Rect = imageRect;
			
				// Add the element
				this.ChildElements.Add(imageElement);
			}

			// The left images start after the image space, reserved whether or not there is an image.
			if (imageSize.Width > 0)
				rcAvail.X += imageSize.Width + 3;

         
			// Left Images
			//
			if ( node.LeftImages != null && node.LeftImages.Count > 0 )
			{
				int imagePadding = node.Control.ImagePadding;

				Rectangle imageRect = rcAvail;
				imageRect.Width = node.Control.LeftImagesSize.Width;
				imageRect.Height = node.Control.LeftImagesSize.Height;
				VAlign vAlign = node.LeftImagesAlignment;
				if ( vAlign == VAlign.Default || vAlign == VAlign.Middle )
					imageRect.Y = imageRect.Y + ( ( contentsRect.Height - imageRect.Height ) / 2 );
				else if ( vAlign == VAlign.Bottom )
					imageRect.Y = contentsRect.Bottom - imageRect.Height;


				foreach ( object image in node.LeftImages )
				{
					Image actualImage = this.GetImage( image );

					imageElement = (ImageUIElement)UIElement.ExtractExistingElement( elements, typeof(ImageUIElement), true );
			
					if (imageElement == null)
						imageElement = new ImageUIElement( this, actualImage );
					else
						imageElement.Image = actualImage;
			
					imageElement.Scaled = true;

					imageElement.Rect = imageRect;
					imageRect.X += imageRect.Width + imagePadding;

					this.ChildElements.Add( imageElement );
				}
				// Moves past every left image. For example, 3 images 16 wide with padding 2 move
				// it by 54. The text then starts at that point.
				rcAvail.X += ( imageRect.Width + imagePadding ) * node.LeftImages.Count;
				contentsRect.X = rcAvail.X;
			}

			// Label  
			if (rcAvail.IntersectsWith(this.Parent.Rect))
			{
				NodeTextUIElement nodeText = (NodeTextUIElement)UIElement.ExtractExistingElement(elements, typeof(NodeTextUIElement), true);
				if (nodeText == null)
					nodeText = new NodeTextUIElement( this, Node.Text );            

				// Let's size this based on the string and let it not exceed the size of the Parent minus its border.  
				UIElement scrollArea = this.GetAncestor(typeof(NodeClientAreaUIElement));
				
				if (scrollArea != null)
				{
					// Caps the text width at the visible right edge of the client area, so text
					// that is too long gets clipped instead of running past it.
					int widthToUse = scrollArea.RectInsideBorders.Right - contentsRect.Left;
					contentsRect.Width = Math.Min(Node.TextWidth, widthToUse);
				} 
				else
					contentsRect.Width = Node.TextWidth;

				rcAvail.X += contentsRect.Width + 3;

				nodeText.Rect = contentsRect;

				// Saves the text rectangle on the node so other code can use it.
				Node.TextRectangle = contentsRect;

				nodeText.Text = Node.Text;
				nodeText.TextHAlign = HAlign.Left;
				nodeText.TextVAlign = VAlign.Middle;

				this.ChildElements.Add(nodeText);
			}

			if ( node.RightImages != null && node.RightImages.Count > 0 )
			{
				int imagePadding = node.Control.ImagePadding;

				// Right images start after the text plus padding. If the text was not laid out,
				// they use contentsRect as it stands.
				rcAvail.X = contentsRect.X + contentsRect.Width + imagePadding;

				Rectangle imageRect = rcAvail;
				imageRect.Width = node.Control.RightImagesSize.Width;
				imageRect.Height = node.Control.RightImagesSize.Height;
				VAlign vAlign = node.RightImagesAlignment;
				if ( vAlign == VAlign.Default || vAlign == VAlign.Middle )
					imageRect.Y = imageRect.Y + ( ( contentsRect.Height - imageRect.Height ) / 2 );
				else if ( vAlign == VAlign.Bottom )
					imageRect.Y = contentsRect.Bottom - imageRect.Height;


				foreach ( object image in node.RightImages )
				{
					Image actualImage = this.GetImage( image );

					imageElement = (ImageUIElement)UIElement.ExtractExistingElement( elements, typeof(ImageUIElement), true );
			
					if (imageElement == null)
						imageElement = new ImageUIElement( this, actualImage );
					else
						imageElement.Image = actualImage;
			
					imageElement.Scaled = true;

					imageElement.Rect = imageRect;
					imageRect.X += imageRect.Width + imagePadding;

					this.ChildElements.Add( imageElement );
				}
			}
		}

		#endregion PositionChildElements

		/// <summary>
		/// Returns an image extracted from an object. The object could be an integer with its value
		/// representing the index of the image in the ImageList, an image object or a string. This
		/// method is intended to be a utility method to help in resolving whats list images assigned
		/// to a node.
		/// </summary>
		/// <param name="image">An object which could be an image, integer or a string.</param>
		/// <returns></returns>
		public Image GetImage( object image )
		{
			// Accepts an Image directly, otherwise treats the value as a key or an index into the
			// tree's ImageList. A value that fails the cast or is out of range is ignored, giving null.
			if ( null == image )
				return null;

			Image globalImage = image as Image;
			
			if ( null != globalImage )
				return globalImage;

			UltraTree tree = (UltraTree)this.Control;
			ImageList imageList = tree.ImageList;

			if ( null != imageList )
			{
				try
				{
					if ( image is string )
						globalImage = imageList.Images[ (string)image ];
					else
						globalImage = imageList.Images[ (int)image ];
				}
				catch
				{
				}
			}

			return globalImage;
		}
	}
}
