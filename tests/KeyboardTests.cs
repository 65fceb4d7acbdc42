/*
 * Tests keyboard navigation, expansion and checking on the small fixed tree that Tree builds. Walk
 * records the active node's text and then presses the key until Key reports it unhandled. Each
 * list therefore runs from the starting node to the last node that key can reach. Later tests
 * change node styles and the active node on the same kind of tree to cover Space, Escape and the
 * numeric-pad keys.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace UltraWinTree.Tests
{
	public class KeyboardTests
	{
		// A (A1, A2 (A2a)), B, C (C1), shown with A and A2 expanded.
		static TestTree Tree()
		{
			TestTree tree = new TestTree();
			UltraTreeNode a = tree.Nodes.Add( "A", "A" );
			a.Nodes.Add( "A1", "A1" );
			a.Nodes.Add( "A2", "A2" ).Nodes.Add( "A2a", "A2a" );
			tree.Nodes.Add( "B", "B" );
			tree.Nodes.Add( "C", "C" ).Nodes.Add( "C1", "C1" );
			// Expands only nodes with children, starting at A, so A and A2 open while C stays
			// collapsed.
			a.ExpandAll( ExpandAllType.OnlyNodesWithChildren );
			tree.LayOut();
			return tree;
		}

		static List<string> Walk( TestTree tree, Keys key )
		{
			List<string> seen = new List<string> { tree.ActiveNode.Text };
			while ( tree.Key( key ) )
				seen.Add( tree.ActiveNode.Text );
			return seen;
		}

		[Fact]
		public void ArrowKeysWalkEveryNodeInDisplayOrder()
		{
			TestTree tree = Tree();
			// Walk starts at the default active node, A. C1 never appears because C is collapsed.
			Assert.Equal( new[] { "A", "A1", "A2", "A2a", "B", "C" }, Walk( tree, Keys.Down ) );
			// Starts from C, where the Down walk stopped.
			Assert.Equal( new[] { "C", "B", "A2a", "A2", "A1", "A" }, Walk( tree, Keys.Up ) );
			Assert.True( tree.Key( Keys.End ) );
			Assert.Equal( "C", tree.ActiveNode.Text );
			Assert.True( tree.Nodes["C"].Selected );
			// Unlike End, Control+Home moves the active node without selecting it.
			Assert.True( tree.Key( Keys.Control | Keys.Home ) );
			Assert.Equal( "A", tree.ActiveNode.Text );
			Assert.False( tree.Nodes["A"].Selected );
			// PageDown from A lands on C, the last visible node.
			Assert.True( tree.Key( Keys.PageDown ) );
			Assert.Equal( "C", tree.ActiveNode.Text );
		}

		[Fact]
		public void LeftAndRightCollapseExpandAndMoveByState()
		{
			TestTree tree = Tree();
			UltraTreeNode c = tree.Nodes["C"];
			tree.ActiveNode = c;
			// Right expands the collapsed node C first, then moves to its first child; on the leaf
			// C1 the key is not handled.
			Assert.True( tree.Key( Keys.Right ) );
			Assert.True( c.Expanded );
			Assert.True( tree.Key( Keys.Right ) );
			Assert.Equal( "C1", tree.ActiveNode.Text );
			Assert.False( tree.Key( Keys.Right ) );
			// Left on C1 moves to the parent, a second Left collapses C, and a third Left on the
			// collapsed root is not handled.
			Assert.True( tree.Key( Keys.Left ) );
			Assert.Same( c, tree.ActiveNode );
			Assert.True( tree.Key( Keys.Left ) );
			Assert.False( c.Expanded );
			Assert.False( tree.Key( Keys.Left ) );

			tree.ActiveNode = tree.Nodes["A"];
			// Subtract collapses A, and Multiply expands A together with all its descendants,
			// including A2.
			Assert.True( tree.Key( Keys.Subtract ) );
			Assert.True( tree.Key( Keys.Multiply ) );
			Assert.True( tree.Nodes["A"].Nodes["A2"].Expanded );

			// Collapsing the parent of the active node by its indicator activates and selects the parent.
			tree.ClickAt( tree.TextOf( tree.Nodes["A"].Nodes["A1"] ) );
			tree.ClickAt( tree.CenterOf( tree.Nodes["A"], typeof( PreNodeAreaUIElement ) ) );
			Assert.True( tree.Nodes["A"].IsActive && tree.Nodes["A"].Selected );
			Assert.True( tree.Key( Keys.Down ) );
			// Down from the collapsed A lands on B, which is both active and first selected;
			// Distinct reduces the two texts to one entry only when they match.
			Assert.Equal( new[] { "B" }, new[] { tree.ActiveNode.Text, tree.SelectedNodes[0].Text }.Distinct() );
			Assert.False( tree.Nodes["A"].Expanded );
		}

		[Fact]
		public void SpaceChecksTheOptionButtonOrTheBoxElseSelects()
		{
			TestTree tree = Tree();
			UltraTreeNode a = tree.Nodes["A"];
			// Option-button style on A's children makes checking one of them uncheck the other.
			a.Nodes.Override.NodeStyle = NodeStyle.OptionButton;
			tree.Nodes["C"].Override.NodeStyle = NodeStyle.CheckBox;
			tree.ActiveNode = a.Nodes[1];
			Assert.True( tree.Key( Keys.Space ) );
			Assert.Equal( CheckState.Checked, a.Nodes[1].CheckedState );
			Assert.True( tree.Key( Keys.Up ) );
			// Checking A1 clears A2.
			Assert.True( tree.Key( Keys.Space ) );
			Assert.Equal( new[] { CheckState.Checked, CheckState.Unchecked }, new[] { a.Nodes[0].CheckedState, a.Nodes[1].CheckedState } );

			tree.ActiveNode = tree.Nodes["C"];
			// On a check-box node, Space toggles the check; Control+Space selects the node
			// instead.
			tree.Key( Keys.Space );
			Assert.Equal( CheckState.Checked, tree.Nodes["C"].CheckedState );
			tree.Key( Keys.Space );
			Assert.Equal( CheckState.Unchecked, tree.Nodes["C"].CheckedState );
			tree.Key( Keys.Control | Keys.Space );
			Assert.True( tree.Nodes["C"].Selected );
			tree.ActiveNode = tree.Nodes["B"];
			tree.Key( Keys.Space );
			Assert.True( tree.Nodes["B"].Selected );
			// Escape clears the selection and reports the key as handled.
			Assert.True( tree.Key( Keys.Escape ) );
			Assert.Empty( tree.SelectedNodes );
		}
	}
}
