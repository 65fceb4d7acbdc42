using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// A node of an UltraTree: its text, key, child nodes, check state, images and settings.
	/// </summary>
	[Serializable]
	public class UltraTreeNode : SubObjectBase, IComparable, IKeyedSubObject, IDeserializationCallback
	{
		/// <summary>
		/// The size of the check box and the option button.
		/// </summary>
		public const int CHECKBOX_HEIGHT = 13;

		#region Private Vars

		[NonSerialized]
		private UltraTree control = null;
		[NonSerialized]
		private UltraTreeNode parent = null;
		[NonSerialized]
		private int level = 0;
		[NonSerialized]
		private int textWidth = -1;
		[NonSerialized]
		private AppearanceData textFontData;
		[NonSerialized]
		private Rectangle textRectangle = Rectangle.Empty;
		[NonSerialized]
		private bool okToStartTimer = false;
		/// <summary>
		/// The index the node had when the tree last released it, so that its neighbours can still be
		/// found once it is out of its collection.
		/// </summary>
		[NonSerialized]
		private int lastIndex = -1;

		private TreeNodesCollection nodes = null;
		private Override propsOverride = null;
		private string key = "";
		private string text = "";
		private CheckState checkState = CheckState.Unchecked;
		private bool expanded = false;
		private bool hasBeenExpanded = false;
		private bool visible = true;
		private bool enabled = true;
		private Image image = null;
		private ArrayList leftImages = null;
		private ArrayList rightImages = null;
		private VAlign leftImagesAlignment = VAlign.Default;
		private VAlign rightImagesAlignment = VAlign.Default;

		#endregion Private Vars

		#region Constructors

		/// <summary>
		/// Creates a node with a key and text, to be added to a nodes collection.
		/// </summary>
		public UltraTreeNode( string key, string text ) : this( null, null, key, text )
		{
		}

		internal UltraTreeNode( UltraTree control, UltraTreeNode parent )
		{
			this.control = control;
			this.parent = parent;
		}

		internal UltraTreeNode( UltraTree control, UltraTreeNode parent, string key, string text )
			: this( control, parent )
		{
			this.key = null == key ? "" : key;
			this.text = null == text ? "" : text;
		}

		/// <summary>
		/// Creates an unbound copy of the source node's own settings, without its child nodes.
		/// </summary>
		public UltraTreeNode( UltraTreeNode source )
		{
			this.key = source.key;
			this.CloneFrom( source );
		}

		#endregion Constructors

		#region Structure

		/// <summary>
		/// The tree the node belongs to.
		/// </summary>
		[ Browsable( false ) ]
		public UltraTree Control
		{
			get { return this.control; }
		}

		/// <summary>
		/// The parent node, or null for a root node.
		/// </summary>
		[ Browsable( false ) ]
		public UltraTreeNode Parent
		{
			get { return this.parent; }
			internal set { this.parent = value; }
		}

		/// <summary>
		/// The collection that holds the node.
		/// </summary>
		[ Browsable( false ) ]
		public TreeNodesCollection ParentNodesCollection
		{
			get
			{
				if ( null != this.parent )
					return this.parent.Nodes;

				return null != this.control ? this.control.Nodes : null;
			}
		}

		/// <summary>
		/// The child nodes.
		/// </summary>
		[ Browsable( false ) ]
		public TreeNodesCollection Nodes
		{
			get
			{
				if ( null == this.nodes )
				{
					this.nodes = new TreeNodesCollection( this.control, this );
					this.nodes.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.nodes;
			}
		}

		private bool HasNodes
		{
			get { return null != this.nodes && this.nodes.Count > 0; }
		}

		/// <summary>
		/// The key, unique in the tree, or an empty string.
		/// </summary>
		public string Key
		{
			get { return this.key; }
		}

		/// <summary>
		/// The text shown for the node.
		/// </summary>
		public string Text
		{
			get { return this.text; }
			set
			{
				this.text = null == value ? "" : value;
				this.textWidth = -1;
				this.NotifyPropChange( PropertyIds.Text );
			}
		}

		/// <summary>
		/// The position of the node in its collection.
		/// </summary>
		[ Browsable( false ) ]
		public int Index
		{
			get
			{
				TreeNodesCollection collection = this.ParentNodesCollection;
				return null == collection ? -1 : collection.IndexOf( this );
			}
		}

		/// <summary>
		/// The depth of the node; root nodes are at level 0.
		/// </summary>
		[ Browsable( false ) ]
		public int Level
		{
			get { return this.level; }
		}

		/// <summary>
		/// The position of the node among the nodes that can be scrolled to, or -1.
		/// </summary>
		[ Browsable( false ) ]
		public int VisibleIndex
		{
			get { return null == this.control ? -1 : this.control.VisibleNodesManager.VisibleNodes.IndexOf( this ); }
		}

		/// <summary>
		/// True for the nodes of the tree's own collection.
		/// </summary>
		[ Browsable( false ) ]
		public bool IsRootLevelNode
		{
			get { return null == this.parent; }
		}

		/// <summary>
		/// Returns the first, last, previous or next node of the node's collection.
		/// </summary>
		public UltraTreeNode GetSibling( NodePosition position )
		{
			TreeNodesCollection siblings = this.ParentNodesCollection;

			if ( null == siblings || 0 == siblings.Count )
				return null;

			int index = siblings.IndexOf( this );

			switch ( position )
			{
				case NodePosition.First:
					return siblings[0];
				case NodePosition.Last:
					return siblings[ siblings.Count - 1 ];
				case NodePosition.Previous:
					return index > 0 ? siblings[ index - 1 ] : null;
				default:
					return index >= 0 && index + 1 < siblings.Count ? siblings[ index + 1 ] : null;
			}
		}

		/// <summary>
		/// Returns the next or previous sibling; for a node already taken out of its collection, the
		/// node now at, or before, the position it had.
		/// </summary>
		internal UltraTreeNode InternalGetSiblingNode( bool next )
		{
			TreeNodesCollection siblings = this.ParentNodesCollection;

			if ( null == siblings )
				return null;

			int index = siblings.IndexOf( this );

			if ( index < 0 )
				index = next ? this.lastIndex - 1 : this.lastIndex;

			index += next ? 1 : -1;

			return index >= 0 && index < siblings.Count ? siblings[ index ] : null;
		}

		internal void InternalSaveIndex()
		{
			this.lastIndex = this.Index;
		}

		/// <summary>
		/// Removes the node from its collection.
		/// </summary>
		public void Remove()
		{
			TreeNodesCollection collection = this.ParentNodesCollection;

			if ( null != collection && collection.Contains( this ) )
				collection.Remove( this );
		}

		internal void InternalSetControl( UltraTree control )
		{
			this.control = control;

			if ( null != this.propsOverride )
				this.propsOverride.InternalSetControl( control );

			if ( null != this.nodes )
				this.nodes.InternalSetControl( control );
		}

		internal void InternalSetLocation( UltraTree control, UltraTreeNode parent )
		{
			this.control = control;
			this.parent = parent;

			if ( null != this.propsOverride )
				this.propsOverride.InternalSetControl( control );

			if ( null != this.nodes )
				this.nodes.InternalSetLocation( control, this );
		}

		internal void InternalSetLevel( int level )
		{
			this.level = level;
		}

		/// <summary>
		/// Compares the text of the nodes, for sorting.
		/// </summary>
		public int CompareTo( object obj )
		{
			UltraTreeNode node = obj as UltraTreeNode;

			if ( null == node )
				return 1;

			return string.Compare( this.text, node.text, StringComparison.CurrentCulture );
		}

		/// <summary>
		/// Returns the text.
		/// </summary>
		public override string ToString()
		{
			return this.text;
		}

		#endregion Structure

		#region State

		/// <summary>
		/// Whether the node is shown.
		/// </summary>
		public bool Visible
		{
			get { return this.visible; }
			set
			{
				if ( value != this.visible )
				{
					this.visible = value;
					this.NotifyPropChange( PropertyIds.Visible );
				}
			}
		}

		/// <summary>
		/// Whether the node takes the mouse.
		/// </summary>
		public bool Enabled
		{
			get { return this.enabled; }
			set
			{
				if ( value != this.enabled )
				{
					this.enabled = value;
					this.NotifyPropChange( PropertyIds.Enabled );
				}
			}
		}

		/// <summary>
		/// True when the node, its ancestors and the tree are enabled.
		/// </summary>
		[ Browsable( false ) ]
		public bool EnabledResolved
		{
			get
			{
				if ( !this.enabled )
					return false;

				if ( null != this.parent )
					return this.parent.EnabledResolved;

				return null == this.control || this.control.Enabled;
			}
		}

		/// <summary>
		/// Whether the child nodes are shown. Changing it raises BeforeExpand or BeforeCollapse, which
		/// can cancel it, and then AfterExpand or AfterCollapse.
		/// </summary>
		public bool Expanded
		{
			get { return this.expanded; }
			set
			{
				if ( value == this.expanded )
					return;

				if ( null != this.control )
				{
					CancelableNodeEventArgs e = new CancelableNodeEventArgs( this );
					this.control.SendEvent( value ? TreeEventIds.BeforeExpand : TreeEventIds.BeforeCollapse, e );

					if ( e.Cancel )
						return;
				}

				this.expanded = value;

				if ( value )
					this.hasBeenExpanded = true;

				this.NotifyPropChange( PropertyIds.IsExpanded );

				// A collapse that hides the active node activates and selects this node, as a click does.
				if ( !value && null != this.control )
				{
					for ( UltraTreeNode node = this.control.ActiveNode; null != node; node = node.Parent )
					{
						if ( this == node.Parent )
						{
							this.control.SelectNode( this, false, false );
							break;
						}
					}
				}

				if ( null != this.control )
					this.control.SendEvent( value ? TreeEventIds.AfterExpand : TreeEventIds.AfterCollapse, new NodeEventArgs( this ) );
			}
		}

		/// <summary>
		/// Expands a collapsed node and collapses an expanded one.
		/// </summary>
		public void Toggle()
		{
			this.Expanded = !this.expanded;
		}

		/// <summary>
		/// Expands the node and its descendants; with OnlyNodesWithChildren, only those that have
		/// child nodes.
		/// </summary>
		public void ExpandAll( ExpandAllType expandAllType )
		{
			if ( ExpandAllType.Always == expandAllType || this.HasNodes )
				this.Expanded = true;

			if ( this.HasNodes )
				this.nodes.InternalExpandAll( expandAllType );
		}

		/// <summary>
		/// Whether the expansion indicator is shown, per ShowExpansionIndicator.
		/// </summary>
		[ Browsable( false ) ]
		public bool HasExpansionIndicator
		{
			get
			{
				switch ( this.ShowExpansionIndicatorResolved )
				{
					case ShowExpansionIndicator.Always:
						return true;
					case ShowExpansionIndicator.Never:
						return false;
					case ShowExpansionIndicator.CheckOnExpand:
						return !this.hasBeenExpanded || this.HasNodes;
					default:
						return this.HasNodes;
				}
			}
		}

		/// <summary>
		/// Whether the node is selected.
		/// </summary>
		[ Browsable( false ) ]
		public bool Selected
		{
			get { return null != this.control && this.control.SelectedNodes.Contains( this ); }
			set
			{
				if ( null != this.control )
					this.control.SetSelected( this, value, false );
			}
		}

		/// <summary>
		/// Whether the node is the tree's active node.
		/// </summary>
		[ Browsable( false ) ]
		public bool IsActive
		{
			get { return null != this.control && this == this.control.ActiveNode; }
		}

		/// <summary>
		/// Whether the node's text is being edited.
		/// </summary>
		[ Browsable( false ) ]
		public bool IsEditing
		{
			get { return null != this.control && this == this.control.EditNode; }
		}

		/// <summary>
		/// Scrolls the tree, expanding the ancestors, so that the node is in view.
		/// </summary>
		public void BringIntoView()
		{
			if ( null != this.control )
				this.control.InternalBringIntoView( this, false );
		}

		/// <summary>
		/// Selects the node for a press of the mouse on it, with the modifier keys that are down.
		/// </summary>
		internal void SelectedNodeOnDown()
		{
			if ( null != this.control )
				this.control.SelectNode( this, Keys.Shift == ( System.Windows.Forms.Control.ModifierKeys & Keys.Shift ),
					Keys.Control == ( System.Windows.Forms.Control.ModifierKeys & Keys.Control ) );
		}

		/// <summary>
		/// Set by a plain press on a node that is already selected: the release then decides whether
		/// it was a click, which may start editing, or the start of a drag.
		/// </summary>
		internal bool OKToStartTimer
		{
			get { return this.okToStartTimer; }
			set { this.okToStartTimer = value; }
		}

		#endregion State

		#region Check box and option button

		/// <summary>
		/// The check state. Changing it raises BeforeCheck, whose handler can cancel it or change
		/// NewValue, and then AfterCheck; checking an option button unchecks its siblings.
		/// </summary>
		public CheckState CheckedState
		{
			get { return this.checkState; }
			set
			{
				if ( value == this.checkState )
					return;

				BeforeCheckEventArgs e = new BeforeCheckEventArgs( this );
				e.NewValue = value;

				if ( null != this.control )
					this.control.SendEvent( TreeEventIds.BeforeCheck, e );

				if ( e.Cancel )
					return;

				if ( this.IsStyleOptionButton && CheckState.Checked == e.NewValue && null != this.ParentNodesCollection )
					this.ParentNodesCollection.CheckedOptionButtonIndex = this.Index;

				this.checkState = e.NewValue;
				this.NotifyPropChange( PropertyIds.CheckedState );

				if ( null != this.control )
					this.control.SendEvent( TreeEventIds.AfterCheck, new NodeEventArgs( this ) );
			}
		}

		/// <summary>
		/// The state of the node's option button.
		/// </summary>
		[ Browsable( false ) ]
		public CheckState OptionButtonCheckState
		{
			get { return this.checkState; }
			set { this.checkState = value; }
		}

		internal void InternalSetCheckState( CheckState checkState )
		{
			this.checkState = checkState;
		}

		/// <summary>
		/// The state a click on the check box moves to: Unchecked, Checked, then Indeterminate for
		/// tri-state boxes.
		/// </summary>
		internal CheckState NextCheckState
		{
			get
			{
				if ( CheckState.Unchecked == this.checkState )
					return CheckState.Checked;

				if ( CheckState.Checked == this.checkState && this.IsTriStateCheckBox )
					return CheckState.Indeterminate;

				return CheckState.Unchecked;
			}
		}

		private NodeStyle NodeStyleResolved
		{
			get
			{
				foreach ( Override item in this.GetOverrideChain() )
				{
					if ( NodeStyle.Default != item.NodeStyle )
						return item.NodeStyle;
				}

				return NodeStyle.Standard;
			}
		}

		/// <summary>
		/// True when the node shows a check box.
		/// </summary>
		[ Browsable( false ) ]
		public bool IsStyleCheckBox
		{
			get
			{
				NodeStyle style = this.NodeStyleResolved;
				return NodeStyle.CheckBox == style || NodeStyle.CheckBoxTriState == style;
			}
		}

		/// <summary>
		/// True when the node shows a three-state check box.
		/// </summary>
		[ Browsable( false ) ]
		public bool IsTriStateCheckBox
		{
			get { return NodeStyle.CheckBoxTriState == this.NodeStyleResolved; }
		}

		/// <summary>
		/// True when the node shows an option button.
		/// </summary>
		[ Browsable( false ) ]
		public bool IsStyleOptionButton
		{
			get { return NodeStyle.OptionButton == this.NodeStyleResolved; }
		}

		#endregion Check box and option button

		#region Override and resolved settings

		/// <summary>
		/// The settings of this node alone.
		/// </summary>
		public Override Override
		{
			get
			{
				if ( null == this.propsOverride )
				{
					this.propsOverride = new Override( this.control );
					this.propsOverride.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.propsOverride;
			}
		}

		/// <summary>
		/// Whether the node has its own Override.
		/// </summary>
		[ Browsable( false ) ]
		public bool HasOverride
		{
			get { return null != this.propsOverride; }
		}

		/// <summary>
		/// The Overrides that settle the node's settings, first to last: the node's, its collection's,
		/// its level's and the tree's.
		/// </summary>
		private ArrayList GetOverrideChain()
		{
			ArrayList chain = new ArrayList( 4 );

			if ( null != this.propsOverride )
				chain.Add( this.propsOverride );

			TreeNodesCollection collection = this.ParentNodesCollection;

			if ( null != collection && collection.HasOverride )
				chain.Add( collection.Override );

			if ( null != this.control )
			{
				if ( this.control.HasNodeLevelOverride( this.level ) )
					chain.Add( this.control.NodeLevelOverrides[ this.level ] );

				chain.Add( this.control.Override );
			}

			return chain;
		}

		private static bool ResolveBoolean( DefaultableBoolean value, ref bool result )
		{
			if ( DefaultableBoolean.Default == value )
				return false;

			result = DefaultableBoolean.True == value;
			return true;
		}

		/// <summary>
		/// Whether the node under the mouse is drawn with the hot tracking appearance; false by default.
		/// </summary>
		[ Browsable( false ) ]
		public bool HotTrackingResolved
		{
			get
			{
				bool result = false;

				foreach ( Override item in this.GetOverrideChain() )
				{
					if ( ResolveBoolean( item.HotTracking, ref result ) )
						break;
				}

				return result;
			}
		}

		/// <summary>
		/// Whether the Delete key removes the node; true by default.
		/// </summary>
		[ Browsable( false ) ]
		public bool AllowDeleteResolved
		{
			get
			{
				bool result = true;

				foreach ( Override item in this.GetOverrideChain() )
				{
					if ( ResolveBoolean( item.AllowDelete, ref result ) )
						break;
				}

				return result;
			}
		}

		/// <summary>
		/// Whether the node's text can be edited; false by default.
		/// </summary>
		[ Browsable( false ) ]
		public bool LabelEditResolved
		{
			get
			{
				bool result = false;

				foreach ( Override item in this.GetOverrideChain() )
				{
					if ( ResolveBoolean( item.LabelEdit, ref result ) )
						break;
				}

				return result;
			}
		}

		/// <summary>
		/// Whether space for a check box is kept; false by default.
		/// </summary>
		[ Browsable( false ) ]
		public bool ReserveCheckBoxSpaceResolved
		{
			get
			{
				bool result = false;

				foreach ( Override item in this.GetOverrideChain() )
				{
					if ( ResolveBoolean( item.ReserveCheckBoxSpace, ref result ) )
						break;
				}

				return result;
			}
		}

		/// <summary>
		/// Whether the background image is drawn behind the node's images and text; False by default.
		/// </summary>
		[ Browsable( false ) ]
		public DefaultableBoolean DrawImageBackgroundResolved
		{
			get
			{
				foreach ( Override item in this.GetOverrideChain() )
				{
					if ( DefaultableBoolean.Default != item.DrawImageBackground )
						return item.DrawImageBackground;
				}

				return DefaultableBoolean.False;
			}
		}

		/// <summary>
		/// How many nodes can be selected; Single by default.
		/// </summary>
		[ Browsable( false ) ]
		public SelectType SelectionTypeResolved
		{
			get
			{
				foreach ( Override item in this.GetOverrideChain() )
				{
					if ( SelectType.Default != item.SelectionType )
						return item.SelectionType;
				}

				return SelectType.Single;
			}
		}

		/// <summary>
		/// What a double-click does; ToggleExpansion by default.
		/// </summary>
		[ Browsable( false ) ]
		public NodeDoubleClickAction NodeDoubleClickActionResolved
		{
			get
			{
				foreach ( Override item in this.GetOverrideChain() )
				{
					if ( NodeDoubleClickAction.Default != item.NodeDoubleClickAction )
						return item.NodeDoubleClickAction;
				}

				return NodeDoubleClickAction.ToggleExpansion;
			}
		}

		/// <summary>
		/// Whether a tip shows text that is cut off; Show by default.
		/// </summary>
		[ Browsable( false ) ]
		public TipStyleNode TipStyleNodeResolved
		{
			get
			{
				foreach ( Override item in this.GetOverrideChain() )
				{
					if ( TipStyleNode.Default != item.TipStyleNode )
						return item.TipStyleNode;
				}

				return TipStyleNode.Show;
			}
		}

		/// <summary>
		/// The border round the node's images and text.
		/// </summary>
		[ Browsable( false ) ]
		public UIElementBorderStyle BorderStyleNodeResolved
		{
			get
			{
				foreach ( Override item in this.GetOverrideChain() )
				{
					if ( UIElementBorderStyle.Default != item.BorderStyleNode )
						return item.BorderStyleNode;
				}

				return UIElementBorderStyle.Default;
			}
		}

		/// <summary>
		/// When the expansion indicator is shown; CheckOnDisplay by default.
		/// </summary>
		[ Browsable( false ) ]
		public ShowExpansionIndicator ShowExpansionIndicatorResolved
		{
			get
			{
				foreach ( Override item in this.GetOverrideChain() )
				{
					if ( ShowExpansionIndicator.Default != item.ShowExpansionIndicator )
						return item.ShowExpansionIndicator;
				}

				return ShowExpansionIndicator.CheckOnDisplay;
			}
		}

		/// <summary>
		/// The space kept for the node's image: the Override's ImageSize, else the tree's image list
		/// size, else the image's own size.
		/// </summary>
		[ Browsable( false ) ]
		public Size ImageSizeResolved
		{
			get
			{
				foreach ( Override item in this.GetOverrideChain() )
				{
					if ( !item.ImageSize.IsEmpty )
						return item.ImageSize;
				}

				if ( null != this.control && null != this.control.ImageList )
					return this.control.ImageList.ImageSize;

				return null != this.image ? this.image.Size : Size.Empty;
			}
		}

		/// <summary>
		/// Resolves the node's appearance for its state: selected, hot tracking, active and expanded
		/// appearances first, then the selection and hot tracking colors, then the node appearance,
		/// each along the Override chain, then the tree's.
		/// </summary>
		public void ResolveAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			UltraTree tree = this.control;
			ArrayList chain = this.GetOverrideChain();
			bool selected = null != tree && this.Selected && ( !tree.HideSelection || tree.ContainsFocus );
			bool hot = null != tree && this == tree.HotTrackingNode;

			if ( selected )
				MergeAppearances( chain, PropertyIds.SelectedNodeAppearance, ref appearance, ref requestedProps );

			if ( hot )
				MergeAppearances( chain, PropertyIds.HotTrackingNodeAppearance, ref appearance, ref requestedProps );

			if ( this.IsActive )
				MergeAppearances( chain, PropertyIds.ActiveNodeAppearance, ref appearance, ref requestedProps );

			if ( this.expanded )
				MergeAppearances( chain, PropertyIds.ExpandedNodeAppearance, ref appearance, ref requestedProps );

			if ( selected )
			{
				if ( 0 != ( requestedProps & AppearancePropFlags.BackColor ) )
					appearance.BackColor = SystemColors.Highlight;

				if ( 0 != ( requestedProps & AppearancePropFlags.ForeColor ) )
					appearance.ForeColor = SystemColors.HighlightText;

				requestedProps &= ~( AppearancePropFlags.BackColor | AppearancePropFlags.ForeColor );
			}
			else if ( hot )
			{
				if ( 0 != ( requestedProps & AppearancePropFlags.ForeColor ) )
					appearance.ForeColor = SystemColors.HotTrack;

				requestedProps &= ~AppearancePropFlags.ForeColor;
			}

			MergeAppearances( chain, PropertyIds.NodeAppearance, ref appearance, ref requestedProps );

			if ( null != tree )
				tree.InitAppearanceHelper( ref appearance, ref requestedProps );
		}

		private static void MergeAppearances( ArrayList chain, PropertyIds id, ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			foreach ( Override item in chain )
			{
				Appearance source = item.GetExistingAppearance( id );

				if ( null != source )
					source.MergeData( ref appearance, ref requestedProps );
			}
		}

		#endregion Override and resolved settings

		#region Images and text size

		/// <summary>
		/// The node's image.
		/// </summary>
		public Image Image
		{
			get { return this.image; }
			set
			{
				this.image = value;
				this.NotifyPropChange( PropertyIds.ImageList );
			}
		}

		/// <summary>
		/// Whether the node has an image.
		/// </summary>
		[ Browsable( false ) ]
		public bool HasImage
		{
			get { return null != this.image; }
		}

		/// <summary>
		/// Images shown before the text: Image objects or indexes into the tree's ImageList.
		/// </summary>
		public ArrayList LeftImages
		{
			get
			{
				if ( null == this.leftImages )
					this.leftImages = new ArrayList();

				return this.leftImages;
			}
		}

		/// <summary>
		/// Images shown after the text: Image objects or indexes into the tree's ImageList.
		/// </summary>
		public ArrayList RightImages
		{
			get
			{
				if ( null == this.rightImages )
					this.rightImages = new ArrayList();

				return this.rightImages;
			}
		}

		/// <summary>
		/// Vertical alignment of the left images.
		/// </summary>
		public VAlign LeftImagesAlignment
		{
			get { return this.leftImagesAlignment; }
			set
			{
				this.leftImagesAlignment = value;
				this.NotifyPropChange( PropertyIds.LeftImagesAlignment );
			}
		}

		/// <summary>
		/// Vertical alignment of the right images.
		/// </summary>
		public VAlign RightImagesAlignment
		{
			get { return this.rightImagesAlignment; }
			set
			{
				this.rightImagesAlignment = value;
				this.NotifyPropChange( PropertyIds.RightImagesAlignment );
			}
		}

		/// <summary>
		/// The width of the text in the node's font, measured again after RecalcSize and when the
		/// node's state (active, selected, hot tracking, expanded) gives it another font.
		/// </summary>
		[ Browsable( false ) ]
		public int TextWidth
		{
			get
			{
				AppearanceData appearance = new AppearanceData();
				AppearancePropFlags flags = AppearancePropFlags.FontData;

				if ( null != this.control )
					this.ResolveAppearance( ref appearance, ref flags );

				if ( null != this.control && ( this.textWidth < 0 || !appearance.Equals( this.textFontData ) ) )
				{
					this.textFontData = appearance;

					Font font = appearance.CreateFont( this.control.Font );

					using ( Graphics graphics = this.control.CreateGraphics() )
						this.textWidth = (int)graphics.MeasureString( this.text, null != font ? font : this.control.Font ).ToSize().Width + 2;

					if ( null != font )
						font.Dispose();
				}

				return Math.Max( 0, this.textWidth );
			}
		}

		/// <summary>
		/// Set to have the text measured again.
		/// </summary>
		[ Browsable( false ) ]
		public bool RecalcSize
		{
			get { return this.textWidth < 0; }
			set
			{
				if ( value )
					this.textWidth = -1;
			}
		}

		/// <summary>
		/// Where the text was last laid out, in the tree's client coordinates.
		/// </summary>
		[ Browsable( false ) ]
		public Rectangle TextRectangle
		{
			get { return this.textRectangle; }
			set { this.textRectangle = value; }
		}

		internal void ResetNodeLeadedImageSize()
		{
			this.textWidth = -1;
		}

		internal void InternalRefreshLeadedNode( int indent )
		{
			this.textWidth = -1;

			if ( null != this.nodes )
				this.nodes.InternalRefreshLeadedNodes( indent );
		}

		#endregion Images and text size

		#region Copying

		/// <summary>
		/// Takes the source node's own settings: text, state, images, Override and Tag.
		/// </summary>
		internal void CloneFrom( UltraTreeNode source )
		{
			this.Text = source.text;
			this.Visible = source.visible;
			this.Enabled = source.enabled;
			this.Expanded = source.expanded;
			this.CheckedState = source.checkState;
			this.Image = source.image;
			this.LeftImages.Clear();
			this.LeftImages.AddRange( source.LeftImages );
			this.RightImages.Clear();
			this.RightImages.AddRange( source.RightImages );
			this.LeftImagesAlignment = source.leftImagesAlignment;
			this.RightImagesAlignment = source.rightImagesAlignment;
			this.Tag = source.Tag;

			if ( source.HasOverride )
				this.Override.CopyFrom( source.propsOverride );
			else if ( this.HasOverride )
				this.propsOverride.Reset();
		}

		/// <summary>
		/// Takes the source node's settings, key and copies of its child nodes.
		/// </summary>
		internal void CopyFromInternal( UltraTreeNode source )
		{
			if ( "" != source.key && null != this.control )
			{
				this.control.ValidateKeyInternal( source.key );
				this.control.TreeNodeKeys[ source.key ] = this;
			}

			this.key = source.key;
			this.CloneFrom( source );

			if ( source.HasNodes )
				this.Nodes.CopyFromInternal( source.nodes );
		}

		#endregion Copying

		#region Notifications

		/// <summary>
		/// Passes the changes of the child nodes and of the Override on to the node's collection.
		/// </summary>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			if ( propChange.Source == this.propsOverride )
			{
				this.textWidth = -1;
				this.NotifyPropChange( PropertyIds.Override, propChange );
			}
			else
				this.NotifyPropChange( PropertyIds.Nodes, propChange );
		}

		/// <summary>
		/// Binds the child nodes to this node again and hooks up their notifications after
		/// deserialization.
		/// </summary>
		void IDeserializationCallback.OnDeserialization( object sender )
		{
			this.textWidth = -1;
			this.lastIndex = -1;

			if ( null != this.nodes )
			{
				this.nodes.InternalSetLocation( null, this );
				this.nodes.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			}

			if ( null != this.propsOverride )
				this.propsOverride.SubObjectPropChanged += this.SubObjectPropChangeHandler;
		}

		#endregion Notifications
	}
}
