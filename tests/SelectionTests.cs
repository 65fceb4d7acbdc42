/*
 * Runs node activation and selection on a TestTree through its mouse and key entry points, then
 * checks the selected texts, the active node and the order of events. Each test builds a flat,
 * laid-out tree with `Tree`, clicks node texts, and reads the outcome through `Selected`. Ctrl and
 * Shift clicks go through the X server, so the tree reads the modifier state itself rather than
 * from the event arguments. `ClickWith` needs the shared display connection opened in the static
 * field before any call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace UltraWinTree.Tests
{
	public class SelectionTests
	{
		/// <summary>
		/// Builds a one-level tree whose node keys equal their texts. It lays the tree out at the
		/// end so that `TextOf` can find each node's text element.
		/// </summary>
		static TestTree Tree( SelectType type, params string[] texts )
		{
			TestTree tree = new TestTree();
			tree.Override.SelectionType = type;
			foreach ( string text in texts )
				tree.Nodes.Add( text, text );
			tree.LayOut();
			return tree;
		}

		[DllImport( "libX11" )] static extern IntPtr XOpenDisplay( IntPtr name );
		[DllImport( "libX11" )] static extern byte XKeysymToKeycode( IntPtr display, long keysym );
		[DllImport( "libX11" )] static extern int XSendEvent( IntPtr display, IntPtr window, bool propagate, long mask, long[] xevent );
		[DllImport( "libX11" )] static extern int XSync( IntPtr display, bool discard );
		/// <summary>
		/// One connection shared by every `ClickWith` call. A zero name lets Xlib pick the display
		/// from the environment.
		/// </summary>
		static readonly IntPtr display = XOpenDisplay( IntPtr.Zero );

		// Clicks the node's text while Ctrl or Shift is down, as the X server tells the tree's window.
		static void ClickWith( TestTree tree, Keys key, UltraTreeNode node )
		{
			// Uses the Shift keysym for `Keys.Shift` and the Ctrl keysym for any other key.
			long keysym = Keys.Shift == key ? 0xffe1 : 0xffe3;
			for ( int type = 2; type <= 3; type++ ) // KeyPress, then KeyRelease
			{
				// Raw event buffer handed to XSendEvent, with the window and keycode written at
				// fixed slots.
				long[] xevent = new long[24];
				xevent[0] = type;
				xevent[4] = (long)tree.Handle;
				xevent[10] = (long)XKeysymToKeycode( display, keysym ) << 32;
				xevent[11] = 1;
				XSendEvent( display, tree.Handle, false, 0, xevent );
				// XSync pushes the event to the server, and DoEvents pumps it into the tree before
				// the click.
				XSync( display, false );
				Application.DoEvents();
				// The click lands after the press event has been pumped and before the release, so
				// the modifier is held while the tree handles the mouse.
				if ( 2 == type )
					tree.ClickAt( tree.TextOf( node ) );
			}
		}

		/// <summary>
		/// Copies the texts in the order of the SelectedNodes collection, which is the order the
		/// asserts compare against.
		/// </summary>
		static string[] Selected( UltraTree tree ) =>
			Enumerable.Range( 0, tree.SelectedNodes.Count ).Select( i => tree.SelectedNodes[i].Text ).ToArray();

		[Fact]
		public void ClickActivatesThenSelectsOneNodeWithEventsInOrder()
		{
			TestTree tree = Tree( SelectType.Default, "A", "B", "C" );
			List<string> log = new List<string>();
			// Cancels activation only for node C, so the third click tests the cancelled path.
			tree.BeforeActivate += ( s, e ) => { log.Add( "BeforeActivate " + e.TreeNode ); e.Cancel = e.TreeNode.Text == "C"; };
			tree.AfterActivate += ( s, e ) => log.Add( "AfterActivate " + e.TreeNode );
			tree.BeforeSelect += ( s, e ) => log.Add( "BeforeSelect " + e.NewSelections[0] );
			tree.AfterSelect += ( s, e ) => log.Add( "AfterSelect " + e.NewSelections.Count );

			tree.ClickAt( tree.TextOf( tree.Nodes[0] ) );
			tree.ClickAt( tree.TextOf( tree.Nodes[1] ) );
			// Each click logs activation before selection, and each selection replaces the
			// previous one with one node.
			Assert.Equal( new[] { "BeforeActivate A", "AfterActivate A", "BeforeSelect A", "AfterSelect 1",
				"BeforeActivate B", "AfterActivate B", "BeforeSelect B", "AfterSelect 1" }, log );
			Assert.True( tree.Nodes[1].IsActive && tree.Nodes[1].Selected && !tree.Nodes[0].Selected );

			// A cancelled BeforeActivate leaves the active node and the selection alone.
			log.Clear();
			tree.ClickAt( tree.TextOf( tree.Nodes[2] ) );
			Assert.Equal( new[] { "BeforeActivate C" }, log );
			Assert.Same( tree.Nodes[1], tree.ActiveNode );

			// None activates but selects nothing.
			tree.Nodes[0].Override.SelectionType = SelectType.None;
			tree.ClickAt( tree.TextOf( tree.Nodes[0] ) );
			Assert.Same( tree.Nodes[0], tree.ActiveNode );
			Assert.Equal( new[] { "B" }, Selected( tree ) );
		}

		[Fact]
		public void ExtendedSelectionFollowsCtrlShiftAndShiftDown()
		{
			TestTree tree = Tree( SelectType.Extended, "A", "B", "C", "D", "E" );
			TreeNodesCollection n = tree.Nodes;
			tree.ClickAt( tree.TextOf( n[0] ) );
			ClickWith( tree, Keys.Control, n[2] );
			Assert.Equal( new[] { "A", "C" }, Selected( tree ) );
			ClickWith( tree, Keys.Control, n[0] );
			Assert.Equal( new[] { "C" }, Selected( tree ) );
			ClickWith( tree, Keys.Control, n[3] );
			// Ctrl-clicking D leaves C and D selected. The Shift-click on B then selects the whole
			// span from B through D.
			ClickWith( tree, Keys.Shift, n[1] );
			Assert.Equal( new[] { "B", "C", "D" }, Selected( tree ) );
			// `Key` returns whether the tree handled the key. The asserts expect the span to
			// shrink to C..D with C active, so D stays the fixed end of the range.
			Assert.True( tree.Key( Keys.Shift | Keys.Down ) );
			Assert.Equal( new[] { "C", "D" }, Selected( tree ) );
			Assert.Same( n[2], tree.ActiveNode );

			// A plain press on a selected node waits: a drag keeps the selection, a click selects the node alone.
			int drags = 0;
			tree.SelectionDragStart += ( s, e ) => drags++;
			Point c = tree.TextOf( n[2] );
			tree.Press( c );
			Assert.Equal( new[] { "C", "D" }, Selected( tree ) );
			// Moving 20 pixels below with the left button down counts as a drag of the selection.
			tree.MoveTo( new Point( c.X, c.Y + 20 ), MouseButtons.Left );
			tree.Release( new Point( c.X, c.Y + 20 ) );
			Assert.Equal( 1, drags );
			// A right press does not leave the wait behind for a later left click beside the text.
			tree.Press( c, 1, MouseButtons.Right );
			tree.Release( c, MouseButtons.Right );
			// Clicks the area before the node rather than its text.
			tree.ClickAt( tree.CenterOf( n[2], typeof( PreNodeAreaUIElement ) ) );
			Assert.Equal( new[] { "C", "D" }, Selected( tree ) );
			tree.ClickAt( c );
			Assert.Equal( new[] { "C" }, Selected( tree ) );

			// With the AutoDrag types a drag selects as it goes instead of starting a drag.
			tree.Override.SelectionType = SelectType.ExtendedAutoDrag;
			tree.Press( tree.TextOf( n[3] ) );
			tree.MoveTo( tree.TextOf( n[1] ), MouseButtons.Left );
			tree.Release( tree.TextOf( n[1] ) );
			Assert.Equal( new[] { "B", "C", "D" }, Selected( tree ) );
			tree.Override.SelectionType = SelectType.SingleAutoDrag;
			tree.Press( tree.TextOf( n[4] ) );
			tree.MoveTo( tree.TextOf( n[3] ), MouseButtons.Left );
			// SingleAutoDrag follows the pointer with a single selection and activates the node
			// under it, and `drags` stays at 1 because no drag starts.
			Assert.Equal( new[] { "D" }, Selected( tree ) );
			Assert.Same( n[3], tree.ActiveNode );
			Assert.Equal( 1, drags );
		}

		[Fact]
		public void SetSelectedRaisesBeforeSelectWhichCanCancel()
		{
			// Single selection with keys A and B, and a BeforeSelect handler that cancels whenever
			// `cancel` is set.
			TestTree tree = Tree( SelectType.Single, "A", "B" );
			UltraTreeNode a = tree.Nodes[0], b = tree.Nodes[1];
			bool cancel = false;
			tree.BeforeSelect += ( s, e ) => e.Cancel = cancel;
			a.Selected = true;
			tree.SetSelected( b, false, false );
			Assert.Equal( new[] { "A" }, Selected( tree ) );

			cancel = true;
			// With BeforeSelect cancelled, this call still activates B while A stays selected.
			tree.SetSelected( b, true, true );
			Assert.Same( b, tree.ActiveNode );
			Assert.Equal( new[] { "A" }, Selected( tree ) );
			cancel = false;
			b.Selected = true;
			Assert.Equal( new[] { "B" }, Selected( tree ) );

			// Without focus the selection shows only when HideSelection is off.
			AppearanceData app = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.BackColor;
			b.ResolveAppearance( ref app, ref flags );
			Assert.Equal( tree.BackColor, app.BackColor );
			tree.HideSelection = false;
			app = new AppearanceData();
			flags = AppearancePropFlags.BackColor;
			b.ResolveAppearance( ref app, ref flags );
			Assert.Equal( SystemColors.Highlight, app.BackColor );
		}
	}
}
