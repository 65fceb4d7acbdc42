using System;
using System.ComponentModel;
using Infragistics.Win;
using System.Drawing;
using System.Collections;
using Infragistics.Shared;
using System.Windows.Forms;
using Infragistics.Shared.Serialization;
using System.Runtime.Serialization;
namespace Infragistics.Win.UltraWinTree
{
	// --------------------------------------------------------------------------------------
	[Serializable]
	[ListBindable( false )]
	public  class TreeNodesCollection 
		: KeyedSubObjectsCollectionBase
		, IList, ISerializable, IComparer, IDeserializationCallback
	{
		#region Private Vars

		/// <summary>
		/// Owning tree. Null until a constructor or InternalSetControl supplies it, so most members
		/// test it before use.
		/// </summary>
		private UltraTree					control		= null;
		/// <summary>
		/// Capacity reported through InitialCapacity. Deserialization raises it to the saved count.
		/// </summary>
		private int							initSize	= 5;
		private UltraTreeNode				parentNode	= null;
		/// <summary>
		/// Index of the checked option-button node, or -1 when none is checked. At most one node in
		/// this collection holds the checked state.
		/// </summary>
		private int							checkedOptionButtonIndex = -1;
		/// <summary>
		/// Created lazily by the Override getter. HasOverride tests this field so that reading it
		/// does not create an instance.
		/// </summary>
		private Override					propsOverride		= null;

		#endregion Private Vars

		internal TreeNodesCollection( int initialCapacity )
		{
			this.initSize = initialCapacity;
		}

		#region CompareItemTo
		/// <summary>
		/// Negative means the item goes before this[index]. The descending flip applies to a
		/// supplied comparer as to the node's own CompareTo, as in IComparer.Compare.
		/// </summary>
		private int CompareItemTo(UltraTreeNode itemToCompare, System.Collections.IComparer comparer, int index )
		{
			int compared;

			// this if for infragistics IComparer implementation
			if ( comparer != null )
			{
				compared = comparer.Compare(itemToCompare, this[index]);
			}
			else
			{
				// otherwise - raw comparison (assumes items implement IComparable, of course!)
				compared = itemToCompare.CompareTo(this[index]);
			}

			// if sorting, reverse comparison for descending sort
			//
			if ( this.SortResolved == SortType.Descending)
				compared *= -1;

			return compared;
		}
		#endregion CompareItemTo

		#region InsertSorted
		/// <summary>
		/// Keeps the list ordered by inserting at the position found by comparison. Equal items go
		/// after a single existing item; in the binary search they go at the position of the equal
		/// middle item.
		/// </summary>
		private void InsertSorted( UltraTreeNode itemToInsert, System.Collections.IComparer comparer )
		{
			// handle easy cases
			//
			if (this.Count == 0)
			{
				this.AddNodeInternal(itemToInsert);
				return;
			}
			else if (this.Count == 1)
			{
				int result = this.CompareItemTo(itemToInsert, comparer, 0);

				// item to add belongs either before or after the existing item
				//
				if ( result == 0 || result > 0 )
					this.AddNodeInternal( itemToInsert );
				else
					this.InsertNodeInternal( 0, itemToInsert );

				return;
			}
			else if (this.CompareItemTo(itemToInsert, comparer, 0) < 0 )
			{
				// belongs at the beginning
				this.InsertNodeInternal( 0, itemToInsert );
				return;
			}
			else if (this.CompareItemTo(itemToInsert, comparer, this.Count - 1) >= 0 )
			{
				// belongs at the end
				this.AddNodeInternal( itemToInsert );
				return;
			}
			else if (this.Count == 2)
			{
				// belongs in between exactly two items
				this.InsertNodeInternal( 1, itemToInsert );
				return;
			}

			// if we get here, we can assume we have at least three items 

			// standard binary search
			//
			// Implementation note: we could use something like the shell sort
			// algorithm for an theoretical efficiency improvement, but typically
			// the small size n makes the constant coefficients more of a concern.
			int low = 0;
			int high = this.Count - 1;
			// Starts at the midpoint; for example, with Count 5 the values are low 0, high 4 and
			// middle 2.
			int middle = (high - low) / 2;
			int i = 0;
			bool done = false;

			while( ! done )
			{
				// check if we've found our spot
				//
				if( (this.CompareItemTo(itemToInsert, comparer, middle) > 0 && this.CompareItemTo(itemToInsert, comparer, middle + 1) < 0) ||
					(this.CompareItemTo(itemToInsert, comparer, middle) < 0 && this.CompareItemTo(itemToInsert, comparer, middle + 1) > 0) )
				{
					this.InsertNodeInternal( middle + 1, itemToInsert );
					return;
				}
				else if( (this.CompareItemTo(itemToInsert, comparer, middle) > 0 && this.CompareItemTo(itemToInsert, comparer, middle - 1) < 0) ||
					(this.CompareItemTo(itemToInsert, comparer, middle) < 0 && this.CompareItemTo(itemToInsert, comparer, middle - 1) > 0) )
				{
					this.InsertNodeInternal( middle, itemToInsert );
					return;
				}

					// if we didn't find it, continue the search
					//
				else if (this.CompareItemTo(itemToInsert, comparer, middle) == 0)
				{
					this.InsertNodeInternal( middle, itemToInsert );
					return;
				}
				else if (this.CompareItemTo(itemToInsert, comparer, middle) > 0)
				{
					// Narrows toward the upper half. Low takes middle, not middle + 1, so the
					// halving relies on (high - low) / 2 to converge.
					low = middle;
				}
				else
				{
					high = middle;
				}

				i = (high - low) / 2;
				middle = low + i;

				// An item equal to the last one was added at the end above, so low and high do not
				// meet before a spot is found.
				if ( low == high )
				{
					// we've hit a snag in the add
					done = true;
				}
			}
		}//end - InsertSorted
		#endregion //InsertSorted

		#region AssureNodeConsistentWithSortSettings(...)
		//
		// Summary: Adds the given node, while considering any possible sorting
		//
		// Parameters:
		//		node - the node to add
		//
		// Returns: true if adding the node performed any sorting, false otherwise
		internal bool AssureNodeConsistentWithSortSettings( UltraTreeNode node )
		{
			if( SortType.Ascending == this.SortResolved ||
				SortType.Descending == this.SortResolved )
			{
				this.InsertSorted( node, this.SortComparerResolved );
				return true;
			}

			return false;
		}//end - AssureNodeConsistentWithSortSettings
		#endregion //AssureNodeConsistentWithSortSettings

		internal TreeNodesCollection( UltraTree owningControl, UltraTreeNode parentNode )
		{
			this.control		= owningControl;
			this.parentNode		= parentNode;
 
		}


		/// <summary>
		/// Adds one node per key, using the key as its text. Duplicate keys fail through
		/// ValidateKey when a control is present.
		/// </summary>
		internal TreeNodesCollection( UltraTree owningControl, UltraTreeNode parentNode, string[] keys )
		{
			this.control		= owningControl;
			this.parentNode		= parentNode;

			for ( int i = 0; i < keys.Length ; ++i )
				this.Add( keys[i] );
		}

		/// <summary>
		/// Despite the name, only this collection is re-sorted. The visible-node cache is marked
		/// dirty because display order changed.
		/// </summary>
		internal void SortSelfAndDescendants( )
		{
			if( null == this.Control )
				return;

			//Call SortSelfOnly on yourself
			//
			if ( this.SortResolved == SortType.Ascending || this.SortResolved == SortType.Descending )
			{
				this.SortSelfOnly( );

				//Dirty the Visible Nodes' Manager
				//
				if( null != this.Control )
					this.Control.VisibleNodesManager.IsDirty = true;
			}
		}

		internal void SortSelfOnly()
		{
			// Passes this collection as the IComparer, so sorting follows Compare, including the
			// descending flip.
			if ( this.Count > 0 )
				this.List.Sort( this );
		}


		/// <summary>
		/// Nodes are recognised by entry type, not by name, because GetObjectData stores each node
		/// under its index as the name.
		/// </summary>
		protected TreeNodesCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
		{
			SerializationEntry entry;
			UltraTreeNode node;

			SerializationInfoEnumerator e = info.GetEnumerator();

			while (e.MoveNext())
			{
				entry = e.Current;

				// handle collection of TreeNodes
				if ( entry.ObjectType == typeof(UltraTreeNode ) )
				{
					node = (UltraTreeNode)Utils.DeserializeProperty( entry, 
						typeof(UltraTreeNode ), null );

					if ( node != null )
					{
						this.InternalAdd(node);
					}

					continue;
				}

				switch ( entry.Name )
				{
					case "Count":
						// Keeps the larger of the saved count and the current capacity.
						this.initSize = Math.Max( this.InitialCapacity, (int)Utils.DeserializeProperty(	entry, typeof( int ), this.initSize ) ); 
						break;

					case "Tag":
						this.DeserializeTag( entry );
						break;

					case "Override":
						this.propsOverride = (Override)Utils.DeserializeProperty(	entry, typeof( Override ), this.Override ); 
						break;
				}

			}
		}


		/// <summary>
		/// Writes Count, then each node under its index ("0", "1", ...), then Tag, and Override
		/// only if one exists. The deserializing constructor relies on this layout.
		/// </summary>
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			info.AssemblyName = Utils.GetAssemblyName( this.GetType() );

			Utils.SerializeProperty(info, "Count", this.Count);

			for ( int i = 0; i < this.Count; i++ )
			{
				Utils.SerializeProperty(info, i.ToString(), this[i]);
			}

			this.SerializeTag( info );

			if ( this.HasOverride )
				Utils.SerializeProperty(info, "Override", this.Override);
		}

