using System;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// The selected nodes of a tree, or the selection that BeforeSelect proposes.
	/// </summary>
	public class SelectedNodesCollection : SubObjectsCollectionBase
	{
		/// <summary>
		/// The node at the index.
		/// </summary>
		public UltraTreeNode this[ int index ]
		{
			get { return (UltraTreeNode)this.GetItem( index ); }
		}

		/// <summary>
		/// Enumerates the nodes.
		/// </summary>
		public NodeEnumerator GetEnumerator()
		{
			return new NodeEnumerator( this );
		}

		internal void InternalAddNode( UltraTreeNode node )
		{
			if ( !this.Contains( node ) )
				this.InternalAdd( node );
		}

		internal void InternalRemoveNode( UltraTreeNode node )
		{
			this.InternalRemove( node );
		}

		internal void InternalClearNodes()
		{
			this.InternalClear();
		}
	}
}
