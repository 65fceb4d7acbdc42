/*
 * Tests the modal designer editor for the tree's Nodes property by driving its dialog through
 * control names. EditNodes gets the editor through TypeDescriptor, checks that it is modal, and
 * calls EditValue with a Designer that supplies the editor service. Designer's ShowDialog runs the
 * test's actions from the form's Shown event. If an action throws, Designer closes the form and
 * rethrows the exception once ShowDialog returns, so a failed assertion fails the test instead of
 * leaving the modal loop waiting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace UltraWinTree.Tests
{
	public class EditorTests
	{
		/// <summary>Shows the dialog modally and, once it is shown, runs the given clicks on it.</summary>
		class Designer : IServiceProvider, IWindowsFormsEditorService
		{
			/// <summary>
			/// Must be set before the editor shows its dialog; it runs once, on Shown.
			/// </summary>
			public Action<Form> Act;
			/// <summary>
			/// Only the editor service is provided; any other service type gets null.
			/// </summary>
			public object GetService( Type type ) => type == typeof( IWindowsFormsEditorService ) ? this : null;
			/// <summary>
			/// The drop-down members do nothing, because EditNodes asserts a modal edit style.
			/// </summary>
			public void CloseDropDown() { }
			public void DropDownControl( Control control ) { }
			public DialogResult ShowDialog( Form form )
			{
				Exception error = null;
				form.Shown += ( s, e ) =>
				{
					// An exception here would otherwise escape inside the dialog's message loop;
					// closing the form lets ShowDialog return.
					try { this.Act( form ); }
					catch ( Exception x ) { error = x; form.Close(); }
				};
				// Blocks until the actions press OK or Cancel, or until the catch closes the form.
				DialogResult result = form.ShowDialog();
				// Rethrown outside the dialog so xUnit records the original failure.
				if ( error != null ) throw error;
				return result;
			}
		}

		/// <summary>
		/// Searches nested controls and takes the first match; indexing the empty array throws if
		/// no control has that name.
		/// </summary>
		static T Find<T>( Form form, string name ) where T : Control => (T)form.Controls.Find( name, true )[0];
		static void Press( Form form, string name ) => Find<Button>( form, name ).PerformClick();
		/// <summary>
		/// Always writes to the dialog's node text box, which holds the text of the node being
		/// edited.
		/// </summary>
		static void Type( Form form, string text ) => Find<TextBox>( form, "nodeTextBox" ).Text = text;

		static TestTree Fruit()
		{
			TestTree tree = new TestTree();
			tree.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.True;
			tree.Nodes.Add( "fruit", "Fruit" ).Nodes.Add( "apple", "Apple" );
			return tree;
		}

		static object EditNodes( TestTree tree, Action<Form> act )
		{
			UITypeEditor editor = (UITypeEditor)TypeDescriptor.GetProperties( tree )["Nodes"].GetEditor( typeof( UITypeEditor ) );
			Assert.Equal( UITypeEditorEditStyle.Modal, editor.GetEditStyle() );
			// The tests compare this result with tree.Nodes to check that the same collection
			// comes back.
			return editor.EditValue( null, new Designer { Act = act }, tree.Nodes );
		}

		[Fact]
		public void NodeEditorAddsRenamesDeletesAndOkMovesTheNodesIntoTheTree()
		{
			TestTree tree = Fruit();
			UltraTreeNode activated = null;
			tree.AfterActivate += ( s, e ) => activated = e.TreeNode;
			string label = null, afterDelete = null, edited = null;
			bool closedByEnter = true;
			object result = EditNodes( tree, form =>
			{
				// Adds root Veg, child Leek under it, then sibling Onion, and deletes Onion; the
				// asserts expect Leek to be active and shown afterwards.
				Press( form, "addRootButton" );
				Type( form, "Veg" );
				Press( form, "addChildButton" );
				Type( form, "Leek" );
				Press( form, "addSiblingButton" );
				Type( form, "Onion" );
				Press( form, "deleteButton" );
				label = Find<Label>( form, "activeNodeLabel" ).Text;
				afterDelete = Find<TextBox>( form, "nodeTextBox" ).Text;

				// Enter in the tree's label edit box ends the edit, not the dialog.
				UltraTree editorTree = Find<UltraTree>( form, "treeView1" );
				Assert.True( editorTree.BeginEdit() );
				Control box = editorTree.Controls[0];
				box.Text = "Leeks";
				// A raw Enter key message is passed through the edit box's preprocessing, as a
				// real keystroke would be, to check that the dialog does not take it as closing.
				Message enter = Message.Create( box.Handle, 0x100, (IntPtr)Keys.Enter, IntPtr.Zero );
				box.PreProcessControlMessage( ref enter );
				closedByEnter = form.DialogResult != DialogResult.None;
				// Ends the edit and keeps its text, which the node text box then shows.
				editorTree.TerminateEditing( editorTree.EditNode, true );
				edited = Find<TextBox>( form, "nodeTextBox" ).Text;
				// OK moves the edited nodes into the tree. The asserts below check text, parent,
				// level, key lookup and owning control.
				Press( form, "OK" );
			} );

			Assert.Same( tree.Nodes, result );
			Assert.Equal( "Leek", label );
			Assert.Equal( "Leek", afterDelete );
			Assert.False( closedByEnter );
			Assert.Equal( "Leeks", edited );
			Assert.Equal( 2, tree.Nodes.Count );
			UltraTreeNode apple = tree.Nodes["fruit"].Nodes["apple"];
			UltraTreeNode veg = tree.Nodes[1];
			Assert.Equal( "Apple", apple.Text );
			// The tree's key index still finds the original apple node.
			Assert.Same( apple, tree.TreeNodeKeys["apple"] );
			Assert.Equal( "Veg", veg.Text );
			Assert.Single( veg.Nodes );
			Assert.Equal( "Leeks", veg.Nodes[0].Text );
			Assert.Equal( 1, veg.Nodes[0].Level );
			foreach ( UltraTreeNode node in new[] { apple, veg, veg.Nodes[0] } )
				Assert.Same( tree, node.Control );
			Assert.Same( veg, veg.Nodes[0].Parent );
			// Activation during OK reports the first root node.
			Assert.Same( tree.Nodes[0], activated );
		}

		[Fact]
		public void PropertyDialogCancelRestoresTheNodeAndEditorCancelLeavesTheTree()
		{
			TestTree tree = Fruit();
			UltraTreeNode fruit = tree.Nodes[0];
			// Gives the node an image that the property dialog must leave untouched on cancel.
			fruit.LeftImages.Add( 1 );
			UltraTreeNode copy = null;
			object shown = null;
			EditNodes( tree, form =>
			{
				EventHandler idle = null;
				// The property dialog runs its own modal loop, so this handler finds it through
				// Application.Idle and removes itself after the first match.
				idle = ( s, e ) =>
				{
					foreach ( Form open in Application.OpenForms )
					{
						if ( !( open is NodePropertyDialog dialog ) )
							continue;
						Application.Idle -= idle;
						// The grid edits a copy, not the node itself, as the final NotSame assert
						// checks.
						copy = (UltraTreeNode)( shown = Find<PropertyGrid>( dialog, "propertyGrid1" ).SelectedObject );
						TypeDescriptor.GetProperties( copy )["Text"].SetValue( copy, "Grape" );
						copy.LeftImages.Add( 0 );
						copy.Override.NodeAppearance.BackColor = Color.Red;
						// Cancel must undo the text, image and colour changes made to the copy;
						// the three asserts after Press check this.
						Press( dialog, "Cancel" );
						return;
					}
				};
				Application.Idle += idle;
				Press( form, "editButton" );
				Assert.Equal( "Fruit", copy.Text );
				Assert.Equal( new object[] { 1 }, copy.LeftImages.ToArray() );
				Assert.NotEqual( Color.Red, copy.Override.NodeAppearance.BackColor );

				Type( form, "Changed" );
				Press( form, "addRootButton" );
				// Cancelling the node editor discards both the text change and the added root.
				Press( form, "Cancel" );
			} );

			Assert.NotSame( fruit, shown );
			Assert.Single( tree.Nodes );
			Assert.Same( fruit, tree.Nodes[0] );
			Assert.Equal( "Fruit", fruit.Text );
			Assert.Same( tree, fruit.Nodes["apple"].Control );
		}
	}
}