		#region IEnumerable Implementation
		/// <summary>
		/// Setting an index removes the node there and inserts the new one at the same position,
		/// which fires change notifications twice.
		/// </summary>
		object	IList.this[int index]
		{
			get { return this.GetItem( index ); }
			set
			{
				UltraTreeNode node = CoerceNode( value );
				this.RemoveAt(index);
				this.InsertNodeInternal( index, node );

			}
		}
        
		/// <summary>
		/// Returns whether the size of the nodes collection is fixed. Note that this property always returns to false.
		/// </summary>
		[ Category("Data") ]
		[ Description("Returns whether the size of the nodes collection is fixed. Note that this property always returns to false.")]
		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		public int		Add( object value )
		{
			// Non-node values are rejected here before CoerceNode runs.
			if ( !( value is UltraTreeNode ) ) throw new System.ArgumentException( Shared.SR.GetString("LER_Exception_2", typeof( UltraTreeNode ) ) );
			// since the given node is part of a collection, we need to make sure its control is set properly
			if( null != this.ParentNode && this.control != this.ParentNode.Control )
				this.control = this.ParentNode.Control;

			return AddNodeInternal( this.CoerceNode(value) ); 
		}


		public int		Add( UltraTreeNode node ) 
		{
			return this.Add( (object)node );
		}

		void	IList.Remove( object value )
		{
			this.Remove( this.CoerceNode( value ) );
		}

		public void		RemoveAt(int index)
		{
			this.Remove( this[index] );
		}

		#endregion IEnumerable Implementation

