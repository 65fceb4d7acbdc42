/*
 * Checks how node check boxes and option buttons answer clicks and CheckedState set in code, by
 * logging the BeforeCheck and AfterCheck events in order. Each test builds its own TestTree and
 * sets node styles through the tree, level, collection and node overrides. It then compares the
 * event log and the node states with expected sequences.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace UltraWinTree.Tests
{
	public class CheckTests
	{
		/// <summary>
		/// Logs each BeforeCheck with the proposed NewValue and each AfterCheck with the state then
		/// held, so a missing after entry shows that no change took place. Handlers added after
		/// this call run later, so the log holds the value from before they alter it.
		/// </summary>
		static List<string> Record( UltraTree tree )
		{
			List<string> log = new List<string>();
			tree.BeforeCheck += ( s, e ) => log.Add( "before " + e.TreeNode.Text + " " + e.NewValue );
			tree.AfterCheck += ( s, e ) => log.Add( "after " + e.TreeNode.Text + " " + e.TreeNode.CheckedState );
			return log;
		}

		[Fact]
		public void ClickingATriStateBoxCyclesItsStatesThroughBeforeAndAfterCheck()
		{
			TestTree tree = new TestTree();
			tree.Override.NodeStyle = NodeStyle.CheckBox;
			// The level 1 override makes the child an option button once the closer overrides fall
			// back to Default.
			tree.NodeLevelOverrides[1].NodeStyle = NodeStyle.OptionButton;
			UltraTreeNode root = tree.Nodes.Add( "a", "A" );
			// A Standard style on the collection's override outranks both the tree and the level
			// settings for the child, as the first assertions on the child show.
			root.Nodes.Override.NodeStyle = NodeStyle.Standard;
			UltraTreeNode child = root.Nodes.Add( "b", "B" );
			// The root's own override makes it a tri-state box; it does not reach the child, which
			// later resolves as a two-state box.
			root.Override.NodeStyle = NodeStyle.CheckBoxTriState;
			root.Expanded = true;

			Assert.True( root.IsStyleCheckBox && root.IsTriStateCheckBox && !root.IsStyleOptionButton );
			Assert.False( child.IsStyleCheckBox || child.IsStyleOptionButton );
			root.Nodes.Override.NodeStyle = NodeStyle.Default;
			Assert.True( child.IsStyleOptionButton );
			child.Override.NodeStyle = NodeStyle.CheckBox;
			Assert.True( child.IsStyleCheckBox && !child.IsTriStateCheckBox );

			List<string> log = Record( tree );
			// Starting from Unchecked, three clicks step through Checked, Indeterminate and
			// Unchecked, each with a before and an after entry.
			for ( int i = 0; i < 3; i++ )
				tree.ClickAt( tree.CenterOf( root, typeof( NodeCheckBoxUIElement ) ) );

			Assert.Equal( new[] { "before A Checked", "after A Checked", "before A Indeterminate", "after A Indeterminate",
				"before A Unchecked", "after A Unchecked" }, log );

			log.Clear();
			tree.ClickAt( tree.CenterOf( child, typeof( NodeCheckBoxUIElement ) ) );
			tree.ClickAt( tree.CenterOf( child, typeof( NodeCheckBoxUIElement ) ) );
			// The two-state child goes to Checked, then to Unchecked, and never to Indeterminate.
			Assert.Equal( new[] { "before B Checked", "after B Checked", "before B Unchecked", "after B Unchecked" }, log );
		}

		[Fact]
		public void BeforeCheckCanCancelOrReplaceTheNewValueByClickAndInCode()
		{
			TestTree tree = new TestTree();
			tree.Override.NodeStyle = NodeStyle.CheckBox;
			UltraTreeNode node = tree.Nodes.Add( "a", "A" );
			List<string> log = Record( tree );

			// This handler is added after Record, so the logged before entry still shows Checked.
			// With Cancel set, neither the click nor the assignment gives an after entry or a
			// change of state.
			tree.BeforeCheck += ( s, e ) => e.Cancel = true;
			tree.ClickAt( tree.CenterOf( node, typeof( NodeCheckBoxUIElement ) ) );
			node.CheckedState = CheckState.Checked;
			Assert.Equal( CheckState.Unchecked, node.CheckedState );
			Assert.Equal( new[] { "before A Checked", "before A Checked" }, log );

			tree = new TestTree();
			tree.Override.NodeStyle = NodeStyle.CheckBox;
			node = tree.Nodes.Add( "a", "A" );
			log = Record( tree );
			// The after entry reports Indeterminate, so the replaced NewValue is the one applied,
			// and the check box element shows it after layout too.
			tree.BeforeCheck += ( s, e ) => e.NewValue = CheckState.Indeterminate;
			tree.ClickAt( tree.CenterOf( node, typeof( NodeCheckBoxUIElement ) ) );
			Assert.Equal( CheckState.Indeterminate, node.CheckedState );
			tree.LayOut();
			Assert.Equal( CheckState.Indeterminate, ( (NodeCheckBoxUIElement)tree.UIElement.GetDescendant( typeof( NodeCheckBoxUIElement ) ) ).CheckState );
			Assert.Equal( new[] { "before A Checked", "after A Indeterminate" }, log );
		}

		[Fact]
		public void OptionButtonsKeepOneCheckedNodeInEachSiblingGroup()
		{
			TestTree tree = new TestTree();
			// Only the level 1 nodes are option buttons, so the two children of each group form
			// one sibling set.
			tree.NodeLevelOverrides[1].NodeStyle = NodeStyle.OptionButton;
			UltraTreeNode[] groups = { tree.Nodes.Add( "g1", "G1" ), tree.Nodes.Add( "g2", "G2" ) };
			foreach ( UltraTreeNode group in groups )
			{
				group.Nodes.Add( group.Key + "x", group.Text + "x" );
				group.Nodes.Add( group.Key + "y", group.Text + "y" );
				group.Expanded = true;
			}
			UltraTreeNode g1x = groups[0].Nodes[0], g1y = groups[0].Nodes[1], g2x = groups[1].Nodes[0];
			List<string> log = Record( tree );

			tree.ClickAt( tree.CenterOf( g1x, typeof( NodeOptionButtonUIElement ) ) );
			tree.ClickAt( tree.CenterOf( g1y, typeof( NodeOptionButtonUIElement ) ) );
			tree.ClickAt( tree.CenterOf( g2x, typeof( NodeOptionButtonUIElement ) ) );
			// The second click on the already checked G2x logs nothing, so the log holds only six
			// entries. Checking G2x leaves G1y checked because it is in another group.
			tree.ClickAt( tree.CenterOf( g2x, typeof( NodeOptionButtonUIElement ) ) );

			Assert.Equal( CheckState.Unchecked, g1x.CheckedState );
			Assert.Equal( CheckState.Checked, g1y.CheckedState );
			Assert.Equal( CheckState.Checked, g2x.CheckedState );
			Assert.Equal( new[] { "before G1x Checked", "after G1x Checked", "before G1y Checked", "after G1y Checked",
				"before G2x Checked", "after G2x Checked" }, log );

			// Checking in code moves the group's choice too, and a click brings it back.
			g1x.CheckedState = CheckState.Checked;
			Assert.Equal( CheckState.Unchecked, g1y.CheckedState );
			// Unchecking in code leaves no node of G1 checked, and the click after it checks G1x
			// again.
			g1x.CheckedState = CheckState.Unchecked;
			tree.ClickAt( tree.CenterOf( g1x, typeof( NodeOptionButtonUIElement ) ) );
			Assert.Equal( CheckState.Checked, g1x.CheckedState );
		}
	}
}
