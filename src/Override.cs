using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// Settings for the nodes of a tree, a level, a nodes collection or one node. A setting left at
	/// its default is taken from the next Override in the chain node, collection, level, tree.
	/// </summary>
	[Serializable]
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class Override : SubObjectBase, IDeserializationCallback
	{
		#region Private Vars

		[NonSerialized]
		private UltraTree control = null;

		private SortType sort = SortType.Default;
		private IComparer sortComparer = null;
		private SelectType selectionType = SelectType.Default;
		private NodeStyle nodeStyle = NodeStyle.Default;
		private ShowExpansionIndicator showExpansionIndicator = ShowExpansionIndicator.Default;
		private NodeDoubleClickAction nodeDoubleClickAction = NodeDoubleClickAction.Default;
		private TipStyleNode tipStyleNode = TipStyleNode.Default;
		private UIElementBorderStyle borderStyleNode = UIElementBorderStyle.Default;
		private DefaultableBoolean hotTracking = DefaultableBoolean.Default;
		private DefaultableBoolean allowDelete = DefaultableBoolean.Default;
		private DefaultableBoolean labelEdit = DefaultableBoolean.Default;
		private DefaultableBoolean reserveCheckBoxSpace = DefaultableBoolean.Default;
		private DefaultableBoolean drawImageBackground = DefaultableBoolean.Default;
		private Size imageSize = Size.Empty;

		private Appearance nodeAppearance = null;
		private Appearance activeNodeAppearance = null;
		private Appearance selectedNodeAppearance = null;
		private Appearance expandedNodeAppearance = null;
		private Appearance hotTrackingNodeAppearance = null;

		#endregion Private Vars

		/// <summary>
		/// Creates an Override for the tree.
		/// </summary>
		public Override( UltraTree control )
		{
			this.control = control;
		}

		#region Binding

		/// <summary>
		/// Binds the Override to a tree.
		/// </summary>
		internal void Initialize( UltraTree control )
		{
			this.InternalSetControl( control );
		}

		internal void InternalSetControl( UltraTree control )
		{
			this.control = control;
		}

		/// <summary>
		/// The tree the Override is bound to.
		/// </summary>
		[ Browsable( false ) ]
		public UltraTree Control
		{
			get { return this.control; }
		}

		#endregion Binding

		#region Settings

		/// <summary>
		/// How the nodes are sorted.
		/// </summary>
		public SortType Sort
		{
			get { return this.sort; }
			set
			{
				if ( value != this.sort )
				{
					this.sort = value;
					this.NotifyPropChange( PropertyIds.Sort );
				}
			}
		}

		/// <summary>
		/// The comparer that sorts the nodes; null compares their text.
		/// </summary>
		[ Browsable( false ) ]
		public IComparer SortComparer
		{
			get { return this.sortComparer; }
			set
			{
				if ( value != this.sortComparer )
				{
					this.sortComparer = value;
					this.NotifyPropChange( PropertyIds.SortComparer );
				}
			}
		}

		/// <summary>
		/// How many nodes can be selected.
		/// </summary>
		public SelectType SelectionType
		{
			get { return this.selectionType; }
			set
			{
				if ( value != this.selectionType )
				{
					this.selectionType = value;
					this.NotifyPropChange( PropertyIds.SelectType );
				}
			}
		}

		/// <summary>
		/// Whether the nodes show check boxes or option buttons.
		/// </summary>
		public NodeStyle NodeStyle
		{
			get { return this.nodeStyle; }
			set
			{
				if ( value != this.nodeStyle )
				{
					this.nodeStyle = value;
					this.NotifyPropChange( PropertyIds.NodeStyle );
				}
			}
		}

		/// <summary>
		/// When the expansion indicator is shown.
		/// </summary>
		public ShowExpansionIndicator ShowExpansionIndicator
		{
			get { return this.showExpansionIndicator; }
			set
			{
				if ( value != this.showExpansionIndicator )
				{
					this.showExpansionIndicator = value;
					this.NotifyPropChange( PropertyIds.ShowExpansionIndicator );
				}
			}
		}

		/// <summary>
		/// What a double-click on a node does.
		/// </summary>
		public NodeDoubleClickAction NodeDoubleClickAction
		{
			get { return this.nodeDoubleClickAction; }
			set
			{
				if ( value != this.nodeDoubleClickAction )
				{
					this.nodeDoubleClickAction = value;
					this.NotifyPropChange( PropertyIds.NodeDoubleClickAction );
				}
			}
		}

		/// <summary>
		/// Whether a tip shows the text of a node that is cut off.
		/// </summary>
		public TipStyleNode TipStyleNode
		{
			get { return this.tipStyleNode; }
			set
			{
				if ( value != this.tipStyleNode )
				{
					this.tipStyleNode = value;
					this.NotifyPropChange( PropertyIds.TipStyleNode );
				}
			}
		}

		/// <summary>
		/// The border round a node's images and text.
		/// </summary>
		public UIElementBorderStyle BorderStyleNode
		{
			get { return this.borderStyleNode; }
			set
			{
				if ( value != this.borderStyleNode )
				{
					this.borderStyleNode = value;
					this.NotifyPropChange( PropertyIds.BorderStyleNode );
				}
			}
		}

		/// <summary>
		/// Whether the node under the mouse is drawn with the hot tracking appearance.
		/// </summary>
		public DefaultableBoolean HotTracking
		{
			get { return this.hotTracking; }
			set
			{
				if ( value != this.hotTracking )
				{
					this.hotTracking = value;
					this.NotifyPropChange( PropertyIds.HotTracking );
				}
			}
		}

		/// <summary>
		/// Whether the Delete key removes the nodes.
		/// </summary>
		public DefaultableBoolean AllowDelete
		{
			get { return this.allowDelete; }
			set
			{
				if ( value != this.allowDelete )
				{
					this.allowDelete = value;
					this.NotifyPropChange( PropertyIds.AllowDelete );
				}
			}
		}

		/// <summary>
		/// Whether the text of the nodes can be edited.
		/// </summary>
		public DefaultableBoolean LabelEdit
		{
			get { return this.labelEdit; }
			set
			{
				if ( value != this.labelEdit )
				{
					this.labelEdit = value;
					this.NotifyPropChange( PropertyIds.LabelEdit );
				}
			}
		}

		/// <summary>
		/// Whether space for a check box is kept on nodes that show none.
		/// </summary>
		public DefaultableBoolean ReserveCheckBoxSpace
		{
			get { return this.reserveCheckBoxSpace; }
			set
			{
				if ( value != this.reserveCheckBoxSpace )
				{
					this.reserveCheckBoxSpace = value;
					this.NotifyPropChange( PropertyIds.ReserveCheckBoxSpace );
				}
			}
		}

		/// <summary>
		/// Whether the appearance's background image is drawn behind the node's images and text.
		/// </summary>
		public DefaultableBoolean DrawImageBackground
		{
			get { return this.drawImageBackground; }
			set
			{
				if ( value != this.drawImageBackground )
				{
					this.drawImageBackground = value;
					this.NotifyPropChange( PropertyIds.DrawImageBackground );
				}
			}
		}

		/// <summary>
		/// The space kept for a node's image; empty takes the tree's image list size.
		/// </summary>
		public Size ImageSize
		{
			get { return this.imageSize; }
			set
			{
				if ( value != this.imageSize )
				{
					this.imageSize = value;
					this.NotifyPropChange( PropertyIds.ImageSize );
				}
			}
		}

		#endregion Settings

		#region Appearances

		/// <summary>
		/// The appearance of the nodes.
		/// </summary>
		public Appearance NodeAppearance
		{
			get { return this.GetAppearance( ref this.nodeAppearance ); }
		}

		/// <summary>
		/// The appearance of the active node.
		/// </summary>
		public Appearance ActiveNodeAppearance
		{
			get { return this.GetAppearance( ref this.activeNodeAppearance ); }
		}

		/// <summary>
		/// The appearance of the selected nodes.
		/// </summary>
		public Appearance SelectedNodeAppearance
		{
			get { return this.GetAppearance( ref this.selectedNodeAppearance ); }
		}

		/// <summary>
		/// The appearance of the expanded nodes.
		/// </summary>
		public Appearance ExpandedNodeAppearance
		{
			get { return this.GetAppearance( ref this.expandedNodeAppearance ); }
		}

		/// <summary>
		/// The appearance of the node under the mouse while hot tracking.
		/// </summary>
		public Appearance HotTrackingNodeAppearance
		{
			get { return this.GetAppearance( ref this.hotTrackingNodeAppearance ); }
		}

		private Appearance GetAppearance( ref Appearance appearance )
		{
			if ( null == appearance )
			{
				appearance = new Appearance();
				appearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			}

			return appearance;
		}

		/// <summary>
		/// Returns the appearance that the id names if it has been created, without creating it.
		/// </summary>
		internal Appearance GetExistingAppearance( PropertyIds id )
		{
			switch ( id )
			{
				case PropertyIds.NodeAppearance:
					return this.nodeAppearance;
				case PropertyIds.ActiveNodeAppearance:
					return this.activeNodeAppearance;
				case PropertyIds.SelectedNodeAppearance:
					return this.selectedNodeAppearance;
				case PropertyIds.ExpandedNodeAppearance:
					return this.expandedNodeAppearance;
				case PropertyIds.HotTrackingNodeAppearance:
					return this.hotTrackingNodeAppearance;
			}

			return null;
		}

		private static readonly PropertyIds[] AppearanceIds = 
		{
			PropertyIds.NodeAppearance,
			PropertyIds.ActiveNodeAppearance,
			PropertyIds.SelectedNodeAppearance,
			PropertyIds.ExpandedNodeAppearance,
			PropertyIds.HotTrackingNodeAppearance
		};

		/// <summary>
		/// Passes an appearance's change on under the id of that appearance.
		/// </summary>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			foreach ( PropertyIds id in AppearanceIds )
			{
				if ( propChange.Source == this.GetExistingAppearance( id ) )
				{
					this.NotifyPropChange( id, propChange );
					return;
				}
			}
		}

		/// <summary>
		/// Clears every appearance.
		/// </summary>
		public void ResetAppearances()
		{
			foreach ( PropertyIds id in AppearanceIds )
			{
				Appearance appearance = this.GetExistingAppearance( id );

				if ( null != appearance )
					appearance.Reset();
			}
		}

		#endregion Appearances

		#region Copy, reset, serialization

		/// <summary>
		/// Takes every setting and appearance of the source.
		/// </summary>
		public void CopyFrom( Override source )
		{
			bool sortChanged = this.sort != source.sort || this.sortComparer != source.sortComparer;

			this.sort = source.sort;
			this.sortComparer = source.sortComparer;
			this.selectionType = source.selectionType;
			this.nodeStyle = source.nodeStyle;
			this.showExpansionIndicator = source.showExpansionIndicator;
			this.nodeDoubleClickAction = source.nodeDoubleClickAction;
			this.tipStyleNode = source.tipStyleNode;
			this.borderStyleNode = source.borderStyleNode;
			this.hotTracking = source.hotTracking;
			this.allowDelete = source.allowDelete;
			this.labelEdit = source.labelEdit;
			this.reserveCheckBoxSpace = source.reserveCheckBoxSpace;
			this.drawImageBackground = source.drawImageBackground;
			this.imageSize = source.imageSize;

			this.CopyAppearance( ref this.nodeAppearance, source.nodeAppearance );
			this.CopyAppearance( ref this.activeNodeAppearance, source.activeNodeAppearance );
			this.CopyAppearance( ref this.selectedNodeAppearance, source.selectedNodeAppearance );
			this.CopyAppearance( ref this.expandedNodeAppearance, source.expandedNodeAppearance );
			this.CopyAppearance( ref this.hotTrackingNodeAppearance, source.hotTrackingNodeAppearance );

			// A Sort or SortComparer brought in re-sorts the nodes as a change of the property does.
			if ( sortChanged )
				this.NotifyPropChange( PropertyIds.Sort );

			this.NotifyPropChange( PropertyIds.Override );
		}

		private void CopyAppearance( ref Appearance appearance, Appearance source )
		{
			if ( null != source )
				this.GetAppearance( ref appearance ).CopyFrom( source );
			else if ( null != appearance )
				appearance.Reset();
		}

		/// <summary>
		/// Returns every setting and appearance to its default.
		/// </summary>
		public void Reset()
		{
			this.CopyFrom( new Override( this.control ) );
		}

		/// <summary>
		/// Returns true when the sort type is set.
		/// </summary>
		public bool ShouldSerializeSort()
		{
			return SortType.Default != this.sort;
		}

		/// <summary>
		/// Returns true when a sort comparer is set.
		/// </summary>
		public bool ShouldSerializeSortComparer()
		{
			return null != this.sortComparer;
		}

		/// <summary>
		/// Returns true when any setting or appearance is set.
		/// </summary>
		public bool ShouldSerialize()
		{
			if ( this.ShouldSerializeSort() || this.ShouldSerializeSortComparer() ||
				SelectType.Default != this.selectionType || NodeStyle.Default != this.nodeStyle ||
				ShowExpansionIndicator.Default != this.showExpansionIndicator ||
				NodeDoubleClickAction.Default != this.nodeDoubleClickAction ||
				TipStyleNode.Default != this.tipStyleNode || UIElementBorderStyle.Default != this.borderStyleNode ||
				DefaultableBoolean.Default != this.hotTracking || DefaultableBoolean.Default != this.allowDelete ||
				DefaultableBoolean.Default != this.labelEdit || DefaultableBoolean.Default != this.reserveCheckBoxSpace ||
				DefaultableBoolean.Default != this.drawImageBackground || !this.imageSize.IsEmpty )
				return true;

			foreach ( PropertyIds id in AppearanceIds )
			{
				Appearance appearance = this.GetExistingAppearance( id );

				if ( null != appearance && appearance.ShouldSerialize() )
					return true;
			}

			return false;
		}

		/// <summary>
		/// Hooks the appearances up again after deserialization.
		/// </summary>
		void IDeserializationCallback.OnDeserialization( object sender )
		{
			foreach ( PropertyIds id in AppearanceIds )
			{
				Appearance appearance = this.GetExistingAppearance( id );

				if ( null != appearance )
					appearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			}
		}

		/// <summary>
		/// Unhooks the appearances.
		/// </summary>
		protected override void OnDispose()
		{
			foreach ( PropertyIds id in AppearanceIds )
			{
				Appearance appearance = this.GetExistingAppearance( id );

				if ( null != appearance )
					appearance.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
			}
		}

		/// <summary>
		/// Shows "(Set)" in a property grid when a setting is made.
		/// </summary>
		public override string ToString()
		{
			return this.ShouldSerialize() ? "(Set)" : "";
		}

		#endregion Copy, reset, serialization
	}
}
