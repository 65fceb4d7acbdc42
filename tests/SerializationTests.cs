/*
 * Round-trips UltraTree nodes, node collections and level overrides through binary serialization,
 * then checks what survives once they are put into a second tree. `RoundTrip` is the single
 * serialize-and-read path for every test. The asserts cover sorting, keys, levels, owning control,
 * appearance, check state and tag.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace UltraWinTree.Tests
{
	public class SerializationTests
	{
		/// <summary>
		/// Serializes into memory and reads the value back as T. The cast throws if the stream
		/// holds another type.
		/// </summary>
		static T RoundTrip<T>( T value )
		{
			var formatter = new BinaryFormatter();
			using ( var stream = new MemoryStream() )
			{
				formatter.Serialize( stream, value );
				// Rewinds the stream, because Deserialize reads from the current position, which
				// is at the end after writing.
				stream.Position = 0;
				return (T)formatter.Deserialize( stream );
			}
		}

		[Fact]
		public void ANodeWithTwoLevelsOfChildrenIsRestoredIntoANewTree()
		{
			TestTree tree = new TestTree();
			UltraTreeNode fruit = tree.Nodes.Add( "fruit", "Fruit" );
			fruit.Nodes.Override.Sort = SortType.Ascending;
			fruit.Nodes.Add( "pear", "Pear" );
			fruit.Nodes.Add( "apple", "Apple" ).Nodes.Add( "cox", "Cox" );
			fruit.Expanded = true;
			fruit.Tag = "tagged";
			fruit.Override.NodeAppearance.BackColor = System.Drawing.Color.Red;
			fruit.Nodes["pear"].CheckedState = CheckState.Checked;

			// Only the Fruit node is serialized, together with its two levels of children.
			UltraTreeNode restored = RoundTrip( fruit );
			TestTree other = new TestTree();
			// Attaching the restored node is what gives its subtree a Control and levels in the
			// new tree.
			other.Nodes.AddRange( new[] { restored } );

			Assert.Equal( "Apple,Pear", TestTree.Texts( restored.Nodes ) );
			Assert.Same( restored.Nodes["apple"].Nodes["cox"], other.Nodes["fruit"].Nodes["apple"].Nodes["cox"] );
			Assert.Equal( 2, restored.Nodes["apple"].Nodes["cox"].Level );
			Assert.Same( other, restored.Nodes["apple"].Nodes["cox"].Control );
			Assert.True( restored.Expanded );
			Assert.Equal( "tagged", restored.Tag );
			Assert.Equal( System.Drawing.Color.Red, restored.Override.NodeAppearance.BackColor );
			Assert.Equal( CheckState.Checked, restored.Nodes["pear"].CheckedState );
			// The restored Cox key is registered in the new tree, so adding the same key again at
			// the root throws.
			Assert.Throws<System.ArgumentException>( () => other.Nodes.Add( "cox", "Cox" ) );

			// The restored collection's Override still re-sorts it.
			restored.Nodes.Override.Sort = SortType.Descending;
			Assert.Equal( "Pear,Apple", TestTree.Texts( restored.Nodes ) );
		}

		[Fact]
		public void ANodesCollectionKeepsItsOverrideAndTag()
		{
			TestTree tree = new TestTree();
			tree.Nodes.Add( "a", "A" );
			tree.Nodes.Add( "b", "B" );
			tree.Nodes.Tag = 42;
			tree.Nodes.Override.Sort = SortType.Descending;

			// The collection is descending, so the restored texts read B,A.
			TreeNodesCollection restored = RoundTrip( tree.Nodes );

			Assert.Equal( "B,A", TestTree.Texts( restored ) );
			Assert.Equal( 42, restored.Tag );
			Assert.Equal( SortType.Descending, restored.Override.Sort );
		}

		[Fact]
		public void LevelOverridesAreRestoredAndHandedToATree()
		{
			TestTree tree = new TestTree();
			tree.NodeLevelOverrides[0].Sort = SortType.Descending;
			tree.NodeLevelOverrides[1].NodeStyle = NodeStyle.CheckBox;
			tree.NodeLevelOverrides[1].SelectedNodeAppearance.ForeColor = System.Drawing.Color.Green;

			NodeLevelOverridesCollection restored = RoundTrip( tree.NodeLevelOverrides );
			Assert.Equal( System.Drawing.Color.Green, restored[1].SelectedNodeAppearance.ForeColor );

			TestTree other = new TestTree();
			UltraTreeNode a = other.Nodes.Add( "a", "A" );
			other.Nodes.Add( "b", "B" );
			UltraTreeNode a1 = a.Nodes.Add( "a1", "A1" );
			// Expands A so that A1 is laid out and its check box element can be found.
			a.Expanded = true;
			for ( int i = 0; i < restored.Count; i++ )
				other.NodeLevelOverrides[i].CopyFrom( restored[i] );

			Assert.Equal( "B,A", TestTree.Texts( other.Nodes ) );
			other.ClickAt( other.CenterOf( a1, typeof( NodeCheckBoxUIElement ) ) );
			Assert.Equal( CheckState.Checked, a1.CheckedState );
		}
	}
}