		private UltraTreeNode CoerceNode( object value )
		{
			UltraTreeNode 			node = value as UltraTreeNode;

			if (node == null)
				throw new ArgumentException( "Invalid node object in TreeNodesCollection.Add" );

			// Nodes built without a tree take this collection's control, so key checks and state
			// tracking can reach it.
			if (node.Control == null)
				node.InternalSetControl(this.control);

			return node;
		}

		public void		Insert(int index, object value)
		{
			this.InsertNodeInternal( index, this.CoerceNode( value ) );
		}

		internal void InternalSetControl( UltraTree control )
		{
			this.control = control;

			foreach( UltraTreeNode node in this )
				node.InternalSetControl( control );
		}

		/// <summary>
		/// Retrieves the node with the specified index
		/// </summary>
		public UltraTreeNode this[int index] 
		{
			get
			{ 
				return (UltraTreeNode)this.GetItem( index );
			}
			set
			{ 
				UltraTreeNode node = this.CoerceNode( value );
				this.RemoveAt(index);
				this.InsertNodeInternal( index, node );
			}
		}

		/// <summary>
		/// Retrieves the node with the specified key
		/// </summary>
		public UltraTreeNode this[string key] 
		{
			get
			{ 
				return (UltraTreeNode)this.GetItem( key );
			}
		}


		/// <summary>
		/// Returns an empty string so the collection has no text label, for example in a property
		/// grid.
		/// </summary>
		public override string ToString()
		{
			return "";
		}

