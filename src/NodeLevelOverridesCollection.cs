#region Namespace Imports

using System;
using System.Collections;
using System.Runtime.Serialization;
using System.ComponentModel;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using Infragistics.Win;

#endregion

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
    /// Represents a collection of Overrides
	/// </summary>
	[ ListBindable( false ),
	  Serializable( )
	]
	public class NodeLevelOverridesCollection : Infragistics.Shared.SubObjectsCollectionBase, ISerializable, IList
	{
		private UltraTree treeControl = null;

        private int initialCapacity = 10;

		/// <summary>
        /// Intializes a new <b>NodeLevelOverridesCollection</b>.
		/// </summary>
		public NodeLevelOverridesCollection( UltraTree treeControl ) : base( )
		{
			this.treeControl = treeControl;
		}	

		/// <summary>
        /// Releases the resources used by this object.
		/// </summary>
        protected override void OnDispose()
        {
            // Handlers are detached before each item is disposed, so that disposal cannot raise
            // notifications back into this collection. Slots left empty by the indexer are skipped.
            foreach( Override item in this )
            {
				if ( null == item )
					continue;

				item.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				item.Dispose( );
            }

            this.InternalClear();
        }

		/// <summary>
		/// Returns true if collection has been locked as read only.
		/// </summary>
		public override bool IsReadOnly
		{
			get
			{
				// Currently there is no way to make the collection read only.
				//
				return false;
			}
		}

		/// <summary>
		/// Element at the specified position for the <b>NodeLevelOverridesCollection</b>.
		/// </summary>
		public Override this[ int index ]
		{
			get
			{
				// Missing items are created automatically.
				//
				if ( index >= this.Count )
				{
					// Reading past the end creates and stores a new Override. A read can therefore
					// grow the collection and raise a NodeLevelOverrides change notification.
					this[ index ] = new Override( this.treeControl);
					return this[ index ];
				}

				Override item = (Override)this.GetItem( index );

				// Slots padded with null by the setter are filled in on their first read in the
				// same way.
				if ( item == null )
				{
					this[ index ] = new Override( this.treeControl );
					return this[index];
				}
					
				return item;
			}
			set
			{
				// Pads with null so that index becomes a valid insert position. Setting index 5 on
				// an empty collection leaves slots 0 to 4 null.
				while ( this.Count < index )
					this.List.Add( null );

				if ( index < this.Count )
				{
					// If there is already an item at the given position, remove it.
					//
					if ( null == this.GetItem( index ) )
						this.InternalRemove( index );
					else
						this.RemoveAt( index );
				}

				// The handler is hooked before insertion so that later property changes on the
				// override bubble up as change notifications on this collection.
				value.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				this.InternalInsert( index, value );

				// Notify the owner
				//
                this.NotifyPropChange( PropertyIds.NodeLevelOverrides, null );                    
			}
		}

		/// <summary>
		/// Returns the initial capacity of the collection.
		/// </summary>
		protected override int InitialCapacity
		{
			get
			{
				return this.initialCapacity;
			}
		}

		/// <summary>
		/// Adds an instance of <b>Override</b> to the <b>NodeLevelOverridesCollection</b>.
		/// </summary>
		/// <returns>An instance of <b>Override</b>.</returns>
		public Override Add( )
		{
			Override item = new Override(this.treeControl);
			item.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			this.InternalAdd( item );
			this.NotifyPropChange( PropertyIds.NodeLevelOverrides, null );

			return item;
		}

		/// <summary>
		/// Implementation for the ISerializable interface
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		void ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
		{
			info.AssemblyName = "Infragistics.Win.UltraWinTree";
			Utils.SerializeProperty( info, "Count", this.Count );

			for ( int i =0; i < this.Count; i++ )
			{
				// Items are stored under their index as the name. Reading this[i] fills any null
				// slots with new Overrides before saving.
				Utils.SerializeProperty( info, i.ToString(), this[i] );
			}

			this.SerializeTag( info );
		}

        /// <summary> 
        /// Provides deserialization
        /// </summary>
        protected NodeLevelOverridesCollection(SerializationInfo info, StreamingContext context)
        {
            // Iterate over the members of the serialziation info. When
            // we find a known type deserialize it. Technically we don't
            // need to do this because we know exactly what items are
            // stored (except maybe the tag), but this keeps us forward
            // compatible in case additional items are stored
            //
            foreach (SerializationEntry entry in info)
            {
                Type objType = entry.ObjectType;

                // Entries are matched by type rather than by name, so items are appended in the
                // order the serialization info enumerates them.
                if (objType == typeof(Override))
                {
                    Override item = (Override)Utils.DeserializeProperty(entry, typeof(Override), null);

                    if ( item != null )
						this.AddHelper( item );
                }
                else
                {
                    switch (entry.Name)
                    {
                        case "Count":
							// Count only raises the initial capacity. The items themselves come
							// from the Override entries in the loop, whatever order they are
							// stored in.
							this.initialCapacity = System.Math.Max( this.initialCapacity, (int)Utils.DeserializeProperty( entry, typeof(int), this.initialCapacity ) );
                            break;					
                        case "Tag":
                            this.DeserializeTag(entry);
                            break;
                    }
                }
            }
        }

		/// <summary>
        /// Adds a <b>Override</b> to the <see cref="NodeLevelOverridesCollection"/>
		/// </summary>
		/// <param name="item"><b>Override</b> to add.</param>
		/// <returns>The position into which the new element was inserted.</returns>
        private int AddHelper(Override item )
        {
            item.SubObjectPropChanged += this.SubObjectPropChangeHandler;
            return this.InternalAdd( item );
        }


		/// <summary>
		/// Indicates if the collection has a fixed size
		/// </summary>
		public bool IsFixedSize 
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The RemoveAt method removes the element at the given index. 
		/// </summary>
		/// <param name="index"></param>
		public void RemoveAt( int index )
		{
			if ( index >= this.Count || index < 0 )
				throw new ArgumentException( Shared.SR.GetString("LE_ArgumentException_3") );

			Override item = this[index];

			this.InternalRemove( index );
			item.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
			this.NotifyPropChange( PropertyIds.NodeLevelOverrides, null );
		}


		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		public void Clear()
		{
            this.InternalClear();
			this.NotifyPropChange( PropertyIds.NodeLevelOverrides, null );
		}

        /// <summary>
        /// Returns an array of all the subobjects that belong to this collection.
        /// </summary>
        public override object[] All
        {
            get
            {
                return base.All;
            }

            set
            {
                throw new System.NotSupportedException( );
            }
        }

        /// <summary>
        /// Called when property of a sub object has changed.
        /// </summary>
        protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
        {
            base.NotifyPropChange( propChange.PropId, propChange );
        }


		#region IList Implementation

		/// <summary>
		/// Adds an item to the <see cref="NodeLevelOverridesCollection"/>
		/// </summary>
		/// <param name="value"><b>Override</b> to add.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		public int Add( object value )
		{
			// Routes through the IList implementation so that the null and type checks apply.
			return ((IList)this).Add( value );
		}

		/// <summary>
		/// Adds an item to the <see cref="NodeLevelOverridesCollection"/>
		/// </summary>
		/// <param name="value"><b>Override</b> to add.</param>
		/// <returns>The position into which the new element was inserted.</returns>
	    int IList.Add( object value)
		{
			if ( null == value )
				throw new ArgumentException( Shared.SR.GetString("LE_ArgumentException_4") );

			Override item = value as Override;
			
			if ( null == item )
				throw new ArgumentException( Shared.SR.GetString("LER_Exception_4", value.GetType().Name ) );

			// Items added through IList get bound to this collection's tree. IList.Insert does not
			// do this.
			item.Initialize( this.treeControl );

			item.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			int index = this.InternalAdd( item );
			this.NotifyPropChange( PropertyIds.NodeLevelOverrides, null );
			return index;
		}


		/// <summary>
		/// Inserts an item to the <see cref="NodeLevelOverridesCollection"/> at the specified position.
		/// </summary>
		/// <param name="index">Zero-based index. If index is equal to Count, item is added at the end.</param>
		/// <param name="value">The <b>Override</b> to insert.</param>
		void IList.Insert(int index, object value)
		{
			if ( null == value )
				throw new ArgumentException( Shared.SR.GetString("LE_ArgumentException_4") );

			Override item = value as Override;

			if ( null == item )
				throw new ArgumentException( Shared.SR.GetString("LER_Exception_4", value.GetType().Name ) );

			item.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			this.InternalInsert( index, item );
			this.NotifyPropChange( PropertyIds.NodeLevelOverrides, null );
		}



		/// <summary>
		/// Gets or sets the element at the specified index. 
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		object IList.this[ int index ]
		{
			get
			{
				return this.GetItem( index );
			}

			set
			{
				throw new NotSupportedException( Shared.SR.GetString("LE_NotSupportedException_6") );
			}
		}

		/// <summary>
		/// Removes the first occurrence of value from the <see cref="NodeLevelOverridesCollection"/>.
		/// </summary>
		/// <param name="value"><b>Override</b> to remove.</param>
		public void Remove( object value)
		{
			if ( null == value )
				throw new ArgumentException( Shared.SR.GetString("LE_ArgumentException_7") );
			
			Override item = value as Override;
			
			if ( null == item )
				throw new ArgumentException( Shared.SR.GetString("LER_Exception_3", value.GetType().Name ) );
			
			item.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
			this.InternalRemove( item );
			this.NotifyPropChange( PropertyIds.NodeLevelOverrides, null );
		}

		/// <summary>
		/// Returns true if the given item is contained in the collection.
		/// </summary>
		bool IList.Contains( object value )
		{
			return base.Contains( value );
		}
		#endregion // IList Implementation

        internal bool ShouldSerialize()
        {
            for (int i = 0; i < this.Count; i++)
            {
                // The collection needs saving if any override has something to save, or else if a
                // Tag is set. Reading this[i] here can fill null slots.
                if (this[i].ShouldSerialize())
                    return true;
            }

            return base.ShouldSerializeTag();
        }

		// Called from the topmost parent when that parent is initialized.
		//
		internal void Initialize( UltraTree treeControl )
		{
			this.treeControl = treeControl;
			for ( int i = 0; i < this.Count; i++ )
			{
				this[i].Initialize( treeControl );
				// Items hooked when they were added are unhooked first, so each holds the handler once.
				this[i].SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this[i].SubObjectPropChanged += this.SubObjectPropChangeHandler;
			}
		}

		#region Old Obsolete Stuff

		/// <summary>
		/// This method is for backwards compatibility only.
		/// </summary>
		public void CopyTo( Override[] array, int index )
		{
			base.CopyTo( array, index );
		}

		/// <summary>
		/// Adds a item to this collection. This is for backwards compatiblity only. Use Add instead.
		/// </summary>
		public int Add( Override nodeLevelOverride )
		{
			return ((IList)this).Add( nodeLevelOverride );
		}

		/// <summary>
		/// Removes a item from this collection. This is for backwards compatiblity only. Use Remove instead.
		/// </summary>
		public void Remove( Override nodeLevelOverride )
		{
			this.Remove( (object)nodeLevelOverride );
		}

		/// <summary>
		/// Inserts a item into this collection. This is for backwards compatiblity only. Use Insert instead.
		/// </summary>
		public void Insert( int index, Override nodeLevelOverride )
		{
			((IList)this).Insert( index, nodeLevelOverride );
		}

		/// <summary>
		/// Returns a index of the item in this collection. This is for backwards compatiblity only. Use IndexOf instead.
		/// </summary>
		public int IndexOf( Override nodeLevelOverride )
		{
			return base.IndexOf( nodeLevelOverride );
		}

		/// <summary>
		/// Returns true is the given item is contained in this collection. This is for backwards compatiblity only. Use Contains instead.
		/// </summary>
		public bool Contains( Override nodeLevelOverride )
		{
			return base.Contains( nodeLevelOverride );
		}

				#endregion // Old Obsolete Stuff
	}
}
