/*
 * Tests the layout, drawing, appearance resolution and mouse tracking of a small tree. Fruit sits
 * at the root with a gold image, and Pear and Plum are check box nodes below it, with Plum also
 * carrying a left image from the image list. Helpers lay the tree out before finding an element by
 * its type and node context. They also read single pixels from a full render of the control, so
 * the assertions see positions and colors as they are drawn.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace UltraWinTree.Tests
{
	public class DisplayTests
	{
		/// <summary>
		/// Makes a square bitmap of one color, so a sampled pixel tells which image or background
		/// was drawn at that point.
		/// </summary>
		static Bitmap Solid( Color c, int size = 16 )
		{
			Bitmap b = new Bitmap( size, size );
			using ( Graphics g = Graphics.FromImage( b ) ) g.Clear( c );
			return b;
		}

		/// <summary>
		/// Lays the tree out first, since elements are positioned only when verified, then finds
		/// the first element of the type whose contexts include the node.
		/// </summary>
		Rectangle RectOf( UltraTreeNode n, Type type )
		{
			t.LayOut();
			return t.UIElement.GetDescendant( type, new object[] { n } ).Rect;
		}

		/// <summary>
		/// Renders the whole control to a new bitmap on each call, so changes made between calls
		/// show up.
		/// </summary>
		Color Pixel( int x, int y )
		{
			using ( Bitmap b = new Bitmap( t.Width, t.Height ) )
			{
				t.DrawToBitmap( b, new Rectangle( 0, 0, t.Width, t.Height ) );
				return b.GetPixel( x, y );
			}
		}

		readonly TestTree t = new TestTree();
		readonly UltraTreeNode fruit, pear, plum;

		// Root with an image; level 1 with check boxes; Plum with a left image only.
		public DisplayTests()
		{
			t.ImageList = new ImageList { ImageSize = new Size( 16, 16 ) };
			t.ImageList.Images.Add( Solid( Color.Green ) );
			fruit = t.Nodes.Add( "fruit", "Fruit" );
			fruit.Image = Solid( Color.Gold );
			pear = fruit.Nodes.Add( "pear", "Pear" );
			plum = fruit.Nodes.Add( "plum", "Plum" );
			plum.LeftImages.Add( 0 );
			t.NodeLevelOverrides[1].NodeStyle = NodeStyle.CheckBox;
			fruit.Expanded = true;
		}

		[Fact]
		public void LaysOutIndentCheckBoxImagesAndTextFromLeftToRight()
		{
			t.LayOut();
			int left = t.UIElement.RectInsideBorders.Left;

			// Fruit's pre-node area is one column 19 wide, starting at the inner left and two
			// pixels down. The next 19 is the image column holding Fruit's image, which puts its
			// text at left + 38.
			Assert.Equal( new Rectangle( left, 2, 19, t.ItemHeight ), RectOf( fruit, typeof( PreNodeAreaUIElement ) ) );
			Assert.Equal( left + 19 + 19, fruit.TextRectangle.X );
			// Pear, one level deeper, gets a further 19 column, and its box sits 2 pixels into the
			// slot after it.
			Assert.Equal( left + 19 + 19 + 2, RectOf( pear, typeof( NodeCheckBoxUIElement ) ).X );
			// the image space is kept without an image; left images come after it
			Assert.Equal( left + 19 + 19 + 16 + 19, pear.TextRectangle.X );
			Assert.Equal( pear.TextRectangle.X, RectOf( plum, typeof( ImageUIElement ) ).X );
			// Plum's left image starts where Pear's text does and is followed by 16 pixels plus a
			// gap of 2 before the text.
			Assert.Equal( pear.TextRectangle.X + 16 + 2, plum.TextRectangle.X );
			Assert.Equal( fruit.TextWidth, fruit.TextRectangle.Width );
			// the node's border hugs its images and text
			Assert.Equal( fruit.TextRectangle.Right + 3, RectOf( fruit, typeof( NodeSelectableAreaUIElement ) ).Right );

			t.ShowRootLines = false;
			// Without root lines the root column goes, so Fruit's text starts after just the image
			// column. An indent of 30 then replaces the first 19 for Pear, giving left + 30 + 16 +
			// 19.
			t.Indent = 30;
			t.LayOut();
			Assert.Equal( left + 19, fruit.TextRectangle.X );
			Assert.Equal( left + 30 + 16 + 19, pear.TextRectangle.X );
		}

		[Fact]
		public void ConnectorLinesGoRoundTheExpansionIndicator()
		{
			// Veg below Fruit carries Fruit's column past Pear, and Conference gives Pear an
			// expansion indicator.
			t.Nodes.Add( "veg", "Veg" ).Nodes.Add( "leek", "Leek" );
			pear.Nodes.Add( "conference", "Conference" );
			Rectangle area = RectOf( pear, typeof( PreNodeAreaUIElement ) );
			Point middle = new Point( area.X + area.Width / 2, area.Y + area.Height / 2 );
			Rectangle[] lines = t.UIElement.GetDescendant( typeof( PreNodeAreaUIElement ), new object[] { pear } )
				.ChildElements.Cast<UIElement>().Select( e => e.Rect ).ToArray();

			// above and below the box, and Fruit's column down to Veg
			Assert.Equal( 3, lines.Length );
			// No connector passes through the middle of Pear's area, where the indicator is drawn.
			Assert.DoesNotContain( lines, r => r.Contains( middle ) );
			Assert.Contains( lines, r => r.X == area.X - 19 && r.Height == area.Height );

			t.ShowLines = false;
			t.LayOut();
			// With lines turned off, the pre-node area keeps no child elements at all.
			Assert.Empty( t.UIElement.GetDescendant( typeof( PreNodeAreaUIElement ), new object[] { pear } ).ChildElements );
		}

		[Fact]
		public void ShowsTheExpansionIndicatorPerSetting()
		{
			Assert.True( fruit.HasExpansionIndicator );
			Assert.False( pear.HasExpansionIndicator );

			// Fruit's own override beats the tree's Always, while Pear, which has no children,
			// still shows an indicator under Always.
			t.Override.ShowExpansionIndicator = ShowExpansionIndicator.Always;
			fruit.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
			Assert.True( pear.HasExpansionIndicator );
			Assert.False( fruit.HasExpansionIndicator );

			t.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
			// CheckOnExpand shows the indicator on childless Pear only until it is expanded.
			Assert.True( pear.HasExpansionIndicator );
			pear.Expanded = true;
			Assert.False( pear.HasExpansionIndicator );
		}

		[Fact]
		public void FullRowSelectMovesTheWholeNodeWithItsIndentAndDrawsTheRow()
		{
			UltraTreeNode bosc = pear.Nodes.Add( "bosc", "Bosc" );
			bosc.Image = Solid( Color.Red );
			t.NodeLevelOverrides[2].NodeStyle = NodeStyle.CheckBox;
			pear.Expanded = true;
			t.HideSelection = false;
			t.SetSelected( fruit, true, true );
			Type[] parts = { typeof( PreNodeAreaUIElement ), typeof( NodeCheckBoxUIElement ), typeof( ImageUIElement ), typeof( NodeTextUIElement ) };
			Rectangle[] normal = parts.Select( p => RectOf( bosc, p ) ).ToArray();
			// A point 20 pixels right of Fruit's text lies in the row but outside the node. It
			// shows the control's back color until full-row select paints it with the highlight.
			int x = fruit.TextRectangle.Right + 20, y = fruit.TextRectangle.Y + 5;
			Assert.Equal( t.BackColor.ToArgb(), Pixel( x, y ).ToArgb() );

			t.FullRowSelect = true;
			// Full-row select leaves each part of the level 2 node Bosc at the same X.
			Assert.Equal( normal.Select( r => r.X ), parts.Select( p => RectOf( bosc, p ).X ) );
			Assert.Equal( SystemColors.Highlight.ToArgb(), Pixel( x, y ).ToArgb() );
		}

		[Fact]
		public void DrawsTheImageBackgroundBehindTextAndWhenSetBehindImages()
		{
			t.Override.NodeAppearance.ImageBackground = Solid( Color.Red );
			plum.LeftImages[0] = Solid( Color.Transparent );
			t.LayOut();
			Rectangle text = pear.TextRectangle, image = RectOf( plum, typeof( ImageUIElement ) );
			// pear's text, its empty image space, plum's see-through left image, pear's indent column
			Point[] points = { new Point( text.X + 3, text.Y + 3 ), new Point( text.X - 5, text.Y + 3 ),
				new Point( image.X + 8, image.Y + 8 ), new Point( RectOf( pear, typeof( PreNodeAreaUIElement ) ).X + 2, text.Y + 3 ) };
			// One flag per point, 1 where the rendered pixel is red.
			Func<int[]> reds = () => points.Select( p => Pixel( p.X, p.Y ).ToArgb() == Color.Red.ToArgb() ? 1 : 0 ).ToArray();

			// By default the background image is drawn behind Pear's text only. With
			// DrawImageBackground on, it also fills the empty image space and shows through Plum's
			// transparent left image, but never in the indent column.
			Assert.Equal( new[] { 1, 0, 0, 0 }, reds() );
			t.Override.DrawImageBackground = DefaultableBoolean.True;
			Assert.Equal( new[] { 1, 1, 1, 0 }, reds() );
		}

		[Fact]
		public void DrawsALeftImageGivenByItsImageListKey()
		{
			t.ImageList.Images.Add( "red", Solid( Color.Red ) );
			// The left image can be a string key into the image list instead of an image or an
			// index.
			plum.LeftImages[0] = "red";
			Rectangle image = RectOf( plum, typeof( ImageUIElement ) );
			Assert.Equal( Color.Red.ToArgb(), Pixel( image.X + 8, image.Y + 8 ).ToArgb() );
		}

		/// <summary>
		/// Resolves a node's appearance with all render properties requested and returns its fore
		/// and back colors.
		/// </summary>
		static (Color fore, Color back) Resolve( UltraTreeNode n )
		{
			AppearanceData a = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.AllRender;
			n.ResolveAppearance( ref a, ref flags );
			return (a.ForeColor, a.BackColor);
		}

		[Fact]
		public void ResolvesAppearancesByStateAlongTheOverrideChain()
		{
			t.Appearance.ForeColor = Color.Gray;
			t.Override.NodeAppearance.BackColor = Color.Azure;
			t.NodeLevelOverrides[1].NodeAppearance.ForeColor = Color.Blue;
			pear.Override.NodeAppearance.ForeColor = Color.Navy;
			t.Override.ExpandedNodeAppearance.ForeColor = Color.Green;
			t.Override.ActiveNodeAppearance.BackColor = Color.Pink;
			t.Override.HotTrackingNodeAppearance.BackColor = Color.Yellow;
			UltraTreeNode veg = t.Nodes.Add( "veg", "Veg" );

			// Expanded Fruit takes the expanded fore color, and its back color comes from the
			// active node appearance.
			Assert.Equal( (Color.Green, Color.Pink), Resolve( fruit ) );
			// Pear's own Navy beats the level's Blue. Plum takes the level color, and Veg, at
			// level 0, falls back to the control's Gray.
			Assert.Equal( (Color.Navy, Color.Azure), Resolve( pear ) );
			Assert.Equal( (Color.Blue, Color.Azure), Resolve( plum ) );
			Assert.Equal( (Color.Gray, Color.Azure), Resolve( veg ) );

			t.HideSelection = false;
			t.SetSelected( plum, true, false );
			t.HotTrackingNode = plum;
			// Once Plum is selected and hot, its fore color is the system highlight text and its
			// back color is the hot-tracking Yellow, which outranks the selection's back color.
			Assert.Equal( (SystemColors.HighlightText, Color.Yellow), Resolve( plum ) );
			t.Override.SelectedNodeAppearance.ForeColor = Color.Red;
			Assert.Equal( (Color.Red, Color.Yellow), Resolve( plum ) );
			t.HideSelection = true;
			// With HideSelection on, the selected fore color no longer applies and the
			// hot-tracking HotTrack color shows.
			Assert.Equal( (SystemColors.HotTrack, Color.Yellow), Resolve( plum ) );
		}

		[Fact]
		public void MeasuresTextAgainWhenItsFontChangesAndCutsItAtTheRightEdge()
		{
			int plumText = RectOf( plum, typeof( NodeTextUIElement ) ).Width;
			t.Override.ActiveNodeAppearance.FontBold = DefaultableBoolean.True;
			t.ClickAt( t.TextOf( plum ) );
			// Clicking Plum makes it active, and the bold font of the active appearance widens its
			// text element.
			Assert.True( RectOf( plum, typeof( NodeTextUIElement ) ).Width > plumText );

			int fruitWidth = fruit.TextWidth, pearWidth = pear.TextWidth;

			// A font size on Fruit's child collection grows Pear's measured text but leaves
			// Fruit's alone; only the control font changes Fruit's.
			fruit.Nodes.Override.NodeAppearance.FontSize = 20;
			Assert.True( pear.TextWidth > pearWidth );
			Assert.Equal( fruitWidth, fruit.TextWidth );
			t.Font = new Font( t.Font.FontFamily, 20 );
			Assert.True( fruit.TextWidth > fruitWidth );

			pear.Text = "Pear, a name too long for the tree";
			t.LayOut();
			// Text longer than the tree is cut at the inner right edge of the node client area.
			Assert.Equal( t.UIElement.GetDescendant( typeof( NodeClientAreaUIElement ) ).RectInsideBorders.Right, pear.TextRectangle.Right );
		}

		NodeTextUIElement TextElement( UltraTreeNode n )
		{
			t.LayOut();
			return (NodeTextUIElement)t.UIElement.GetDescendant( typeof( NodeTextUIElement ), new object[] { n } );
		}

		[Fact]
		public void HotTracksTheTextUnderTheMouseAndTipsTextThatIsCutOff()
		{
			new Form().Controls.Add( t );
			t.Override.HotTracking = DefaultableBoolean.True;
			pear.Text = "Pear, a name too long for the tree";

			t.MoveTo( t.TextOf( fruit ) );
			Assert.Same( fruit, t.HotTrackingNode );
			t.MoveTo( t.TextOf( pear ) );
			Assert.Same( pear, t.HotTrackingNode );
			// Moving to a point where no node is tracked clears the hot-tracking node.
			t.MoveTo( new Point( 190, 150 ) );
			Assert.Null( t.HotTrackingNode );

			Assert.False( TextElement( fruit ).ToolTipEnabled );
			// Pear's tip is enabled because its text is cut off, and a TipStyleNode of Hide on the
			// node turns it off.
			Assert.True( TextElement( pear ).ToolTipEnabled );
			pear.Override.TipStyleNode = TipStyleNode.Hide;
			Assert.False( TextElement( pear ).ToolTipEnabled );

			// Scrolling 45 pixels sideways cuts off Fruit's text too, which enables its tip, while
			// an open label edit disables it.
			t.ScrollbarControl.HScrollPosition = 45;
			Assert.True( TextElement( fruit ).ToolTipEnabled );
			t.Override.LabelEdit = DefaultableBoolean.True;
			Assert.True( t.BeginEdit() );
			Assert.False( TextElement( fruit ).ToolTipEnabled );
		}

		[Fact]
		public void KeepsTheTipAndTheHotNodeWhileTheTipTakesTheRestingMouse()
		{
			using Form form = new Form { StartPosition = FormStartPosition.Manual, Location = Point.Empty };
			form.Controls.Add( t );
			t.Override.HotTracking = DefaultableBoolean.True;
			pear.Text = "Pear, a name too long for the tree";
			form.Show();
			// Starts as Fruit, so the assertion fails if no leave arrives or if the hot node was
			// lost by then.
			UltraTreeNode hotOnLeave = fruit;
			// Mono's tip is a window under the mouse: the tree hears a leave while the mouse rests on
			// it. The form hides on the first leave, as the leaves would not end before the mend.
			t.MouseLeave += ( s, e ) => { hotOnLeave = t.HotTrackingNode; form.Hide(); };

			Cursor.Position = t.PointToScreen( t.TextOf( pear ) );
			// Pumps messages for up to 500 rounds of 10 milliseconds, about five seconds, and
			// stops once the leave handler hides the form.
			for ( int i = 0; i < 500 && form.Visible; i++ )
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep( 10 );
			}
			Assert.Same( pear, hotOnLeave );
		}

		[Fact]
		public void HotTracksTheNodeUnderTheMouseAfterTheRowsMove()
		{
			t.Override.HotTracking = DefaultableBoolean.True;
			for ( int i = 0; i < 20; i++ )
				t.Nodes.Add( "n" + i, "Node " + i );
			Point at = t.TextOf( fruit );

			t.MoveTo( at );
			// One wheel notch of -120 scrolls the rows. The mouse then moves 2 pixels, and the hot
			// node becomes the new top node under it rather than Fruit.
			t.Wheel( -120 );
			t.MoveTo( at + new Size( 2, 0 ) );
			Assert.Same( t.TopNode, t.HotTrackingNode );
			Assert.NotSame( fruit, t.TopNode );
		}
	}
}
