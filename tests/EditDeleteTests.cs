/*
 * Tests label editing and deletion on a tree control driven by simulated clicks and keys. Tree
 * builds a two-node tree with label editing on and logs every BeforeLabelEdit, ValidateLabelEdit
 * and AfterLabelEdit into a list the test owns, so each test checks the event sequence by
 * comparing that list. WaitForEdit pumps messages for one double-click interval, so a delayed
 * click can start its edit before IsEditing is read. The delete test keeps its own log and a
 * cancel flag, so one BeforeDelete handler can refuse the first Delete key and allow the second.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace UltraWinTree.Tests
{
	public class EditDeleteTests
	{
		/// <summary>
		/// The logging handlers are added before any test-specific handler. The expected logs show
		/// a node printing as its text, so an edit of node A logs "Before A".
		/// </summary>
		static TestTree Tree( List<string> log )
		{
			TestTree tree = new TestTree();
			tree.Override.LabelEdit = DefaultableBoolean.True;
			tree.Nodes.Add( "a", "A" );
			tree.Nodes.Add( "b", "B" );
			tree.BeforeLabelEdit += ( s, e ) => log.Add( "Before " + e.TreeNode );
			tree.ValidateLabelEdit += ( s, e ) => log.Add( "Validate " + e.LabelEditText );
			tree.AfterLabelEdit += ( s, e ) => log.Add( "After " + e.TreeNode );
			tree.LayOut();
			return tree;
		}

		/// <summary>
		/// Fails the test unless the tree hosts exactly one child control and that control is a
		/// TextBox, then returns it as the edit box.
		/// </summary>
		static TextBox EditBox( UltraTree tree ) => Assert.IsType<TextBox>( Assert.Single( tree.Controls ) );

		// A timer of the double-click time started after the tree's delayed click ticks after it.
		static bool WaitForEdit( UltraTreeNode node )
		{
			// Set only by the Tick handler, which runs on this thread once the message loop
			// dispatches the timer.
			bool ticked = false;
			using ( Timer timer = new Timer { Interval = SystemInformation.DoubleClickTime } )
			{
				timer.Tick += ( s, e ) => ticked = true;
				timer.Start();
				// A Windows Forms timer ticks through the message queue, so without DoEvents this
				// loop would never see ticked become true.
				while ( !ticked )
					Application.DoEvents();
			}
			// Reports whether an edit started, not whether the wait finished.
			return node.IsEditing;
		}

		[Fact]
		public void SlowSecondClickEditsAndEnterSaves()
		{
			List<string> log = new List<string>();
			TestTree tree = Tree( log );
			UltraTreeNode a = tree.Nodes[0];
			// A click followed by a double-click on the text must not leave an edit pending, so
			// the wait finds no edit.
			tree.ClickAt( tree.TextOf( a ) );
			tree.DoubleClickAt( tree.TextOf( a ) );
			Assert.False( WaitForEdit( a ) );
			// A later single click on the already active node starts an edit once the delay
			// passes.
			tree.ClickAt( tree.TextOf( a ) );
			Assert.True( WaitForEdit( a ) );
			// The edit box is placed at the node's text rectangle.
			Assert.Equal( a.TextRectangle.Location, EditBox( tree ).Location );

			EditBox( tree ).Text = "Apple";
			Assert.True( tree.Key( Keys.Enter ) );
			Assert.False( a.IsEditing );
			Assert.Empty( tree.Controls );
			Assert.Equal( "Apple", a.Text );
			// Each event fires once, and After already sees the saved text.
			Assert.Equal( new[] { "Before A", "Validate Apple", "After Apple" }, log );
		}

		[Fact]
		public void ValidateLabelEditCanKeepEditingOrReplaceTheText()
		{
			List<string> log = new List<string>();
			TestTree tree = Tree( log );
			UltraTreeNode b = tree.Nodes[1];
			// The tree is hosted in a shown form with a second control so that focus can leave the
			// tree later.
			tree.ActiveNode = b;
			using Form form = new Form();
			TextBox other = new TextBox();
			form.Controls.AddRange( new Control[] { tree, other } );
			form.Show();
			int calls = 0;
			// The first validation cancels, which keeps the edit open and the text unchanged. The
			// second uppercases the text, and that value is saved.
			tree.ValidateLabelEdit += ( s, e ) => { if ( calls++ == 0 ) e.Cancel = true; else e.LabelEditText = e.LabelEditText.ToUpper(); };
			Assert.True( tree.Key( Keys.F2 ) );
			EditBox( tree ).Text = "bean";
			tree.Key( Keys.Enter );
			Assert.True( b.IsEditing );
			Assert.Equal( "B", b.Text );
			// Focus moving to another control saves.
			other.Focus();
			Assert.Equal( "BEAN", b.Text );
			// Both Validate entries show "bean" because the logging handler sees the text before
			// this handler uppercases it.
			Assert.Equal( new[] { "Before B", "Validate bean", "Validate bean", "After BEAN" }, log );
		}

		[Fact]
		public void LeavingWithoutSaveKeepsTheTextAndEditingCanBeRefused()
		{
			List<string> log = new List<string>();
			TestTree tree = Tree( log );
			UltraTreeNode a = tree.Nodes[0], b = tree.Nodes[1];
			// F2 edits the active node, which is A here, as the first "Before A" shows.
			tree.Key( Keys.F2 );
			EditBox( tree ).Text = "x";
			// Escape cancels the edit, so no Validate or After entry is logged.
			Assert.True( tree.Key( Keys.Escape ) );
			Assert.False( a.IsEditing );

			// Pressing another node, which focuses the tree first, ends the edit without saving it.
			using Form form = new Form();
			form.Controls.Add( tree );
			form.Show();
			tree.Key( Keys.F2 );
			EditBox( tree ).Text = "y";
			tree.Focus();
			tree.ClickAt( tree.TextOf( b ) );
			Assert.False( a.IsEditing );
			Assert.Empty( tree.Controls );
			Assert.Equal( "A", a.Text );

			b.Override.LabelEdit = DefaultableBoolean.False;
			// B's override turns editing off, so F2 is refused without raising BeforeLabelEdit and
			// the log does not grow.
			Assert.False( tree.Key( Keys.F2 ) );
			tree.ActiveNode = a;
			bool cancel = true;
			tree.BeforeLabelEdit += ( s, e ) => e.Cancel = cancel;
			// When BeforeLabelEdit cancels, Key reports false, but the event is still logged as
			// the third "Before A".
			Assert.False( tree.Key( Keys.F2 ) );
			Assert.False( a.IsEditing );
			Assert.Equal( new[] { "Before A", "Before A", "Before A" }, log );

			// Clearing the tree ends an edit.
			cancel = false;
			Assert.True( tree.Key( Keys.F2 ) );
			tree.Nodes.Clear();
			Assert.Empty( tree.Controls );
			// The fourth entry is the Before of this edit; clearing the nodes logs no Validate or
			// After.
			Assert.Equal( 4, log.Count );
		}

		[Fact]
		public void DeleteKeyRemovesTheSelectedNodesAfterBeforeDelete()
		{
			TestTree tree = Tree( new List<string>() );
			// Extended selection lets a, b and d be selected together.
			tree.Override.SelectionType = SelectType.Extended;
			UltraTreeNode a = tree.Nodes[0], b = tree.Nodes[1];
			UltraTreeNode c = tree.Nodes.Add( "c", "C" ), d = tree.Nodes.Add( "d", "D" );
			// d refuses deletion, so BeforeDelete lists only A and B even though d is selected.
			d.Override.AllowDelete = DefaultableBoolean.False;
			a.Selected = true;
			b.Selected = true;
			d.Selected = true;
			List<string> log = new List<string>();
			bool cancel = true;
			tree.BeforeDelete += ( s, e ) =>
			{
				// Each entry records the nodes offered and whether a prompt would be shown, read
				// before the handler turns the prompt off.
				log.Add( "Before " + string.Join( ",", (object[])e.Nodes ) + " " + e.DisplayPromptMsg );
				e.Cancel = cancel;
				e.DisplayPromptMsg = false;
			};
			tree.AfterDelete += ( s, e ) => log.Add( "After" );

			// A cancelled delete makes Key report false and leaves all four nodes in place.
			Assert.False( tree.Key( Keys.Delete ) );
			Assert.Equal( 4, tree.Nodes.Count );
			cancel = false;
			Assert.True( tree.Key( Keys.Delete ) );
			Assert.Equal( new[] { c, d }, new[] { tree.Nodes[0], tree.Nodes[1] } );
			// The prompt flag is True on both calls, so turning it off in the first call does not
			// carry over to the second.
			Assert.Equal( new[] { "Before A,B True", "Before A,B True", "After" }, log );
			// The undeletable node d is still selected after the others go.
			Assert.Equal( new[] { d }, new[] { tree.SelectedNodes[0] } );
		}
	}
}