		#region OverrideInitialCapacity
		[Browsable( false )]
			[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		protected override int InitialCapacity
		{
			get
			{
				return this.initSize;
			}
		}
		#endregion OverrideInitialCapacity


		/// <summary>
		/// Returns the UltraTree control to which this nodes collection belongs.
		/// </summary>
		[ Category("Data") ]
		[ Description("Returns the UltraTree control to which this nodes collection belongs.") ]
		public UltraTree Control
		{
			get
			{ 
				return this.control;
			}
		}

		public UltraTreeNode Add()
		{
			UltraTreeNode node = this.AddNode();

			// Lets the tree record the collection the new node belongs to. AddNode skips this
			// step.
			if (this.Control != null)
				this.Control.InternalSetCollection(node);

			return node;
		}

		internal UltraTreeNode AddNode()
		{
			UltraTreeNode node = new UltraTreeNode( this.control, this.parentNode );

			this.AddNodeInternal( node );

			return node;
		}

		/// <summary>
		/// The key doubles as the visible text.
		/// </summary>
		public UltraTreeNode Add( string key )
		{
			return this.Add( key, key );
		}

		public UltraTreeNode Add( string key, string text )
		{
			// Validated before construction so that a duplicate key throws before any node exists.
			this.ValidateKey( key );

			UltraTreeNode node = new UltraTreeNode( this.control, this.parentNode, key, text );
			
			// if we were doing any sorting, perform it
			if( this.AssureNodeConsistentWithSortSettings( node ) )
				return node;

			this.AddNodeInternal( node );

			return node;
		}

		/// <summary>
		/// Validates the node's key and every descendant key before the node is added. A node
		/// already in the collection is not added again; its index is returned instead.
		/// </summary>
		internal int AddNodeInternal( UltraTreeNode node )
		{
			if ( node.Key != "" )
				this.ValidateKey( node.Key );

			// Registers the whole subtree's keys so that a moved branch cannot bring in
			// duplicates.
			this.AddNodeAndDescendantsKeyToKeyProvidersChain(node.Nodes);

			if( base.Contains(node) )
				return this.IndexOf(node);

			// Parent is assigned after the key checks, so a refused node keeps its place, and
			// before InternalAdd, so SetNodeLevel sees the node's new Parent.
			node.Parent = this.parentNode;

			// Subscribes before adding so that later property changes on the node bubble up
			// through this collection.
			node.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			int index = this.InternalAdd( node );

			// notify of collection change
			this.NotifyPropChange( PropertyIds.Nodes );

			return index;
		}

		internal void AddNodeAndDescendantsKeyToKeyProvidersChain( TreeNodesCollection nodes )
		{
			if ( null != nodes )
			{
				foreach (UltraTreeNode node in nodes)
				{
					// add this node's key
					this.ValidateKey( node.Key);

					// add this node's children's keys
					AddNodeAndDescendantsKeyToKeyProvidersChain( node.Nodes );
				}
			}
		}

		/// <summary>
		/// Inserts a new node at the specified zero based index of the collection.
		/// </summary>
		public UltraTreeNode Insert( int index )
		{
			return this.Insert( index, "", "" );
		}

		/// <summary>
		/// Inserts a new node at the specified zero based index of the collection.
		/// </summary>
		public UltraTreeNode Insert( int index, string key )
		{
			return this.Insert( index, key, key );
		}

		/// <summary>
		/// Inserts a new node at the specified zero based index of the collection.
		/// </summary>
		public UltraTreeNode Insert( int index, string key, string text )
		{
			// An empty key gives a keyless node, and an empty text leaves the node's default text
			// in place.
			UltraTreeNode node;

			if ( key != "" )
			{
				this.ValidateKey( key );
				node = new UltraTreeNode( this.control, this.parentNode, key, null );
			}
			else
			{
				node = new UltraTreeNode( this.control, this.parentNode );
			}

			if ( "" != text )
				node.Text = text;

			this.InsertNodeInternal( index, node );

			return node;
		}

		/// <summary>
		/// Performs no sort or key check, so callers are responsible for ordering and key
		/// uniqueness.
		/// </summary>
		private void InsertNodeInternal( int index, UltraTreeNode node )
		{
			node.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			this.InternalInsert( index, node );

			this.NotifyPropChange( PropertyIds.Nodes );
		}

		/// <summary>
		/// Removes all the nodes in the collection.
		/// </summary>
		public void Clear()
		{
			// Clearing the root collection also drops every registered key. For child collections,
			// per-node state is reset in the loop instead.
			if ( null != this.Control )
			{
				this.Control.ResetNextNodeIndex();
			
				if ( this.Control.Nodes == this )
					this.Control.TreeNodeKeys.Clear();
			}

			for (int i = 0; i < this.Count; i++)
			{
				this[i].SubObjectPropChanged -= this.SubObjectPropChangeHandler;

				if( null != this.Control && this.Control.Nodes != this )
					this.Control.InternalResetNodeState( this[i], true );
			}

			this.InternalClear();

			// TopNode is nulled even for child collections, because the top node may have been
			// among the removed descendants.
			if( null != this.Control )
				this.Control.TopNode = null;

			if(null != this.Control)
				this.Control.VisibleNodesManager.IsDirty = true;

			// Only clearing the root forces the element tree to rebuild immediately.
			if( null != this.Control && null == this.ParentNode )
			{
				this.Control.UIElement.DirtyChildElements();
				this.Control.UIElement.VerifyChildElements();
			}

			this.NotifyPropChange( PropertyIds.Nodes );
		}

		/// <summary>
		/// Unsubscribes before removing. If the removed node is active, activation moves to a
		/// neighbour first, while siblings can still be evaluated.
		/// </summary>
		public void Remove( UltraTreeNode value )
		{
			value.SubObjectPropChanged -= this.SubObjectPropChangeHandler;           
			
			// Get the node the active node should be set to before we call InternalRemove so it can evaluate any siblings if necessary.
			UltraTreeNode nodeToMakeActive = null;
			UltraTree ultraTree = value.Control;
			if (ultraTree != null && value == ultraTree.ActiveNode)
			{
				nodeToMakeActive = ultraTree.GetPreviousOrNextNode(value);

				if (nodeToMakeActive != null)
					ultraTree.ActiveNode = nodeToMakeActive;
			}

			this.InternalRemove( value );

			// notify of collection change
			this.NotifyPropChange( PropertyIds.Nodes, null );
		}

		public NodeEnumerator GetEnumerator()
		{
			return new NodeEnumerator(this);
		}

		/// <summary>
		/// Returns whether nodes can be added to and removed from this nodes collection.
		/// </summary>
		[ Category("Data") ]
		[ Description("Returns whether nodes can be added to and removed from this nodes collection.")]
		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// Appearance changes mark every node for size recalculation. Sort or comparer changes
		/// re-sort the collection and scroll back to the top, then to the active node. Every change
		/// is forwarded as a Nodes change.
		/// </summary>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChangeInfo )
		{
			// if the relevant appearance for this node has been modified,
			// we need to recalc the metrics of this node.
			//
			// Note that we could optimize this for the cases where the
			// recalc is unnecessary (ie. changing color), but for now
			// recalc whenever any prop changes. Optimizing this would
			// require reacting each prop change differently, per prop.
			//
			if ( 
				 propChangeInfo.PropId == PropertyIds.ActiveNodeAppearance	||
				 propChangeInfo.PropId == PropertyIds.NodeAppearance		||
				 propChangeInfo.PropId == PropertyIds.SelectedNodeAppearance ||
				 propChangeInfo.PropId == PropertyIds.ExpandedNodeAppearance	||
				 propChangeInfo.PropId == PropertyIds.HotTrackingNodeAppearance
				 )
			{
				NodeEnumerator nodeEnumerator = this.GetEnumerator();

				while ( nodeEnumerator.MoveNext() )
				{
					UltraTreeNode node = nodeEnumerator.Current;
					node.RecalcSize = true;
				}

				if ( this.Control != null )
					this.Control.UIElement.DirtyChildElements();
			}

			// Re-sort if the sort type was changed.
			if ( 
				 propChangeInfo.PropId == PropertyIds.Sort		||
				 propChangeInfo.PropId == PropertyIds.SortComparer
				)
			{
				this.SortSelfAndDescendants();

				if (this.Control != null)
				{
					// after a sort we need to position the tree at the new top or active node
					if( this.Control.Nodes.Count > 0 )
					{
						this.Control.TopNode = this.Control.Nodes[0];
					}
				
					if( !this.Control.AllVisibleAreNodesInView &&
						null != this.Control.ActiveNode )
					{
						// Scrolling resets to 0 before bringing the active node into view, so that
						// the scroll position is computed from the new order.
						this.Control.ScrollbarControl.VerticalScroll.Value = 0;

						this.Control.InternalBringIntoView( this.Control.ActiveNode, false );
					}
				}
			}

			base.NotifyPropChange( PropertyIds.Nodes, propChangeInfo );
		}


		/// <summary>
		/// Replaces the contents with copies of the nodes in value, along with Tag, Override
		/// settings and the checked option index. New nodes go through AddNode, so sorting is not
		/// applied to them.
		/// </summary>
		internal void CopyFromInternal( TreeNodesCollection value )
		{
			// clear any previous items.
			//
			if ( this.Count > 0 )
				this.Clear( );

			this.Tag	= value.Tag;

			// nothing to do if no children
			//
			if ( value.Count == 0 )
				return;

			// add each child
			//
			for ( int i = 0; i < value.Count; i++ )
			{
				UltraTreeNode node = this.AddNode();

				node.CopyFromInternal( value[i] );
			}

			if( value.HasOverride )
				this.Override.CopyFrom( value.Override );

			this.checkedOptionButtonIndex = value.checkedOptionButtonIndex;
		}

		internal void InternalSetLocation( UltraTree control, UltraTreeNode parentNode )
		{
			this.control = control;
			this.parentNode = parentNode;

			for ( int i = 0; i < this.Count; ++i )
			{
				this[i].InternalSetLocation( control, parentNode );
			}
		}

		/// <summary>
		/// Lower-level add that sets node state and level and dirties the visible-node cache. Keys,
		/// events and sorting are not handled here; the deserializing constructor uses it directly.
		/// </summary>
		internal int InternalAdd(UltraTreeNode node)
		{
			if ( this.Control != null )
				this.Control.InternalSetNodeState( node, true );

			this.SetNodeLevel(node);

			int retValue = base.InternalAdd( node );

			if(null != this.Control)
				this.Control.VisibleNodesManager.IsDirty = true;

			return retValue;
		}


		internal void InternalInsert(int index, UltraTreeNode node)
		{	
			if ( this.Control != null )
				this.Control.InternalSetNodeState( node, true );

			// Parent is set before SetNodeLevel, so the level reflects the new position.
			node.Parent = this.parentNode;

			node.InternalSetLocation( this.Control, this.parentNode );

			this.SetNodeLevel(node);

			base.InternalInsert( index, node );

			if(null != this.Control)
				this.Control.VisibleNodesManager.IsDirty = true;

		}

		internal void InternalRemove(UltraTreeNode node)
		{
			if ( this.Control != null )
				this.Control.InternalResetNodeState( node, true );

			base.InternalRemove( node );

			// When the removed node was on top, the next sibling becomes top. If that sibling is
			// the first root node, the vertical scroll resets to 0.
			if ( this.Control != null && node == this.Control.TopNode )
			{
				UltraTreeNode newTop = node.InternalGetSiblingNode( true );

				if ( newTop != null )
				{
					this.Control.TopNode = newTop;

					if( null == node.Parent &&
						newTop == this.Control.Nodes[0] &&
						this.Control.IsVerticalScrollShown )
					{
						this.Control.ScrollbarControl.VerticalScroll.Value = 0;
					}
				}
			}

			if(null != this.Control)
				this.Control.VisibleNodesManager.IsDirty = true;
		}

		/// <summary>
		/// Finds the first visible node at startPoint or later. When this collection runs out, the
		/// search climbs to the parent's following siblings. It does not look inside children.
		/// </summary>
		internal UltraTreeNode GetNextVisibleNode( int startPoint )
		{
			for (int i = startPoint; i < this.Count; i++)
			{
				if (this[i].Visible)
					return this[i];
			}

			if(null != this.parentNode)
			{
				if(null == this.parentNode.Parent ) //node is a root node
				{
					return this.Control.Nodes.GetNextVisibleNode(this.parentNode.Index + 1);
				}
				else //node is a child
				{
					return this.parentNode.Parent.Nodes.GetNextVisibleNode(this.parentNode.Index + 1);
				}
				
				
			}
			return null;
		}

		// This will be used to find the last visible descendent node. Used in 
		// ActiveNodeUp and ActiveNodeDown methods
		//
		internal UltraTreeNode LastVisibleDescendant
		{
			get
			{
				// Follows the last node down through expanded levels. The node's own Visible flag
				// is not checked.
				if ( this.Count == 0 )
					return null;

				if ( this[ this.Count - 1 ].Nodes.Count > 0 && this[ this.Count - 1 ].Expanded )
					return( this[ this.Count - 1 ].Nodes.LastVisibleDescendant );
				else
					return this[ this.Count - 1 ];
			}
		}
		

		internal UltraTreeNode ParentNode
		{
			get
			{ 
				return this.parentNode;
			}
		}

		internal int CheckedOptionButtonIndex
		{
			get{ 
				return this.checkedOptionButtonIndex; 
			}
			// Setting an index unchecks the other option button nodes and checks the new one. The
			// stored index is not trusted, as unchecking in code, inserting, removing or sorting
			// leaves it stale. Value must be a valid index.
			set{
				for ( int i = 0; i < this.Count; i++ )
				{
					if ( i != value && this[i].IsStyleOptionButton )
						this[i].InternalSetCheckState( CheckState.Unchecked );
				}

				this.checkedOptionButtonIndex = value;
				this[ this.checkedOptionButtonIndex ].OptionButtonCheckState = CheckState.Checked;
				
				this[this.checkedOptionButtonIndex].InternalSetCheckState(  CheckState.Checked );
			}
		}

		internal void InternalExpandAll()
		{
			this.InternalExpandAll( ExpandAllType.OnlyNodesWithChildren );
		}

		internal void InternalExpandAll( ExpandAllType expandAllType )
		{
			for (int i = 0; i < this.Count; ++i )
			{
				this[i].ExpandAll( expandAllType );
			}
		}

		internal void ValidateKey( string key )
		{
			if ( this.Control != null )
				this.Control.ValidateKeyInternal( key );	
		}

		public void AddRange( UltraTreeNode[] nodes )
		{
			if( null == nodes )
				throw new ArgumentException( Shared.SR.GetString("LE_ArgumentException_18") );

			for( int i = 0; i < nodes.Length; ++i )
			{
				if( null == nodes[i] )
					throw new ArgumentException( Shared.SR.GetString("LER_Exception_1", i) );

				this.Add( nodes[i] );
			}
		}

		internal void ResetLeadedNodeImageSize( )
		{
			for( int i = 0; i < this.Count; ++i )
			{
				this[i].ResetNodeLeadedImageSize( );
			}
		}

		/// <summary>
		/// Passes the same indent to each node in this collection.
		/// </summary>
		internal void InternalRefreshLeadedNodes( int indent )
		{
			for( int i = 0; i < this.Count; ++i )
			{
				this[i].InternalRefreshLeadedNode( indent );
			}
		}

		/// <summary>
		/// Gets or sets the override object for this nodes collection. The override object
		/// applies to all nodes in this collection (but not necessarily to the decendant
		/// nodes - descendant nodes have to have their overrides set).
		/// </summary>
		/// <remarks>
		/// <p class="body">This property provides access to properties 
		/// that allow modifying the style, behavior and appearance
		/// of the nodes at this level of the tree. You can use the <see cref="Override">Override's</see> properties 
		/// to modify the appearance and behavior of the tree nodes.</p>
		/// <p class="body">There are two tiers of Override objects available for
		/// establishing control-wide and node specific visual configurations
		/// within the tree.</p>
		/// <p class="body"> At the top level is the tree objects Override. This Override object
		/// allows setting tree-wide properties which apply to every
		/// node in the tree. "Tree-wide" defaults are built in as well to
		/// ensure the tree is useable even if the Override object is not
		/// modified.</p>
		/// </remarks>
		[ Category("Data") ]
		[ Description("Gets/sets the Override object that applies to all nodes in this collection.") ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
		public Override Override 
		{
			// Reading this property creates an Override, so after a read HasOverride is true. Use
			// HasOverride to test without creating one.
			get
			{
				if ( null == this.propsOverride )
				{
					this.propsOverride  = new Override( this.Control );
					this.propsOverride.SubObjectPropChanged += this.SubObjectPropChangeHandler;

				}

				return this.propsOverride;
			}
			set
			{
				if ( value != this.propsOverride )
				{
					// unhook from old one
					if ( this.propsOverride != null )
						this.propsOverride.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

					// assign new one
					this.propsOverride = value;

					// hook in a new one
					if ( this.propsOverride != null )
					{
						this.propsOverride.SubObjectPropChanged += this.SubObjectPropChangeHandler;
						// The new override is bound to this tree so that its resolved values come
						// from the right control.
						this.propsOverride.InternalSetControl( this.Control );

						// An Override that sorts re-sorts the nodes as a change of its Sort does.
						if ( this.propsOverride.ShouldSerializeSort() || this.propsOverride.ShouldSerializeSortComparer() )
							this.propsOverride.NotifyPropChange( PropertyIds.Sort );
					}

					// dirty
					base.NotifyPropChange( PropertyIds.Override );
				}
			}
		}

		/// <summary>
		/// Returns whether an Override object has been created for this nodes collection.
		/// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		[ Category("Data") ]
		[ Description( "Returns whether an Override object has been created for this nodes collection." ) ]
		public bool HasOverride
		{
			get
			{ 
				return !( null == this.propsOverride  );
			}
		}

		/// <summary>
		/// Returns true if the Override property has been replaced. This method is used at design time by the property grid.
		/// </summary>
		protected bool ShouldSerializeOverride()
		{
			return this.HasOverride && this.propsOverride.ShouldSerialize();
		}

		/// <summary>
		/// Resets the override property. This method is used at design time by the property grid.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public void ResetOverride()
		{
			if ( this.HasOverride )
			{
				this.propsOverride.Reset();
			}
		}

		/// <summary>
		/// Returns the resolved value of the override's Sort property.
		/// </summary>
		[ Browsable(false) ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		[ Category("Data") ]
		[ Description( "Returns the resolved value of the override's Sort property." ) ]
		public SortType SortResolved
		{
			// Resolution order: this collection's explicitly set Sort, then the node-level
			// override for the first node's level, then the tree's value. Without a control the
			// result is None.
			get
			{
				if ( this.HasOverride && this.propsOverride.ShouldSerializeSort() )
					return this.propsOverride.Sort;

				// Level is taken from the first node, so an empty collection skips the level
				// override.
				if ( null != this.Control && this.Count > 0 && this.Control.HasNodeLevelOverride(this[0].Level ) &&
						this.Control.NodeLevelOverrides[this[0].Level].ShouldSerializeSort() )
					return this.Control.NodeLevelOverrides[this[0].Level].Sort;
				
				if ( null != this.Control )
					return this.Control.SortResolved;
					
				return SortType.None;
			}
		}

		/// <summary>
		/// Returns the resolved value of the override's SortComparer property.
		/// </summary>
		[ Category("Data") ]
		[ Description( "Returns the resolved value of the override's SortComparer property.") ]
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public System.Collections.IComparer	SortComparerResolved
		{
			get
			{
				if ( this.HasOverride && this.propsOverride.ShouldSerializeSortComparer() )
					return this.propsOverride.SortComparer; // tree wide override

				if ( null != this.Control && this.Count > 0 && this.Control.HasNodeLevelOverride(this[0].Level ) &&
						this.Control.NodeLevelOverrides[this[0].Level].ShouldSerializeSortComparer() )
					return this.Control.NodeLevelOverrides[this[0].Level].SortComparer;

				if ( null != this.Control )
					return this.Control.SortComparerResolved;

				return null;
			}
		}

		/// <summary>
		/// Used by SortSelfOnly. The descending flip applies to both the comparer result and the
		/// default comparison, as in CompareItemTo.
		/// </summary>
		int IComparer.Compare( object x, object y )
		{
			int result = 0;
			IComparer comparer = this.SortComparerResolved;
			if ( null != comparer )
			{
				result	= comparer.Compare( x, y );
			}
			else
			{
				UltraTreeNode n1 = x as UltraTreeNode;
				UltraTreeNode n2 = y as UltraTreeNode;
				result = n1.CompareTo( n2 );
			}

			if ( this.SortResolved == SortType.Descending)
				return -result;
			else
				return result;
		}

		internal void ResetEditor()
		{
			foreach (UltraTreeNode node in this)
			{
				node.RecalcSize = true;

				if(null != node.Nodes && node.Nodes.Count > 0)
					node.Nodes.ResetEditor();
			}
		}

		#region IDeserializationCallback.OnDeserialization

		/// <summary>
		/// Event subscriptions are not serialized, so nodes and the override are hooked up again
		/// once the object graph has been rebuilt.
		/// </summary>
		void IDeserializationCallback.OnDeserialization( object sender )
		{
			// rehook up to childs and the override
			foreach ( UltraTreeNode node in this	)
			{
				node.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			}
			if ( this.propsOverride != null )
				this.propsOverride.SubObjectPropChanged += this.SubObjectPropChangeHandler;
		}

		#endregion // IDeserializationCallback.OnDeserialization

		// Sets the level of the given node and, recursively, of its descendants.
		//
		internal void SetNodeLevel( UltraTreeNode node )
		{
			// Root nodes get level 0, others get their parent's level plus one. Children are
			// updated recursively so that a moved subtree stays consistent.
			UltraTreeNode parentNode = node.Parent;
			
			if( null != parentNode )
				node.InternalSetLevel( parentNode.Level + 1 );
			else
				node.InternalSetLevel( 0 );

			for( int i = 0; i < node.Nodes.Count; ++i )
				this.SetNodeLevel( node.Nodes[i] );
		}

		bool System.Collections.IList.Contains( object value )
		{
			return base.Contains( value );
		}

		/// <summary>
		/// Replaces this collection's nodes with the source's nodes themselves, taken out of the
		/// source and bound, with their descendants and keys, to this collection's tree.
		/// </summary>
		internal void StealNodes( TreeNodesCollection source )
		{
			UltraTreeNode[] stolen = new UltraTreeNode[ source.Count ];
			source.CopyTo( stolen, 0 );
			source.Clear();
			this.Clear();

			for ( int i = 0; i < stolen.Length; i++ )
			{
				stolen[i].InternalSetLocation( this.control, this.parentNode );
				this.Add( stolen[i] );
			}
		}

	}

	public class NodeEnumerator : DisposableObjectEnumeratorBase
	{
		internal NodeEnumerator( TreeNodesCollection nodes )
			: base( nodes )
		{
		}

		internal NodeEnumerator( SelectedNodesCollection nodes )
			: base( nodes )
		{
		}

		public UltraTreeNode Current
		{
			get { return (UltraTreeNode)((IEnumerator)this).Current; }
		}
	}

	#region TreeNodeUIElement

	// --------------------------------------------------------------------------------------
	public class TreeNodeUIElement : UIElement
	{
		public TreeNodeUIElement( UIElement parent ) : base( parent )
		{
		}

		internal void SetNode( UltraTreeNode node )
		{
			this.PrimaryContext = node;
		}


		public UltraTreeNode Node
		{
			get { return this.PrimaryContext as UltraTreeNode; }
		}

		protected override void InitAppearance( 
			ref AppearanceData appearance, 
			ref AppearancePropFlags requestedProps )
		{
			this.Node.ResolveAppearance( ref appearance, ref requestedProps );
		}

		protected override void DrawBackColor(ref UIElementDrawParams drawParams)
		{
			UltraTree tree = this.Control as UltraTree;
			if ( null != tree && tree.IsInFullRowSelectMode )
				base.DrawBackColor(ref drawParams);
		}

		protected override void DrawImageBackground(ref UIElementDrawParams drawParams)
		{
			UltraTree tree = this.Control as UltraTree;
			if ( null != tree && tree.IsInFullRowSelectMode )
				base.DrawImageBackground(ref drawParams);
		}

		/// <summary>
		/// Lays out from left to right: the indent area, the check box or option button, then the
		/// selectable area. Each element is created only when its rectangle intersects the parent's
		/// rectangle.
		/// </summary>
		protected override void PositionChildElements()
		{
			int indent      = 0;

			UltraTreeNode node  = this.Node;

			if ( null != node.Control)
				indent = node.Control.Indent;

			// Root nodes get no indent when the tree is set not to indent the root level, and
			// nodes with no control get no indent at all.
			if ( null == node.Control || 
				null != node.Control && ! node.Control.ShouldIndentRootLevel && node.IsRootLevelNode )
				indent = 0;

			Rectangle nodeRect = this.Rect;

                // Existing children are captured before the collection is reset so that their
                // elements can be reused through ExtractExistingElement.
                UIElementsCollection children = this.ChildElements;
			
			// Reset this to cause the child elements collection to 
			// get re-created.
            this.childElementsCollection = null;

			// preNodeIndentAreaElement
			//
			if ( indent > 0 )
			{
				Rectangle preNodeIndentArea = nodeRect;
				preNodeIndentArea.Width   = indent;

				nodeRect.Width -= indent;
				nodeRect.Offset( indent, 0 );

				if ( preNodeIndentArea.IntersectsWith( this.Parent.Rect ) )
				{
					PreNodeAreaUIElement preNodeAreaUIElement = (PreNodeAreaUIElement)UIElement.ExtractExistingElement( children, typeof( PreNodeAreaUIElement ), true );

					if ( preNodeAreaUIElement == null )
						preNodeAreaUIElement = new PreNodeAreaUIElement( this );

					// Adjust the indent for the full-box
					if ( null != node.Control && node.Control.IsInFullRowSelectMode && node.Level > 1 )
					{
						// In full-row-select mode the indent box moves right by Indent per level
						// beyond the first. For example, Indent 16 at level 3 shifts it by 32.
						int adjust = node.Control.Indent * (node.Level - 1);
						preNodeIndentArea.Offset( adjust, 0 );
					}

					preNodeAreaUIElement.Rect = preNodeIndentArea;
					this.ChildElements.Add( preNodeAreaUIElement );
				}
			}

			// In full-row select mode the check box and the selectable area move right with the indent box.
			if ( null != node.Control && node.Control.IsInFullRowSelectMode && node.Level > 1 )
			{
				nodeRect.X += node.Control.Indent * (node.Level - 1);
				nodeRect.Width -= node.Control.Indent * (node.Level - 1);
			}

			if( node.IsStyleCheckBox || node.IsStyleOptionButton )
			{
				Rectangle checkBoxRect;

				checkBoxRect = nodeRect;
				checkBoxRect.X += 2;
				checkBoxRect.Width = UltraTreeNode.CHECKBOX_HEIGHT;
				checkBoxRect.Height = UltraTreeNode.CHECKBOX_HEIGHT;

				if ( checkBoxRect.IntersectsWith( this.Parent.Rect ) )
				{
					if ( node.IsStyleOptionButton )
					{
						NodeOptionButtonUIElement nodeOptionButtonUIElement = (NodeOptionButtonUIElement)UIElement.ExtractExistingElement( children, typeof( NodeOptionButtonUIElement ), true );
						
						if ( nodeOptionButtonUIElement == null )
							nodeOptionButtonUIElement = new NodeOptionButtonUIElement( this );
						
						// Centres the box vertically, plus one pixel. For example, a row height of
						// 20 and a box of 13 give a Y offset of 3 + 1 = 4.
						checkBoxRect.Y += ( nodeRect.Height - checkBoxRect.Height ) / 2 + 1;
						nodeOptionButtonUIElement.Rect = checkBoxRect;
						nodeOptionButtonUIElement.CheckState = node.OptionButtonCheckState;
						this.ChildElements.Add( nodeOptionButtonUIElement );
					}
					else
					{
						NodeCheckBoxUIElement nodeCheckBoxElement = (NodeCheckBoxUIElement)UIElement.ExtractExistingElement( children, typeof( NodeCheckBoxUIElement ), true );		
						
						if ( nodeCheckBoxElement == null )
							nodeCheckBoxElement = new NodeCheckBoxUIElement( this );		
						
						checkBoxRect.Y += ( nodeRect.Height - checkBoxRect.Height ) / 2 + 1;
						nodeCheckBoxElement.Rect = checkBoxRect;
						if ( node.IsTriStateCheckBox )
							nodeCheckBoxElement.ThreeState = true;
						nodeCheckBoxElement.CheckState = node.CheckedState;
						this.ChildElements.Add( nodeCheckBoxElement );
					}
				}

			}
						
			// Space for the box plus a 3-pixel gap is also kept when only
			// ReserveCheckBoxSpaceResolved is set, so text stays aligned across nodes.
			if ( node.IsStyleCheckBox || node.ReserveCheckBoxSpaceResolved || node.IsStyleOptionButton )
			{
				nodeRect.Width -= UltraTreeNode.CHECKBOX_HEIGHT + 3;
				nodeRect.X += UltraTreeNode.CHECKBOX_HEIGHT + 3;
			}

			if ( nodeRect.IntersectsWith( this.Parent.Rect ) )
			{
				NodeSelectableAreaUIElement nodeSelectableArea = (NodeSelectableAreaUIElement)UIElement.ExtractExistingElement( children, typeof( NodeSelectableAreaUIElement ), true );
				
				if ( nodeSelectableArea == null )
					nodeSelectableArea = new NodeSelectableAreaUIElement( this );
				
				nodeSelectableArea.SetNode( node );
				nodeSelectableArea.Rect = nodeRect;
				this.ChildElements.Add( nodeSelectableArea );
			}
		}

		protected override bool DrawsFocusRect
		{
			get
			{
                if (this.Control == null)
                    return false;

				UltraTree tree = this.Control as UltraTree;

				return ( this.Node.IsActive  &&
					tree.IsInFullRowSelectMode );
			}
		}

		// Added an override to toggle the indent node on double click.
		//
		protected override void OnDoubleClick( bool adjustableArea )
		{
			if ( !this.Node.EnabledResolved )
			{
				base.OnDoubleClick( adjustableArea );
				return;
			}

			// Dble clicks with ctrl key pressed also toggle the node, so make sure ctrl key is not 
			// pressed when toggling the node.
			//
			if ( ( Control.ModifierKeys & Keys.Control ) != Keys.Control && ( Control.ModifierKeys & Keys.Shift ) != Keys.Shift )
			{
				if ( this.Node.NodeDoubleClickActionResolved == NodeDoubleClickAction.ToggleExpansion )
					this.Node.Toggle( );
				else if ( this.Node.NodeDoubleClickActionResolved == NodeDoubleClickAction.ToggleExpansionWhenExpansionIndicatorVisible 
						&& this.Node.HasExpansionIndicator )
					this.Node.Toggle( );
			}
			
			
		}



		public override bool Enabled
		{
			get
			{
				if ( this.Node == null )
					return false;

				return this.Node.EnabledResolved;
			}
		}

		/// <summary>
		/// A search continues into this element only if no node is among the contexts or this
		/// element's node is the first node among them.
		/// </summary>
		protected override bool ContinueDescendantSearch( Type type, object[] contexts )
		{
			// Node Collection Element
			if ( contexts == null )
				return true;

			for ( int i = 0; i < contexts.Length; i++ )
			{
				// Node Element
				if ( contexts[i] is UltraTreeNode )
					return ( this.Node == contexts[i] );
			}

			return true;
		}
	}
	#endregion // TreeNodeUIElement
}
