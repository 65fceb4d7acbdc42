using System;
using System.Drawing;

namespace Infragistics.Win.UltraWinTree
{
	internal partial class VisibleNodesManager
	{
		internal VisibleNodesManager( UltraTree tree )
		{
			this.tree = tree;
			this.isDirty = true;
		}

		/// <summary>
		/// Rebuilds the list: the visible nodes whose ancestors are all expanded, in display order.
		/// </summary>
		internal void GetVisibleNodes()
		{
			this.visibleNodesList.Clear();
			this.AddVisibleNodes( this.tree.Nodes );
			this.UpdateScrollSize();
		}

		private void AddVisibleNodes( TreeNodesCollection nodes )
		{
			foreach ( UltraTreeNode node in nodes )
			{
				if ( !node.Visible )
					continue;

				this.visibleNodesList.Add( node );

				if ( node.Expanded )
					this.AddVisibleNodes( node.Nodes );
			}
		}

		/// <summary>
		/// Adds the number of the node's descendants to count.
		/// </summary>
		internal void AddChildNodeCount( UltraTreeNode node, ref int count )
		{
			foreach ( UltraTreeNode child in node.Nodes )
			{
				count++;
				this.AddChildNodeCount( child, ref count );
			}
		}

		/// <summary>
		/// The scrollable area: as wide as the widest visible node and as high as all of them.
		/// </summary>
		internal void UpdateScrollSize()
		{
			this.isScrollSizeDirty = false;

			int width = 0;

			foreach ( UltraTreeNode node in this.visibleNodesList )
				width = Math.Max( width, this.tree.GetNodeWidth( node ) );

			this.scrollSize = new Size( width, this.visibleNodesList.Count * this.tree.ItemHeight );
		}
	}
}
