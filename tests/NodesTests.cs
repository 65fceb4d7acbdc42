/*
 * Tests the node collection API used from code: adding, inserting, removing and looking up nodes
 * by index and key. It checks how levels, parents and the tree-wide key index follow those
 * changes, and which messages each argument error carries. The last test checks that removing the
 * active, top or hot-tracked node moves that reference to a neighbour, or sets it to null once the
 * tree is empty.
 */
using System;
using System.Collections;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace UltraWinTree.Tests
{
	public class NodesTests
	{
		[Fact]
		public void BuildsATreeInCodeReadBackByIndexKeyAndLevel()
		{
			TestTree tree = new TestTree();
			UltraTreeNode fruit = tree.Nodes.Add( "fruit", "Fruit" );
			UltraTreeNode apple = fruit.Nodes.Add( "apple", "Apple" );
			apple.Nodes.Add( "cox", "Cox" );
			tree.Nodes.Insert( 0, "veg", "Vegetables" );
			tree.Nodes.AddRange( new UltraTreeNode[] { new UltraTreeNode( "nuts", "Nuts" ) } );
			// Add with no arguments gives a default text, Node0 in this tree.
			UltraTreeNode unnamed = tree.Nodes.Add();

			Assert.Equal( "Vegetables,Fruit,Nuts,Node0", TestTree.Texts( tree.Nodes ) );
			Assert.Same( apple, tree.Nodes["fruit"].Nodes["apple"] );
			// Levels count from 0 at the root collection: fruit is 0, apple is 1 and cox is 2.
			Assert.Equal( 2, apple.Nodes["cox"].Level );
			Assert.Same( fruit, apple.Parent );
			Assert.Same( tree, tree.Nodes["nuts"].Control );
			Assert.Equal( 3, tree.Nodes.IndexOf( unnamed ) );

			// Index 3 is the unnamed node, after veg, fruit and nuts.
			tree.Nodes.RemoveAt( 3 );
			tree.Nodes.Remove( fruit );
			Assert.Equal( "Vegetables,Nuts", TestTree.Texts( tree.Nodes ) );
			Assert.False( tree.Nodes.Contains( fruit ) );
		}

		[Fact]
		public void KeysAreUniqueAcrossTheTreeUntilTheirNodesLeaveIt()
		{
			TestTree tree = new TestTree();
			UltraTreeNode fruit = tree.Nodes.Add( "fruit", "Fruit" );
			UltraTreeNode apple = fruit.Nodes.Add( "apple", "Apple" );
			apple.Nodes.Add( "cox", "Cox" );

			// Keys are checked against the whole tree, not only the target collection, so cox
			// under apple blocks a root cox.
			ArgumentException e = Assert.Throws<ArgumentException>( () => tree.Nodes.Add( "cox", "Cox" ) );
			Assert.Contains( "cox", e.Message );
			Assert.Throws<ArgumentException>( () => fruit.Nodes.Insert( 0, "apple" ) );
			Assert.Throws<ArgumentException>( () => tree.Nodes.Add( new UltraTreeNode( "fruit", "Again" ) ) );
			// An empty key is accepted more than once.
			tree.Nodes.Add( "", "no key" );
			tree.Nodes.Add( "", "no key either" );

			// A refused add leaves the node where it was.
			UltraTreeNode veg = tree.Nodes.Add( "veg", "Veg" );
			// The refused add must not detach apple from fruit.
			Assert.Throws<ArgumentException>( () => veg.Nodes.Add( apple ) );
			Assert.Same( fruit, apple.Parent );
			Assert.Equal( 0, apple.Index );

			// Removing a branch frees its keys and those below it; clearing the root frees all.
			fruit.Nodes.Clear();
			tree.Nodes.Add( "apple", "Apple" );
			tree.Nodes.Add( "cox", "Cox" );
			tree.Nodes.Clear();
			tree.Nodes.Add( "fruit", "Fruit" );
		}

		[Fact]
		public void MovingABranchRelevelsItsSubtree()
		{
			TestTree tree = new TestTree();
			UltraTreeNode a = tree.Nodes.Add( "a", "A" );
			UltraTreeNode b = tree.Nodes.Add( "b", "B" );
			UltraTreeNode b1 = b.Nodes.Add( "b1", "B1" );
			UltraTreeNode b2 = b1.Nodes.Add( "b2", "B2" );

			// b keeps its subtree when removed; added under a, every node below it moves down one
			// level.
			tree.Nodes.Remove( b );
			a.Nodes.Add( b );

			Assert.Equal( new[] { 1, 2, 3 }, new[] { b.Level, b1.Level, b2.Level } );
			Assert.Same( a, b.Parent );
		}

		[Fact]
		public void ErrorPathsCarryTheirMessages()
		{
			TestTree tree = new TestTree();

			// Adding an object that is not a node fails with a message naming the node type.
			Assert.Contains( typeof( UltraTreeNode ).FullName, Assert.Throws<ArgumentException>( () => tree.Nodes.Add( (object)"text" ) ).Message );
			Assert.Contains( "array", Assert.Throws<ArgumentException>( () => tree.Nodes.AddRange( null ) ).Message );
			// A null element fails with its array index, 1, in the message.
			Assert.Contains( "1", Assert.Throws<ArgumentException>(
				() => tree.Nodes.AddRange( new UltraTreeNode[] { new UltraTreeNode( "x", "X" ), null } ) ).Message );

			// Used through the non-generic IList so that the object overloads are called.
			IList levels = tree.NodeLevelOverrides;
			Assert.Contains( "null", Assert.Throws<ArgumentException>( () => levels.Add( null ) ).Message );
			Assert.Contains( "String", Assert.Throws<ArgumentException>( () => levels.Insert( 0, "x" ) ).Message );
			Assert.Contains( "Int32", Assert.Throws<ArgumentException>( () => tree.NodeLevelOverrides.Remove( (object)5 ) ).Message );
			// RemoveAt with index 2 fails with a message that mentions the index.
			Assert.Contains( "index", Assert.Throws<ArgumentException>( () => tree.NodeLevelOverrides.RemoveAt( 2 ) ).Message );
			// Setting an item by index is unsupported, even when the value is an Override.
			Assert.Throws<NotSupportedException>( () => levels[0] = new Override( tree ) );
		}

		[Fact]
		public void RemovingTheActiveOrTopNodeHandsOnToANeighbour()
		{
			TestTree tree = new TestTree();
			tree.Size = new System.Drawing.Size( 200, 50 );
			for ( int i = 0; i < 6; i++ )
				tree.Nodes.Add( "n" + i, "Node " + i );

			tree.ActiveNode = tree.Nodes[2];
			// Removing the active node activates the next one: Node 3 moves into index 2.
			tree.Nodes.Remove( tree.Nodes[2] );
			Assert.Equal( "Node 3", tree.ActiveNode.Text );

			tree.ActiveNode = tree.Nodes[4];
			// The nodes are now 0, 1, 3, 4, 5. Removing the last one, Node 5, hands activation
			// back to the previous node, Node 4.
			tree.Nodes.RemoveAt( 4 );
			Assert.Equal( "Node 4", tree.ActiveNode.Text );

			tree.TopNode = tree.Nodes[1];
			// With nodes 0, 1, 3 and 4, removing the top node Node 1 makes Node 3 the top.
			tree.Nodes.RemoveAt( 1 );
			Assert.Equal( "Node 3", tree.TopNode.Text );

			tree.HotTrackingNode = tree.Nodes[0];
			UltraTreeNode reported = tree.Nodes[0];
			tree.AfterActivate += ( s, e ) => reported = e.TreeNode;
			// Clearing raises AfterActivate with a null node and resets all three references.
			tree.Nodes.Clear();
			Assert.Null( reported );
			Assert.Null( tree.TopNode );
			Assert.Null( tree.ActiveNode );
			Assert.Null( tree.HotTrackingNode );
		}
	}
}
