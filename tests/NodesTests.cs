using System;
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

			Assert.Equal( new[] { "Vegetables", "Fruit", "Nuts" }, new[] { tree.Nodes[0].Text, tree.Nodes[1].Text, tree.Nodes[2].Text } );
			Assert.Same( apple, tree.Nodes["fruit"].Nodes["apple"] );
			Assert.Equal( 2, apple.Nodes["cox"].Level );
			Assert.Same( fruit, apple.Parent );
			Assert.Same( tree, tree.Nodes["nuts"].Control );
			Assert.Throws<ArgumentException>( () => fruit.Nodes.Add( "cox", "Another Cox" ) );

			tree.Nodes.Remove( fruit );
			Assert.Equal( 2, tree.Nodes.Count );
			tree.Nodes.Add( "cox", "Cox again" );
		}
	}
}
