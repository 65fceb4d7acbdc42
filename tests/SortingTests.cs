/*
 * Checks how node collections sort: on insert, on a change of setting, with a custom comparer, and
 * as settings resolve from node to collection to level to tree. The NodeLevelOverrides tests also
 * check that levels are created when read and shift with Add, Insert, Remove and Clear. `Boxes`
 * lays the tree out and lists the levels that draw a check box, so level changes are checked
 * through the UI elements.
 */
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace UltraWinTree.Tests
{
	public class SortingTests
	{
		/// <summary>
		/// Orders nodes by text length alone, so nodes of equal length compare as 0. For example,
		/// "fig" against "pear" gives 3 - 4 = -1.
		/// </summary>
		class ByLength : IComparer
		{
			public int Compare( object x, object y ) => ( (UltraTreeNode)x ).Text.Length - ( (UltraTreeNode)y ).Text.Length;
		}

		[Fact]
		public void AddPutsNodesInOrderAndChangingTheSettingResorts()
		{
			TestTree tree = new TestTree();
			UltraTreeNode root = tree.Nodes.Add( "r", "Root" );
			root.Nodes.Override.Sort = SortType.Ascending;
			foreach ( string text in new[] { "pear", "apple", "quince", "fig" } )
				root.Nodes.Add( text, text );
			Assert.Equal( "apple,fig,pear,quince", TestTree.Texts( root.Nodes ) );

			// Points TopNode at the third child before the re-sort. The assert after it expects
			// TopNode to be back at the root.
			tree.TopNode = root.Nodes[2];
			root.Nodes.Override.Sort = SortType.Descending;
			Assert.Equal( "quince,pear,fig,apple", TestTree.Texts( root.Nodes ) );
			Assert.Same( root, tree.TopNode );

			root.Nodes.Override.SortComparer = new ByLength();
			root.Nodes.Override.Sort = SortType.Ascending;
			root.Nodes.Add( "kiwis", "kiwis" );
			// Lengths 3, 4, 5, 5, 6. The new "kiwis" lands ahead of "apple", which has the same
			// length.
			Assert.Equal( "fig,pear,kiwis,apple,quince", TestTree.Texts( root.Nodes ) );

			root.Nodes.Override.Sort = SortType.Descending;
			root.Nodes.Add( "bananas", "bananas" );
			// "bananas" is the longest at 7, so the descending length sort puts it first.
			Assert.StartsWith( "bananas,quince,", TestTree.Texts( root.Nodes ) );
		}

		[Fact]
		public void LevelAndTreeSortSettingsSortTheirCollections()
		{
			TestTree tree = new TestTree();
			foreach ( string text in new[] { "b", "c", "a" } )
				tree.Nodes.Add( text, text ).Nodes.AddRange( new[] { new UltraTreeNode( text + "2", "2" ), new UltraTreeNode( text + "1", "1" ) } );

			// The tree-wide setting sorts both levels, the roots and each node's children.
			tree.Override.Sort = SortType.Ascending;
			Assert.Equal( "a,b,c", TestTree.Texts( tree.Nodes ) );
			Assert.Equal( "1,2", TestTree.Texts( tree.Nodes["b"].Nodes ) );

			// Level 1 overrides the tree for child collections only, so the roots stay ascending.
			tree.NodeLevelOverrides[1].Sort = SortType.Descending;
			Assert.Equal( "a,b,c", TestTree.Texts( tree.Nodes ) );
			Assert.Equal( "2,1", TestTree.Texts( tree.Nodes["c"].Nodes ) );

			tree.NodeLevelOverrides[0].Sort = SortType.Descending;
			tree.Nodes.Add( "d", "d" );
			Assert.Equal( "d,c,b,a", TestTree.Texts( tree.Nodes ) );

			// Settings that arrive whole re-sort as a Sort change does.
			tree.NodeLevelOverrides[0].Reset();
			Assert.Equal( "a,b,c,d", TestTree.Texts( tree.Nodes ) );
			Override ascending = new Override( null );
			ascending.Sort = SortType.Ascending;
			// A whole Override assigned to B's children beats level 1's descending setting for
			// that collection only.
			tree.Nodes["b"].Nodes.Override = ascending;
			Assert.Equal( "1,2", TestTree.Texts( tree.Nodes["b"].Nodes ) );
		}

		[Fact]
		public void ANodeEqualToTheLastIsInsertedAtTheEnd()
		{
			TestTree tree = new TestTree();
			tree.Override.Sort = SortType.Ascending;
			foreach ( string text in new[] { "a", "b", "c", "d", "e" } )
				tree.Nodes.Add( text, text );

			// Runs the insert on another thread with a 5 second wait, so a sorted insert that
			// never returns fails the test instead of stalling the run.
			Thread adding = new Thread( () => tree.Nodes.Add( "x", "e" ) );
			adding.Start();
			Assert.True( adding.Join( 5000 ), "the sorted insert did not return" );
			Assert.Equal( "a,b,c,d,e,e", TestTree.Texts( tree.Nodes ) );
		}

		[Fact]
		public void TheRootCollectionInsertsByItsOwnAndItsLevelsSettings()
		{
			TestTree tree = new TestTree();
			foreach ( string text in new[] { "pear", "fig", "quince" } )
				tree.Nodes.Add( text, text );
			// Setting Sort on the root collection re-sorts the three nodes already there, and
			// "apple" is then inserted in order.
			tree.Nodes.Override.Sort = SortType.Ascending;
			tree.Nodes.Add( "apple", "apple" );
			Assert.Equal( "apple,fig,pear,quince", TestTree.Texts( tree.Nodes ) );

			tree.NodeLevelOverrides[0].SortComparer = new ByLength();
			// The result sorts by length, combining the collection's Ascending with the comparer
			// taken from level 0.
			tree.Nodes.Add( "bananas", "bananas" );
			Assert.Equal( "fig,pear,apple,quince,bananas", TestTree.Texts( tree.Nodes ) );
		}

		[Fact]
		public void SettingsResolveFromNodeToCollectionToLevelToTree()
		{
			TestTree tree = new TestTree();
			UltraTreeNode child = tree.Nodes.Add( "r", "Root" ).Nodes.Add( "c", "Child" );

			// With nothing set, Single comes from the default.
			Assert.Equal( SelectType.Single, child.SelectionTypeResolved );
			tree.Override.SelectionType = SelectType.None;
			Assert.Equal( SelectType.None, child.SelectionTypeResolved );
			tree.NodeLevelOverrides[1].SelectionType = SelectType.Extended;
			Assert.Equal( SelectType.Extended, child.SelectionTypeResolved );
			// The level 1 setting reaches only the child, so the root node still resolves None
			// from the tree.
			Assert.Equal( SelectType.None, tree.Nodes[0].SelectionTypeResolved );
			child.ParentNodesCollection.Override.NodeStyle = NodeStyle.OptionButton;
			child.ParentNodesCollection.Override.SelectionType = SelectType.ExtendedAutoDrag;
			// The collection's setting wins over the level's.
			Assert.Equal( SelectType.ExtendedAutoDrag, child.SelectionTypeResolved );
			child.Override.SelectionType = SelectType.SingleAutoDrag;
			// The node's own setting wins over all of the others.
			Assert.Equal( SelectType.SingleAutoDrag, child.SelectionTypeResolved );
			Assert.True( child.IsStyleOptionButton );
			child.Override.NodeStyle = NodeStyle.CheckBoxTriState;
			Assert.True( child.IsStyleCheckBox && child.IsTriStateCheckBox );
		}

		[Fact]
		public void ATreeWithOnlyALowerLevelSetDisposes()
		{
			TestTree tree = new TestTree();
			// Writing to level 1 creates levels 0 and 1. Disposing must cope with level 0 being
			// unset.
			tree.NodeLevelOverrides[1].NodeStyle = NodeStyle.CheckBox;
			tree.Dispose();
		}

		/// <summary>The levels whose node draws a check box, after a layout.</summary>
		static string Boxes( TestTree tree, UltraTreeNode[] chain )
		{
			// Lays the tree out first so that the check box elements reflect the current settings.
			// The digits are concatenated, and an empty result means no check boxes.
			tree.LayOut();
			string levels = "";
			foreach ( UltraTreeNode node in chain )
				if ( null != tree.UIElement.GetDescendant( typeof( NodeCheckBoxUIElement ), new object[] { node } ) )
					levels += node.Level;
			return levels;
		}

		[Fact]
		public void LevelOverridesAreCreatedOnReadAndKeptInOrder()
		{
			TestTree tree = new TestTree();
			UltraTreeNode[] chain = new UltraTreeNode[4];
			chain[0] = tree.Nodes.Add( "0", "0" );
			for ( int i = 1; i < 4; i++ )
				chain[i] = chain[i - 1].Nodes.Add( "" + i, "" + i );
			// Expands every node so that all four levels get elements.
			tree.ExpandAll();
			NodeLevelOverridesCollection levels = tree.NodeLevelOverrides;
			Assert.False( levels.ShouldSerialize() );

			// Reading index 2 creates levels 0 to 2, which gives Count 3.
			Override third = levels[2];
			Assert.Equal( 3, levels.Count );
			third.NodeStyle = NodeStyle.CheckBox;
			Assert.True( levels.ShouldSerialize() );
			Assert.Equal( "2", Boxes( tree, chain ) );

			Override added = new Override( null );
			added.NodeStyle = NodeStyle.CheckBox;
			// Appends a fourth level, so level 3 also draws check boxes.
			levels.Add( added );
			Assert.Equal( "23", Boxes( tree, chain ) );
			Override inserted = new Override( tree );
			// Inserting at 0 shifts every level down one. The old level 2 becomes level 3, and the
			// old level 3 moves past the depth of the chain.
			levels.Insert( 0, inserted );
			Assert.Equal( "3", Boxes( tree, chain ) );
			Assert.Equal( 1, levels.IndexOf( levels[1] ) );

			levels.Remove( inserted );
			Assert.Equal( "23", Boxes( tree, chain ) );
			// Removing level 0 shifts the others up, so the check box levels become 1 and 2.
			levels.RemoveAt( 0 );
			Assert.Equal( "12", Boxes( tree, chain ) );
			levels.Clear();
			Assert.Equal( "", Boxes( tree, chain ) );
		}
	}
}
