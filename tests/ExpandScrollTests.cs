/*
 * Tests expanding, collapsing and scrolling the tree through mouse clicks, drags, wheel input and
 * property changes, and reads the results from the visible-node list and the top node. Visible
 * joins the keys of the visible nodes in display order, so each expectation is a single string.
 * LongTree builds and lays out a flat list of numbered nodes. The scroll tests derive their
 * expected positions from NodesPerPage instead of fixed counts, so they hold for any page size.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace UltraWinTree.Tests
{
	public class ExpandScrollTests
	{
		static string Visible( UltraTree tree ) =>
			string.Join( ",", tree.VisibleNodesManager.VisibleNodes.Cast<UltraTreeNode>().Select( n => n.Key ) );

		[Fact]
		public void IndicatorClickAndDoubleClickToggleExpansionUnlessCancelled()
		{
			TestTree tree = new TestTree();
			UltraTreeNode a = tree.Nodes.Add( "a", "A" );
			a.Nodes.Add( "b", "B" ).Nodes.Add( "c", "C" );
			tree.Nodes.Add( "d", "D" );
			List<string> log = new List<string>();
			bool cancel = false;
			tree.BeforeExpand += ( s, e ) => { log.Add( "before expand " + e.TreeNode.Key ); e.Cancel = cancel; };
			tree.AfterExpand += ( s, e ) => log.Add( "after expand " + e.TreeNode.Key );
			tree.BeforeCollapse += ( s, e ) => log.Add( "before collapse " + e.TreeNode.Key );
			tree.AfterCollapse += ( s, e ) => log.Add( "after collapse " + e.TreeNode.Key );

			// Clicking a's expansion indicator expands a. b appears, but c stays hidden because b
			// is still collapsed.
			tree.ClickAt( tree.CenterOf( a, typeof( PreNodeAreaUIElement ) ) );
			Assert.Equal( "a,b,d", Visible( tree ) );
			tree.ClickAt( tree.CenterOf( a, typeof( PreNodeAreaUIElement ) ) );
			Assert.Equal( "a,d", Visible( tree ) );
			// By default, double-clicking the text toggles the node again, which re-expands a.
			tree.DoubleClickAt( tree.TextOf( a ) );
			Assert.True( a.Expanded );
			Assert.Equal( new[] { "before expand a", "after expand a", "before collapse a", "after collapse a",
				"before expand a", "after expand a" }, log );

			log.Clear();
			cancel = true;
			// a is already expanded and d has no children, so only b raises BeforeExpand, once for
			// the click and once for ExpandAll. Cancelling keeps c hidden.
			tree.ClickAt( tree.CenterOf( a.Nodes[0], typeof( PreNodeAreaUIElement ) ) );
			tree.ExpandAll();
			Assert.Equal( new[] { "before expand b", "before expand b" }, log );
			Assert.Equal( "a,b,d", Visible( tree ) );

			cancel = false;
			// With the indicator never shown, this action leaves the double-click on a with no
			// effect, so a stays expanded while Toggle expands b directly.
			a.Override.NodeDoubleClickAction = NodeDoubleClickAction.ToggleExpansionWhenExpansionIndicatorVisible;
			a.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
			tree.DoubleClickAt( tree.TextOf( a ) );
			a.Nodes[0].Toggle();
			Assert.Equal( "a,b,c,d", Visible( tree ) );
			// Display order gives a=0, b=1, c=2.
			Assert.Equal( 2, a.Nodes[0].Nodes[0].VisibleIndex );

			a.Expanded = false;
			Assert.Equal( "a,d", Visible( tree ) );
			// A node under a collapsed parent reports VisibleIndex -1.
			Assert.Equal( -1, a.Nodes[0].VisibleIndex );
		}

		static TestTree LongTree( int count )
		{
			TestTree tree = new TestTree();
			for ( int i = 0; i < count; i++ )
				tree.Nodes.Add( "n" + i, "Node " + i );
			tree.LayOut();
			return tree;
		}

		[Fact]
		public void ScrollBarArrowTrackThumbAndWheelMoveTheTopNodeAndRaiseScroll()
		{
			TestTree tree = LongTree( 30 );
			List<string> log = new List<string>();
			// Each entry records the old and new scroll values and the key of the resulting top
			// node.
			tree.Scroll += ( s, e ) => log.Add( $"{e.ScrollEventArgs.OldValue}>{e.ScrollEventArgs.NewValue} {tree.TopNode.Key}" );
			int page = tree.NodesPerPage;
			Assert.False( tree.AllVisibleAreNodesInView );

			Rectangle bar = tree.UIElement.GetDescendant( typeof( VerticalScrollbarUIElement ) ).Rect;
			// bar.Width + 3 below the bar's top is taken as just past the up arrow, where the
			// thumb sits while the top index is 0.
			Point thumb = new Point( bar.X + 5, bar.Y + bar.Width + 3 );
			tree.Press( thumb );
			tree.MoveTo( new Point( thumb.X, bar.Bottom ), MouseButtons.Left );
			tree.Release( new Point( thumb.X, bar.Bottom ) );
			// Dragging the thumb to the bottom shows the last full page. With a page of 10, for
			// example, the top becomes n20. The drag logs 0>20 and then an unchanged 20>20.
			Assert.Same( tree.Nodes[30 - page], tree.TopNode );
			// The up arrow steps back one node (20>19). Clicking the old thumb point, now on the
			// track above the thumb, pages up (19>9). A notch down scrolls three nodes (9>12), and
			// 12 equals 32 - 2*10.
			tree.ClickAt( new Point( bar.X + 5, bar.Y + 3 ) );
			tree.ClickAt( thumb );
			tree.Wheel( -120 );
			tree.LayOut();
			Assert.Equal( 32 - 2 * page, tree.TopIndex );
			// Ten notches each way run past both ends; the logged positions are clamped to 0 and
			// end.
			tree.Wheel( 1200 );
			tree.Wheel( -1200 );

			// Scroll gives the position applied, from the position before, past either end too.
			int end = 30 - page, x = 29 - 2 * page;
			Assert.Equal( new[] { $"0>{end} n{end}", $"{end}>{end} n{end}", $"{end}>{end - 1} n{end - 1}", $"{end - 1}>{x} n{x}",
				$"{x}>{x + 3} n{x + 3}", $"{x + 3}>0 n0", $"0>{end} n{end}" }, log );

			// A middle-button drag 24 pixels upward scrolls back; the test expects two nodes for
			// this move.
			tree.Press( new Point( 50, 50 ), 1, MouseButtons.Middle );
			tree.MoveTo( new Point( 50, 26 ), MouseButtons.Middle );
			tree.Release( new Point( 50, 26 ), MouseButtons.Middle );
			Assert.Same( tree.Nodes[end - 2], tree.TopNode );
		}

		[Fact]
		public void ScrollBarsShowPerScrollableAndWhenNodesDoNotFit()
		{
			TestTree tree = LongTree( 3 );
			// Three nodes fit, so by default no vertical bar is shown.
			Assert.Null( tree.UIElement.GetDescendant( typeof( VerticalScrollbarUIElement ) ) );
			// Show forces both bars, with the intersection piece in the corner between them.
			tree.Scrollable = Scrollbar.Show;
			tree.LayOut();
			Assert.NotNull( tree.UIElement.GetDescendant( typeof( VerticalScrollbarUIElement ) ) );
			Assert.NotNull( tree.UIElement.GetDescendant( typeof( ScrollbarIntersectionUIElement ) ) );

			tree = LongTree( 30 );
			// An 80-character text makes the content wider than the view, so ShowIfNeeded adds the
			// horizontal bar as well as the vertical one.
			tree.Nodes[2].Text = new string( 'w', 80 );
			// Hide removes the vertical bar even though 30 nodes do not fit.
			tree.Scrollable = Scrollbar.Hide;
			tree.LayOut();
			Assert.Null( tree.UIElement.GetDescendant( typeof( VerticalScrollbarUIElement ) ) );
			tree.Scrollable = Scrollbar.ShowIfNeeded;
			tree.LayOut();
			Rectangle bar = tree.UIElement.GetDescendant( typeof( HorizontalScrollbarUIElement ) ).Rect;
			Assert.NotNull( tree.UIElement.GetDescendant( typeof( ScrollbarIntersectionUIElement ) ) );

			int x = tree.UIElement.GetDescendant( typeof( TreeNodeUIElement ) ).Rect.X;
			// A click on the right arrow scrolls by one Indent, and after layout the first node
			// element has moved left by the same amount.
			tree.ClickAt( new Point( bar.Right - 3, bar.Y + 5 ) );
			Assert.Equal( tree.Indent, tree.HorizontalOffset );
			tree.LayOut();
			Assert.Equal( x - tree.Indent, tree.UIElement.GetDescendant( typeof( TreeNodeUIElement ) ).Rect.X );
		}

		[Fact]
		public void BringIntoViewExpandsTheAncestorsAndScrollsTheLeast()
		{
			TestTree tree = LongTree( 30 );
			UltraTreeNode deep = tree.Nodes[20].Nodes.Add( "x", "X" ).Nodes.Add( "y", "Y" );
			int page = tree.NodesPerPage;

			// Expanding both ancestors puts deep at visible index 22 (n0 to n20, then x, then y).
			// The tree scrolls only until deep is the last row, so the top is row 23 - page.
			deep.BringIntoView();
			Assert.True( tree.Nodes[20].Expanded && deep.Parent.Expanded );
			Assert.Equal( 22, deep.VisibleIndex );
			Assert.Same( tree.VisibleNodesManager.VisibleNodes[23 - page], tree.TopNode );
			// n19 is already in view, so the top does not move.
			tree.Nodes[19].BringIntoView();
			Assert.Same( tree.VisibleNodesManager.VisibleNodes[23 - page], tree.TopNode );
			// n3 is above the view, so it becomes the top node.
			tree.Nodes[3].BringIntoView();
			Assert.Same( tree.Nodes[3], tree.TopNode );

			// A top node hidden by collapsing its parent gives way to the parent.
			tree.TopNode = deep;
			deep.Parent.Expanded = false;
			Assert.Equal( tree.Nodes[20].Nodes["x"].VisibleIndex, tree.TopIndex );
		}
	}
}
