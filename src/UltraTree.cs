using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// A tree of nodes with check boxes, option buttons, images, selection, label editing and
	/// scrolling, drawn by its element tree.
	/// </summary>
	[UltraLicense( "UltraTree" )]
	public class UltraTree : Control, IScrollbarHost
	{
		#region Private Vars

		private TreeNodesCollection nodes;
		private Override propsOverride;
		private NodeLevelOverridesCollection nodeLevelOverrides = null;
		private SelectedNodesCollection selectedNodes = new SelectedNodesCollection();
		private Hashtable treeNodeKeys = new Hashtable();
		private VisibleNodesManager visibleNodesManager;
		private TreeScrollbarControl scrollbarControl;
		private TreeToolTip toolTipControl;
		private UltraTreeUIElement uiElement;
		private SubObjectPropChangeEventHandler subObjectPropChangeHandler;
		private KeyActionMappingsBase keyActionMappings = null;
		private Appearance appearance = null;
		private ImageList imageList = null;

		private UltraTreeNode activeNode = null;
		private UltraTreeNode topNode = null;
		private UltraTreeNode hotTrackingNode = null;
		private UltraTreeNode selectionPivot = null;
		private UltraTreeNode editNode = null;
		private TextBox editBox = null;
		private Timer editTimer = new Timer();
		private UltraTreeNode mouseDownNode = null;
		private Point mouseDownPoint = Point.Empty;
		private bool dragStarted = false;

		private UIElementBorderStyle borderStyle = UIElementBorderStyle.Default;
		private NodeConnectorStyle nodeConnectorStyle = NodeConnectorStyle.Default;
		private Color nodeConnectorColor = SystemColors.ControlDark;
		private bool showLines = true;
		private bool showRootLines = true;
		private bool hideSelection = true;
		private bool fullRowSelect = false;
		private Scrollbar scrollable = Scrollbar.ShowIfNeeded;
		private int indent = 19;
		private int itemHeight = 0;
		private int imagePadding = 2;
		private Size leftImagesSize = new Size( 16, 16 );
		private Size rightImagesSize = new Size( 16, 16 );
		private int verticalPositionVersion = 0;
		private bool verticalScrollShown = false;
		private int nextNodeIndex = 0;

		#endregion Private Vars

		/// <summary>
		/// Creates an empty tree.
		/// </summary>
		public UltraTree()
		{
			this.SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true );
			this.BackColor = SystemColors.Window;

			this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler( this.OnSubObjectPropChanged );
			this.nodes = new TreeNodesCollection( this, null );
			this.nodes.SubObjectPropChanged += this.subObjectPropChangeHandler;
			this.propsOverride = new Override( this );
			this.propsOverride.SubObjectPropChanged += this.subObjectPropChangeHandler;
			this.visibleNodesManager = new VisibleNodesManager( this );
			this.scrollbarControl = new TreeScrollbarControl( this );
			this.toolTipControl = new TreeToolTip( this );
			this.uiElement = new UltraTreeUIElement( this );

			this.editTimer.Interval = SystemInformation.DoubleClickTime;
			this.editTimer.Tick += new EventHandler( this.OnEditTimerTick );
		}

		/// <summary>
		/// Releases the tip, the timer and the level Overrides.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				this.toolTipControl.Dispose();
				this.editTimer.Dispose();

				if ( null != this.nodeLevelOverrides )
					this.nodeLevelOverrides.Dispose();
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// The size of a new tree.
		/// </summary>
		protected override Size DefaultSize
		{
			get { return new Size( 121, 97 ); }
		}

		#region Events

		/// <summary>Occurs after a node becomes the active node.</summary>
		public event AfterNodeChangedEventHandler AfterActivate;
		/// <summary>Occurs after a node's check state changes.</summary>
		public event AfterNodeChangedEventHandler AfterCheck;
		/// <summary>Occurs after a node collapses.</summary>
		public event AfterNodeChangedEventHandler AfterCollapse;
		/// <summary>Occurs after nodes are deleted with the Delete key.</summary>
		public event ChangedEventHandler AfterDelete;
		/// <summary>Occurs after a node expands.</summary>
		public event AfterNodeChangedEventHandler AfterExpand;
		/// <summary>Occurs after a node's text is edited.</summary>
		public event AfterNodeChangedEventHandler AfterLabelEdit;
		/// <summary>Occurs after the selection changes.</summary>
		public event AfterNodeSelectEventHandler AfterSelect;
		/// <summary>Occurs before a node becomes the active node; can be cancelled.</summary>
		public event BeforeNodeChangedEventHandler BeforeActivate;
		/// <summary>Occurs before a node's check state changes; can be cancelled or given another NewValue.</summary>
		public event BeforeCheckEventHandler BeforeCheck;
		/// <summary>Occurs before a node collapses; can be cancelled.</summary>
		public event BeforeNodeChangedEventHandler BeforeCollapse;
		/// <summary>Occurs before nodes are deleted with the Delete key; can be cancelled.</summary>
		public event BeforeNodeDeleteChangedEventHandler BeforeDelete;
		/// <summary>Occurs before a node expands; can be cancelled.</summary>
		public event BeforeNodeChangedEventHandler BeforeExpand;
		/// <summary>Occurs before a node's text is edited; can be cancelled.</summary>
		public event BeforeNodeChangedEventHandler BeforeLabelEdit;
		/// <summary>Occurs before the selection changes; can be cancelled.</summary>
		public event BeforeNodeSelectEventHandler BeforeSelect;
		/// <summary>Occurs when the mouse starts dragging a selected node.</summary>
		public event ChangedEventHandler SelectionDragStart;
		/// <summary>Occurs when an edit is saved; can cancel it, which keeps editing, or replace the text.</summary>
		public event ValidateLabelEditEventHandler ValidateLabelEdit;
		/// <summary>Occurs when the tree scrolls.</summary>
		public event TreeScrollEventHandler Scroll;

		/// <summary>
		/// Raises the event that the id names.
		/// </summary>
		internal void SendEvent( TreeEventIds id, EventArgs e )
		{
			switch ( id )
			{
				case TreeEventIds.AfterActivate:
					if ( null != this.AfterActivate ) this.AfterActivate( this, (NodeEventArgs)e );
					break;
				case TreeEventIds.AfterCheck:
					if ( null != this.AfterCheck ) this.AfterCheck( this, (NodeEventArgs)e );
					break;
				case TreeEventIds.AfterCollapse:
					if ( null != this.AfterCollapse ) this.AfterCollapse( this, (NodeEventArgs)e );
					break;
				case TreeEventIds.AfterDelete:
					if ( null != this.AfterDelete ) this.AfterDelete( this, e );
					break;
				case TreeEventIds.AfterExpand:
					if ( null != this.AfterExpand ) this.AfterExpand( this, (NodeEventArgs)e );
					break;
				case TreeEventIds.AfterLabelEdit:
					if ( null != this.AfterLabelEdit ) this.AfterLabelEdit( this, (NodeEventArgs)e );
					break;
				case TreeEventIds.AfterSelect:
					if ( null != this.AfterSelect ) this.AfterSelect( this, (SelectEventArgs)e );
					break;
				case TreeEventIds.BeforeActivate:
					if ( null != this.BeforeActivate ) this.BeforeActivate( this, (CancelableNodeEventArgs)e );
					break;
				case TreeEventIds.BeforeCheck:
					if ( null != this.BeforeCheck ) this.BeforeCheck( this, (BeforeCheckEventArgs)e );
					break;
				case TreeEventIds.BeforeCollapse:
					if ( null != this.BeforeCollapse ) this.BeforeCollapse( this, (CancelableNodeEventArgs)e );
					break;
				case TreeEventIds.BeforeDelete:
					if ( null != this.BeforeDelete ) this.BeforeDelete( this, (BeforeNodesDeletedEventArgs)e );
					break;
				case TreeEventIds.BeforeExpand:
					if ( null != this.BeforeExpand ) this.BeforeExpand( this, (CancelableNodeEventArgs)e );
					break;
				case TreeEventIds.BeforeLabelEdit:
					if ( null != this.BeforeLabelEdit ) this.BeforeLabelEdit( this, (CancelableNodeEventArgs)e );
					break;
				case TreeEventIds.BeforeSelect:
					if ( null != this.BeforeSelect ) this.BeforeSelect( this, (BeforeSelectEventArgs)e );
					break;
				case TreeEventIds.SelectionDragStart:
					if ( null != this.SelectionDragStart ) this.SelectionDragStart( this, e );
					break;
				case TreeEventIds.ValidateLabelEdit:
					if ( null != this.ValidateLabelEdit ) this.ValidateLabelEdit( this, (ValidateLabelEditEventArgs)e );
					break;
				case TreeEventIds.Scroll:
					if ( null != this.Scroll ) this.Scroll( this, (TreeScrollEventArgs)e );
					break;
			}
		}

		#endregion Events

		#region Nodes and settings objects

		/// <summary>
		/// The root nodes.
		/// </summary>
		[ Editor( typeof( TreeNodeEditor ), typeof( UITypeEditor ) ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
		public TreeNodesCollection Nodes
		{
			get { return this.nodes; }
		}

		/// <summary>
		/// The settings of the whole tree, the last in every node's chain.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
		public Override Override
		{
			get { return this.propsOverride; }
		}

		/// <summary>
		/// The settings of each level, by level number.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
		public NodeLevelOverridesCollection NodeLevelOverrides
		{
			get
			{
				if ( null == this.nodeLevelOverrides )
				{
					this.nodeLevelOverrides = new NodeLevelOverridesCollection( this );
					this.nodeLevelOverrides.SubObjectPropChanged += this.subObjectPropChangeHandler;
				}

				return this.nodeLevelOverrides;
			}
		}

		/// <summary>
		/// True when the level has an Override of its own.
		/// </summary>
		internal bool HasNodeLevelOverride( int level )
		{
			return null != this.nodeLevelOverrides && level < this.nodeLevelOverrides.Count &&
				null != ( (IList)this.nodeLevelOverrides )[ level ];
		}

		/// <summary>
		/// The appearance of the tree, under the node appearances.
		/// </summary>
		public Appearance Appearance
		{
			get
			{
				if ( null == this.appearance )
				{
					this.appearance = new Appearance();
					this.appearance.SubObjectPropChanged += this.subObjectPropChangeHandler;
				}

				return this.appearance;
			}
		}

		/// <summary>
		/// The images that LeftImages and RightImages indexes refer to.
		/// </summary>
		public ImageList ImageList
		{
			get { return this.imageList; }
			set
			{
				this.imageList = value;
				this.nodes.ResetLeadedNodeImageSize();
				this.DirtyLayout();
			}
		}

		[ Browsable( false ) ]
		internal Hashtable TreeNodeKeys
		{
			get { return this.treeNodeKeys; }
		}

		internal VisibleNodesManager VisibleNodesManager
		{
			get { return this.visibleNodesManager; }
		}

		internal TreeScrollbarControl ScrollbarControl
		{
			get { return this.scrollbarControl; }
		}

		internal TreeToolTip ToolTipControl
		{
			get { return this.toolTipControl; }
		}

		/// <summary>
		/// The root element of the tree's elements.
		/// </summary>
		[ Browsable( false ) ]
		public UltraTreeUIElement UIElement
		{
			get { return this.uiElement; }
		}

		/// <summary>
		/// The tree's sort type: its Override's.
		/// </summary>
		internal SortType SortResolved
		{
			get { return this.propsOverride.Sort; }
		}

		/// <summary>
		/// The tree's sort comparer: its Override's.
		/// </summary>
		internal IComparer SortComparerResolved
		{
			get { return this.propsOverride.SortComparer; }
		}

		/// <summary>
		/// Fills this tree, the node editor's, with copies of the source tree's settings and nodes.
		/// </summary>
		internal void SoftCopy( UltraTree source )
		{
			this.ImageList = source.ImageList;
			this.propsOverride.CopyFrom( source.Override );

			for ( int i = 0; null != source.nodeLevelOverrides && i < source.nodeLevelOverrides.Count; i++ )
			{
				if ( source.HasNodeLevelOverride( i ) )
					this.NodeLevelOverrides[i].CopyFrom( source.nodeLevelOverrides[i] );
			}

			this.nodes.CopyFromInternal( source.Nodes );
		}

		/// <summary>
		/// Expands every node that has child nodes.
		/// </summary>
		public void ExpandAll()
		{
			this.nodes.InternalExpandAll();
		}

		#endregion Nodes and settings objects

		#region Node bookkeeping

		/// <summary>
		/// Refuses a key that a node of the tree already has; empty keys are never checked.
		/// </summary>
		internal void ValidateKeyInternal( string key )
		{
			if ( null != key && 0 != key.Length && this.treeNodeKeys.ContainsKey( key ) )
				throw new ArgumentException( SR.GetString( "DuplicateKey", key ) );
		}

		/// <summary>
		/// Registers the keys of a node added to the tree, and of its descendants.
		/// </summary>
		internal void InternalSetNodeState( UltraTreeNode node, bool includeDescendants )
		{
			if ( 0 != node.Key.Length )
				this.treeNodeKeys[ node.Key ] = node;

			if ( includeDescendants )
			{
				foreach ( UltraTreeNode child in node.Nodes )
					this.InternalSetNodeState( child, true );
			}
		}

		/// <summary>
		/// Releases a node leaving the tree, and its descendants: drops the keys, the selection, hot
		/// tracking and editing.
		/// </summary>
		internal void InternalResetNodeState( UltraTreeNode node, bool includeDescendants )
		{
			node.InternalSaveIndex();

			if ( 0 != node.Key.Length && node == this.treeNodeKeys[ node.Key ] )
				this.treeNodeKeys.Remove( node.Key );

			this.selectedNodes.InternalRemoveNode( node );

			if ( node == this.hotTrackingNode )
				this.hotTrackingNode = null;

			if ( node == this.editNode )
				this.TerminateEditing( node, false );

			if ( includeDescendants )
			{
				foreach ( UltraTreeNode child in node.Nodes )
					this.InternalResetNodeState( child, true );
			}
		}

		/// <summary>
		/// Gives a node added with Nodes.Add() its default text.
		/// </summary>
		internal void InternalSetCollection( UltraTreeNode node )
		{
			if ( 0 == node.Text.Length )
				node.Text = "Node" + this.nextNodeIndex++;
		}

		internal void ResetNextNodeIndex()
		{
			this.nextNodeIndex = 0;
		}

		/// <summary>
		/// The node that takes over from a node about to be removed: the next visible node after it
		/// and its descendants, else the previous one.
		/// </summary>
		internal UltraTreeNode GetPreviousOrNextNode( UltraTreeNode node )
		{
			UltraTreeNode next = node.ParentNodesCollection.GetNextVisibleNode( node.Index + 1 );

			return null != next ? next : this.GetPreviousVisibleNode( node );
		}

		private UltraTreeNode GetNextVisibleNode( UltraTreeNode node )
		{
			if ( node.Expanded && node.Nodes.Count > 0 )
				return node.Nodes.GetNextVisibleNode( 0 );

			return node.ParentNodesCollection.GetNextVisibleNode( node.Index + 1 );
		}

		private UltraTreeNode GetPreviousVisibleNode( UltraTreeNode node )
		{
			TreeNodesCollection siblings = node.ParentNodesCollection;

			for ( int i = node.Index - 1; i >= 0; i-- )
			{
				if ( siblings[i].Visible )
				{
					UltraTreeNode last = siblings[i].Expanded ? siblings[i].Nodes.LastVisibleDescendant : null;
					return null != last ? last : siblings[i];
				}
			}

			return node.Parent;
		}

		private bool IsInTree( UltraTreeNode node )
		{
			for ( ; null != node.Parent; node = node.Parent )
			{
				if ( !node.Parent.Nodes.Contains( node ) )
					return false;
			}

			return this == node.Control && this.nodes.Contains( node );
		}

		/// <summary>
		/// Lets go of the active, top, hot tracking, selected and edited nodes that are no longer in
		/// the tree.
		/// </summary>
		private void ValidateNodeReferences()
		{
			if ( null != this.editNode && !this.IsInTree( this.editNode ) )
				this.TerminateEditing( this.editNode, false );

			if ( null != this.activeNode && !this.IsInTree( this.activeNode ) )
				this.ActiveNode = null;

			if ( null != this.topNode && !this.IsInTree( this.topNode ) )
				this.topNode = null;

			if ( null != this.hotTrackingNode && !this.IsInTree( this.hotTrackingNode ) )
				this.hotTrackingNode = null;

			if ( null != this.selectionPivot && !this.IsInTree( this.selectionPivot ) )
				this.selectionPivot = null;

			for ( int i = this.selectedNodes.Count - 1; i >= 0; i-- )
			{
				if ( !this.IsInTree( this.selectedNodes[i] ) )
					this.selectedNodes.InternalRemoveNode( this.selectedNodes[i] );
			}
		}

		/// <summary>
		/// Every change of the nodes and settings lands here: the visible nodes and the elements are
		/// rebuilt, and a sort setting of the tree or of a level sorts the collections again.
		/// </summary>
		private void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			this.visibleNodesManager.IsDirty = true;

			if ( propChange.Source == this.nodes )
				this.ValidateNodeReferences();
			else if ( propChange.PropId == PropertyIds.Sort || propChange.PropId == PropertyIds.SortComparer )
			{
				this.SortCollections( this.nodes );

				if ( this.nodes.Count > 0 )
					this.TopNode = this.nodes[0];
			}
			else
				this.DirtyNodeMetrics( this.nodes );

			this.uiElement.DirtyChildElements();
		}

		private void SortCollections( TreeNodesCollection collection )
		{
			collection.SortSelfAndDescendants();

			foreach ( UltraTreeNode node in collection )
			{
				if ( node.Nodes.Count > 0 )
					this.SortCollections( node.Nodes );
			}
		}

		/// <summary>
		/// Has the nodes measured again.
		/// </summary>
		internal void DirtyNodeMetrics( TreeNodesCollection collection )
		{
			foreach ( UltraTreeNode node in collection )
			{
				node.RecalcSize = true;

				if ( node.Nodes.Count > 0 )
					this.DirtyNodeMetrics( node.Nodes );
			}

			this.visibleNodesManager.IsScrollSizeDirty = true;
		}

		private void DirtyLayout()
		{
			this.DirtyNodeMetrics( this.nodes );
			this.visibleNodesManager.IsDirty = true;
			this.uiElement.DirtyChildElements();
		}

		#endregion Node bookkeeping

		#region Display settings

		/// <summary>
		/// The border round the tree; Default draws it inset.
		/// </summary>
		public UIElementBorderStyle BorderStyle
		{
			get { return this.borderStyle; }
			set
			{
				this.borderStyle = value;
				this.DirtyLayout();
			}
		}

		/// <summary>
		/// The line style of the connectors.
		/// </summary>
		public NodeConnectorStyle NodeConnectorStyle
		{
			get { return this.nodeConnectorStyle; }
			set
			{
				this.nodeConnectorStyle = value;
				this.DirtyLayout();
			}
		}

		/// <summary>
		/// The color of the connectors.
		/// </summary>
		public Color NodeConnectorColor
		{
			get { return this.nodeConnectorColor; }
			set
			{
				this.nodeConnectorColor = value;
				this.DirtyLayout();
			}
		}

		/// <summary>
		/// Whether connector lines are drawn.
		/// </summary>
		public bool ShowLines
		{
			get { return this.showLines; }
			set
			{
				this.showLines = value;
				this.DirtyLayout();
			}
		}

		/// <summary>
		/// Whether the root nodes get an indent column with lines and expansion indicators.
		/// </summary>
		public bool ShowRootLines
		{
			get { return this.showRootLines; }
			set
			{
				this.showRootLines = value;
				this.DirtyLayout();
			}
		}

		/// <summary>
		/// The border style the connectors are drawn in: none without lines, else per
		/// NodeConnectorStyle, dotted by default.
		/// </summary>
		internal UIElementBorderStyle NodeConnectorBorderStyle
		{
			get
			{
				if ( !this.showLines )
					return UIElementBorderStyle.None;

				switch ( this.nodeConnectorStyle )
				{
					case NodeConnectorStyle.None:
						return UIElementBorderStyle.None;
					case NodeConnectorStyle.Dashed:
						return UIElementBorderStyle.Dashed;
					case NodeConnectorStyle.Solid:
						return UIElementBorderStyle.Solid;
					case NodeConnectorStyle.Inset:
						return UIElementBorderStyle.Inset;
					case NodeConnectorStyle.Raised:
						return UIElementBorderStyle.Raised;
					default:
						return UIElementBorderStyle.Dotted;
				}
			}
		}

		internal bool ShouldIndentRootLevel
		{
			get { return this.showRootLines; }
		}

		/// <summary>
		/// The width of one level of indent.
		/// </summary>
		public int Indent
		{
			get { return this.indent; }
			set
			{
				this.indent = Math.Max( 0, value );
				this.nodes.InternalRefreshLeadedNodes( this.indent );
				this.DirtyLayout();
			}
		}

		/// <summary>
		/// The height of a node's row; 0 fits it to the font, check box and image size.
		/// </summary>
		public int ItemHeight
		{
			get
			{
				if ( this.itemHeight > 0 )
					return this.itemHeight;

				Size image = !this.propsOverride.ImageSize.IsEmpty ? this.propsOverride.ImageSize :
					null != this.imageList ? this.imageList.ImageSize : Size.Empty;

				return Math.Max( Math.Max( this.Font.Height, UltraTreeNode.CHECKBOX_HEIGHT ), image.Height ) + 4;
			}
			set
			{
				this.itemHeight = Math.Max( 0, value );
				this.DirtyLayout();
			}
		}

		/// <summary>
		/// The space between left and right images.
		/// </summary>
		public int ImagePadding
		{
			get { return this.imagePadding; }
			set
			{
				this.imagePadding = value;
				this.DirtyLayout();
			}
		}

		/// <summary>
		/// The size of each left image.
		/// </summary>
		public Size LeftImagesSize
		{
			get { return this.leftImagesSize; }
			set
			{
				this.leftImagesSize = value;
				this.DirtyLayout();
			}
		}

		/// <summary>
		/// The size of each right image.
		/// </summary>
		public Size RightImagesSize
		{
			get { return this.rightImagesSize; }
			set
			{
				this.rightImagesSize = value;
				this.DirtyLayout();
			}
		}

		/// <summary>
		/// Whether selected nodes are drawn as selected only while the tree has focus.
		/// </summary>
		public bool HideSelection
		{
			get { return this.hideSelection; }
			set
			{
				this.hideSelection = value;
				this.uiElement.DirtyChildElements();
			}
		}

		/// <summary>
		/// Whether the whole row of a node shows its selection and focus.
		/// </summary>
		public bool FullRowSelect
		{
			get { return this.fullRowSelect; }
			set
			{
				this.fullRowSelect = value;
				this.DirtyLayout();
			}
		}

		internal bool IsInFullRowSelectMode
		{
			get { return this.fullRowSelect; }
		}

		/// <summary>
		/// When the scroll bars show.
		/// </summary>
		public Scrollbar Scrollable
		{
			get { return this.scrollable; }
			set
			{
				this.scrollable = value;
				this.DirtyLayout();
			}
		}

		/// <summary>
		/// Resolves the tree's own appearance: its Appearance, then BackColor and ForeColor.
		/// </summary>
		internal void InitAppearanceHelper( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( null != this.appearance )
				this.appearance.MergeData( ref appearance, ref requestedProps );

			if ( 0 != ( requestedProps & AppearancePropFlags.BackColor ) )
				appearance.BackColor = this.BackColor;

			if ( 0 != ( requestedProps & AppearancePropFlags.ForeColor ) )
				appearance.ForeColor = this.ForeColor;

			requestedProps &= ~( AppearancePropFlags.BackColor | AppearancePropFlags.ForeColor );
		}

		/// <summary>
		/// How far right of the client area's left edge a node's row starts, before scrolling. In
		/// full-row select mode the rows start at the first indent and the indent box moves inside.
		/// </summary>
		internal int GetNodeIndentOffset( UltraTreeNode node )
		{
			if ( this.fullRowSelect )
				return this.ShouldIndentRootLevel && node.Level > 0 ? this.indent : 0;

			return Math.Max( 0, node.Level - ( this.ShouldIndentRootLevel ? 0 : 1 ) ) * this.indent;
		}

		/// <summary>
		/// The right edge of everything a node shows, before scrolling.
		/// </summary>
		internal int GetNodeWidth( UltraTreeNode node )
		{
			int width = this.GetNodeIndentOffset( node );

			if ( this.fullRowSelect && node.Level > 1 )
				width += this.indent * ( node.Level - 1 );

			if ( !node.IsRootLevelNode || this.ShouldIndentRootLevel )
				width += this.indent;

			if ( node.IsStyleCheckBox || node.IsStyleOptionButton || node.ReserveCheckBoxSpaceResolved )
				width += UltraTreeNode.CHECKBOX_HEIGHT + 3;

			if ( node.ImageSizeResolved.Width > 0 )
				width += node.ImageSizeResolved.Width + 3;

			width += ( this.leftImagesSize.Width + this.imagePadding ) * node.LeftImages.Count;
			width += node.TextWidth + 3;
			width += ( this.rightImagesSize.Width + this.imagePadding ) * node.RightImages.Count;

			return width;
		}

		/// <summary>
		/// Repaints for the focus rectangle and the selection.
		/// </summary>
		protected override void OnGotFocus( EventArgs e )
		{
			base.OnGotFocus( e );
			this.uiElement.DirtyChildElements();
		}

		/// <summary>
		/// Repaints for the focus rectangle and the selection.
		/// </summary>
		protected override void OnLostFocus( EventArgs e )
		{
			base.OnLostFocus( e );
			this.uiElement.DirtyChildElements();
		}

		#endregion Display settings

		#region Active, top and hot tracking nodes

		/// <summary>
		/// The node with the focus; the first visible node until another is activated. Setting it
		/// raises BeforeActivate, which can cancel it, and AfterActivate.
		/// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public UltraTreeNode ActiveNode
		{
			get
			{
				if ( null == this.activeNode )
					return this.nodes.GetNextVisibleNode( 0 );

				return this.activeNode;
			}
			set
			{
				if ( value == this.activeNode )
					return;

				if ( null != value )
				{
					CancelableNodeEventArgs e = new CancelableNodeEventArgs( value );
					this.SendEvent( TreeEventIds.BeforeActivate, e );

					if ( e.Cancel )
						return;
				}

				this.activeNode = value;
				this.uiElement.DirtyChildElements();
				this.SendEvent( TreeEventIds.AfterActivate, new NodeEventArgs( value ) );
			}
		}

		/// <summary>
		/// The first node in view; the first visible node until one is set. Each layout moves it to
		/// where the rows really start.
		/// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public UltraTreeNode TopNode
		{
			get
			{
				if ( null != this.topNode )
					return this.topNode;

				return this.nodes.GetNextVisibleNode( 0 );
			}
			set
			{
				this.topNode = value;
				this.uiElement.DirtyChildElements();
			}
		}

		/// <summary>
		/// The visible index of the top node, or of its nearest visible ancestor, kept so that the
		/// last page is full.
		/// </summary>
		internal int TopIndex
		{
			get
			{
				ArrayList visibleNodes = this.visibleNodesManager.VisibleNodes;
				UltraTreeNode top = this.topNode;

				// A top node hidden by a collapsed ancestor gives way to that ancestor.
				while ( null != top && !visibleNodes.Contains( top ) )
					top = top.Parent;

				int index = null == top ? 0 : visibleNodes.IndexOf( top );

				return Math.Min( index, Math.Max( 0, visibleNodes.Count - this.NodesPerPage ) );
			}
		}

		/// <summary>
		/// The node under the mouse while hot tracking.
		/// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public UltraTreeNode HotTrackingNode
		{
			get { return this.hotTrackingNode; }
			set
			{
				if ( value != this.hotTrackingNode )
				{
					this.hotTrackingNode = value;
					this.uiElement.DirtyChildElements();
				}
			}
		}

		/// <summary>
		/// The node under the point, in client coordinates, or null.
		/// </summary>
		internal UltraTreeNode GetNodeFromPoint( Point point )
		{
			this.uiElement.VerifyChildElements();

			UIElement element = this.uiElement.ElementFromPoint( point );
			TreeNodeUIElement row = element as TreeNodeUIElement;

			if ( null == row && null != element )
				row = element.GetAncestor( typeof( TreeNodeUIElement ) ) as TreeNodeUIElement;

			return null == row ? null : row.Node;
		}

		#endregion Active, top and hot tracking nodes

		#region Selection

		/// <summary>
		/// The selected nodes.
		/// </summary>
		[ Browsable( false ) ]
		public SelectedNodesCollection SelectedNodes
		{
			get { return this.selectedNodes; }
		}

		/// <summary>
		/// Selects or deselects a node, keeping the other selected nodes where the node's SelectType
		/// is Extended or the node is deselected, and makes it the active node when activate is true.
		/// </summary>
		public void SetSelected( UltraTreeNode node, bool selected, bool activate )
		{
			if ( activate )
				this.ActiveNode = node;

			SelectType type = node.SelectionTypeResolved;

			if ( SelectType.None == type && selected )
				return;

			bool extended = SelectType.Extended == type || SelectType.ExtendedAutoDrag == type;
			ArrayList newSelection = new ArrayList();

			foreach ( UltraTreeNode selectedNode in this.selectedNodes )
			{
				if ( ( extended || !selected ) && selectedNode != node )
					newSelection.Add( selectedNode );
			}

			if ( selected )
				newSelection.Add( node );

			this.SelectNodes( newSelection );
		}

		/// <summary>
		/// Activates a node and selects it as a click or an arrow key does: Ctrl adds or removes it and
		/// Shift selects the range from the last node where its SelectType is Extended.
		/// </summary>
		internal void SelectNode( UltraTreeNode node, bool shift, bool ctrl )
		{
			this.ActiveNode = node;

			if ( !node.IsActive )
				return;

			SelectType type = node.SelectionTypeResolved;

			if ( SelectType.None == type )
				return;

			bool extended = SelectType.Extended == type || SelectType.ExtendedAutoDrag == type;
			ArrayList newSelection = new ArrayList();
			ArrayList visibleNodes = this.visibleNodesManager.VisibleNodes;

			if ( extended && ctrl )
			{
				foreach ( UltraTreeNode selectedNode in this.selectedNodes )
					newSelection.Add( selectedNode );

				if ( newSelection.Contains( node ) )
					newSelection.Remove( node );
				else
					newSelection.Add( node );
			}
			else if ( extended && shift && visibleNodes.Contains( this.selectionPivot ) )
			{
				int from = visibleNodes.IndexOf( this.selectionPivot );
				int to = visibleNodes.IndexOf( node );

				for ( int i = Math.Min( from, to ); i <= Math.Max( from, to ); i++ )
					newSelection.Add( visibleNodes[i] );
			}
			else
				newSelection.Add( node );

			if ( !( extended && shift ) )
				this.selectionPivot = node;

			this.SelectNodes( newSelection );
		}

		/// <summary>
		/// Replaces the selection, raising BeforeSelect, which can cancel it, and AfterSelect.
		/// </summary>
		internal bool SelectNodes( ArrayList newSelection )
		{
			SelectedNodesCollection newSelections = new SelectedNodesCollection();

			foreach ( UltraTreeNode node in newSelection )
				newSelections.InternalAddNode( node );

			bool same = newSelections.Count == this.selectedNodes.Count;

			foreach ( UltraTreeNode node in newSelections )
				same = same && this.selectedNodes.Contains( node );

			if ( same )
				return true;

			BeforeSelectEventArgs e = new BeforeSelectEventArgs( newSelections );
			this.SendEvent( TreeEventIds.BeforeSelect, e );

			if ( e.Cancel )
				return false;

			this.selectedNodes.InternalClearNodes();

			foreach ( UltraTreeNode node in newSelections )
				this.selectedNodes.InternalAddNode( node );

			this.uiElement.DirtyChildElements();
			this.SendEvent( TreeEventIds.AfterSelect, new SelectEventArgs( this.selectedNodes ) );

			return true;
		}

		#endregion Selection

		#region Scrolling

		/// <summary>
		/// How many whole rows fit in the client area.
		/// </summary>
		internal int NodesPerPage
		{
			get
			{
				int height = this.uiElement.RectInsideBorders.Height;

				if ( ( (IScrollbarHost)this ).IsScrollbarVisible( ScrollBarType.horizontal ) )
					height -= SystemInformation.HorizontalScrollBarHeight;

				return Math.Max( 1, height / this.ItemHeight );
			}
		}

		/// <summary>
		/// True when every visible node fits in the client area.
		/// </summary>
		internal bool AllVisibleAreNodesInView
		{
			get { return this.visibleNodesManager.VisibleNodes.Count <= this.NodesPerPage; }
		}

		internal bool IsVerticalScrollShown
		{
			get { return this.verticalScrollShown; }
		}

		/// <summary>
		/// How far, in pixels, the rows are scrolled left.
		/// </summary>
		internal int HorizontalOffset
		{
			get { return ( (IScrollbarHost)this ).IsScrollbarVisible( ScrollBarType.horizontal ) ? this.scrollbarControl.HScrollPosition : 0; }
		}

		/// <summary>
		/// Bumped each time the visible nodes are listed again.
		/// </summary>
		internal int VerticalPositionVersion
		{
			get { return this.verticalPositionVersion; }
			set { this.verticalPositionVersion = value; }
		}

		/// <summary>
		/// Records whether the layout shows the vertical scroll bar; the client area has taken the
		/// ranges already.
		/// </summary>
		internal void UpdateScrollbarVisibility( ScrollBarType type, bool visible )
		{
			if ( ScrollBarType.vertical == type )
				this.verticalScrollShown = visible;
		}

		/// <summary>
		/// Expands the node's ancestors and scrolls the least that puts it in view, or to the top.
		/// </summary>
		internal void InternalBringIntoView( UltraTreeNode node, bool toTop )
		{
			for ( UltraTreeNode parent = node.Parent; null != parent; parent = parent.Parent )
				parent.Expanded = true;

			ArrayList visibleNodes = this.visibleNodesManager.VisibleNodes;
			int index = visibleNodes.IndexOf( node );
			int top = this.TopIndex;

			if ( index < 0 )
				return;

			if ( toTop || index < top )
				top = index;
			else if ( index >= top + this.NodesPerPage )
				top = index - this.NodesPerPage + 1;
			else
				return;

			this.TopNode = (UltraTreeNode)visibleNodes[ top ];
		}

		/// <summary>
		/// The wheel scrolls the rows.
		/// </summary>
		protected override void OnMouseWheel( MouseEventArgs e )
		{
			base.OnMouseWheel( e );

			int rows = -e.Delta / 120 * SystemInformation.MouseWheelScrollLines;

			if ( 0 != rows && !this.AllVisibleAreNodesInView )
				this.scrollbarControl.ProcessScroll( new ScrollEventArgs( rows > 0 ? ScrollEventType.SmallIncrement : ScrollEventType.SmallDecrement,
					this.TopIndex, this.TopIndex + rows, ScrollOrientation.VerticalScroll ) );
		}

		void IScrollbarHost.InitializeScrollbars()
		{
			ArrayList visibleNodes = this.visibleNodesManager.VisibleNodes;
			int topIndex = this.TopIndex;

			if ( visibleNodes.Count > 0 )
				this.topNode = (UltraTreeNode)visibleNodes[ topIndex ];

			this.scrollbarControl.Initialize();
			this.scrollbarControl.VerticalScroll.Value = topIndex;
		}

		/// <summary>
		/// Per Scrollable: always, never, or when the rows do not fit.
		/// </summary>
		bool IScrollbarHost.IsScrollbarVisible( ScrollBarType type )
		{
			if ( Scrollbar.Hide == this.scrollable )
				return false;

			if ( Scrollbar.Show == this.scrollable )
				return true;

			int height = this.visibleNodesManager.VisibleNodes.Count * this.ItemHeight;
			int width = this.visibleNodesManager.ScrollSize.Width;
			Rectangle rect = this.uiElement.RectInsideBorders;
			bool vertical = height > rect.Height;
			bool horizontal = width > rect.Width - ( vertical ? SystemInformation.VerticalScrollBarWidth : 0 );

			if ( !vertical && horizontal )
				vertical = height > rect.Height - SystemInformation.HorizontalScrollBarHeight;

			return ScrollBarType.vertical == type ? vertical : horizontal;
		}

		Rectangle IScrollbarHost.RectInsideBorders
		{
			get { return this.uiElement.RectInsideBorders; }
		}

		Control IScrollbarHost.Control
		{
			get { return this; }
		}

		int IScrollbarHost.GetScrollMaximum( ScrollBarType type )
		{
			if ( ScrollBarType.vertical == type )
				return Math.Max( 0, this.visibleNodesManager.VisibleNodes.Count - 1 );

			return Math.Max( 0, this.visibleNodesManager.ScrollSize.Width - 1 );
		}

		int IScrollbarHost.GetScrollLargeChange( ScrollBarType type )
		{
			if ( ScrollBarType.vertical == type )
				return this.NodesPerPage;

			int width = this.uiElement.RectInsideBorders.Width;

			if ( ( (IScrollbarHost)this ).IsScrollbarVisible( ScrollBarType.vertical ) )
				width -= SystemInformation.VerticalScrollBarWidth;

			return Math.Max( 1, width );
		}

		int IScrollbarHost.GetScrollSmallChange( ScrollBarType type )
		{
			return ScrollBarType.vertical == type ? 1 : Math.Max( 1, this.indent );
		}

		/// <summary>
		/// Moves the top node, or the horizontal offset, and raises Scroll with the position applied.
		/// </summary>
		void IScrollbarHost.OnScroll( ScrollBarType type, ScrollEventArgs e, ref int newScrollPosition )
		{
			if ( ScrollBarType.vertical == type )
			{
				ArrayList visibleNodes = this.visibleNodesManager.VisibleNodes;

				newScrollPosition = Math.Max( 0, Math.Min( newScrollPosition, visibleNodes.Count - this.NodesPerPage ) );

				if ( visibleNodes.Count > 0 )
					this.topNode = (UltraTreeNode)visibleNodes[ newScrollPosition ];
			}

			e.NewValue = newScrollPosition;
			this.uiElement.DirtyChildElements();
			this.SendEvent( TreeEventIds.Scroll, new TreeScrollEventArgs( type, e ) );
		}

		#endregion Scrolling

		#region Mouse

		/// <summary>
		/// Remembers the pressed node, to tell a click from a drag. Only the left button's release
		/// acts on a delayed press, so another button's press cancels it.
		/// </summary>
		protected override void OnMouseDown( MouseEventArgs e )
		{
			this.editTimer.Stop();
			base.OnMouseDown( e );

			UltraTreeNode node = this.GetNodeFromPoint( e.Location );

			if ( null != node && MouseButtons.Left != e.Button )
				node.OKToStartTimer = false;

			this.mouseDownNode = MouseButtons.Left == e.Button ? node : null;
			this.mouseDownPoint = e.Location;
			this.dragStarted = false;
		}

		/// <summary>
		/// Raises SelectionDragStart when the mouse drags a selected node. With the AutoDrag select
		/// types the drag selects instead: the node under the mouse, or the range from the pressed node.
		/// </summary>
		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );

			UltraTreeNode node = this.mouseDownNode;
			SelectType type = null == node ? SelectType.Default : node.SelectionTypeResolved;

			if ( MouseButtons.Left == e.Button && ( SelectType.SingleAutoDrag == type || SelectType.ExtendedAutoDrag == type ) )
			{
				UltraTreeNode over = this.GetNodeFromPoint( e.Location );

				if ( null != over && over != this.ActiveNode )
				{
					node.OKToStartTimer = false;
					this.selectionPivot = node;
					this.SelectNode( over, true, false );
				}

				return;
			}

			if ( null == node || this.dragStarted || MouseButtons.Left != e.Button || !node.Selected )
				return;

			Size dragSize = SystemInformation.DragSize;

			if ( Math.Abs( e.X - this.mouseDownPoint.X ) > dragSize.Width / 2 ||
				Math.Abs( e.Y - this.mouseDownPoint.Y ) > dragSize.Height / 2 )
			{
				this.dragStarted = true;
				node.OKToStartTimer = false;
				this.SendEvent( TreeEventIds.SelectionDragStart, EventArgs.Empty );
			}
		}

		/// <summary>
		/// A click on a node that was already selected selects it alone, and on the active node starts
		/// the timer that enters edit mode unless a double-click follows.
		/// </summary>
		protected override void OnMouseUp( MouseEventArgs e )
		{
			base.OnMouseUp( e );

			UltraTreeNode node = this.mouseDownNode;
			this.mouseDownNode = null;

			if ( null == node || !node.OKToStartTimer )
				return;

			node.OKToStartTimer = false;

			bool wasActive = node.IsActive;

			this.SelectNode( node, false, false );

			if ( wasActive && node.LabelEditResolved )
				this.editTimer.Start();
		}

		private void OnEditTimerTick( object sender, EventArgs e )
		{
			this.editTimer.Stop();
			this.BeginEdit();
		}

		#endregion Mouse

		#region Label editing

		internal UltraTreeNode EditNode
		{
			get { return this.editNode; }
		}

		/// <summary>
		/// Opens an edit box over the active node's text where LabelEdit allows it, after
		/// BeforeLabelEdit.
		/// </summary>
		internal bool BeginEdit()
		{
			UltraTreeNode node = this.ActiveNode;

			if ( null == node || null != this.editNode || !node.LabelEditResolved )
				return false;

			CancelableNodeEventArgs e = new CancelableNodeEventArgs( node );
			this.SendEvent( TreeEventIds.BeforeLabelEdit, e );

			if ( e.Cancel )
				return false;

			node.BringIntoView();
			this.uiElement.VerifyChildElements();
			this.editNode = node;

			if ( null == this.editBox )
			{
				this.editBox = new TextBox();
				this.editBox.PreviewKeyDown += new PreviewKeyDownEventHandler( this.OnEditBoxPreviewKeyDown );
				this.editBox.KeyDown += new KeyEventHandler( this.OnEditBoxKeyDown );
				this.editBox.LostFocus += new EventHandler( this.OnEditBoxLostFocus );
			}

			Rectangle rect = node.TextRectangle;
			rect.Width = Math.Max( rect.Width + 20, 60 );
			this.editBox.Bounds = rect;
			this.editBox.Text = node.Text;
			this.Controls.Add( this.editBox );
			this.editBox.Focus();
			this.editBox.SelectAll();

			return true;
		}

		/// <summary>
		/// Ends editing the node. Saving raises ValidateLabelEdit, whose handler can cancel, which
		/// keeps editing, or replace the text; the text is then set and AfterLabelEdit raised.
		/// Leaving without save keeps the old text.
		/// </summary>
		internal void TerminateEditing( UltraTreeNode node, bool save )
		{
			if ( null == node || node != this.editNode )
				return;

			if ( save )
			{
				ValidateLabelEditEventArgs e = new ValidateLabelEditEventArgs( this.editBox.Text );
				this.SendEvent( TreeEventIds.ValidateLabelEdit, e );

				if ( e.Cancel )
				{
					this.editBox.Focus();
					return;
				}

				this.CloseEditBox();
				node.Text = e.LabelEditText;
				this.SendEvent( TreeEventIds.AfterLabelEdit, new NodeEventArgs( node ) );
			}
			else
				this.CloseEditBox();
		}

		private void CloseEditBox()
		{
			bool hadFocus = this.editBox.Focused;

			this.editNode = null;
			this.Controls.Remove( this.editBox );

			if ( hadFocus )
				this.Focus();
		}

		/// <summary>
		/// Keeps Enter and Escape for the edit box, so that they end the edit rather than press the
		/// form's accept or cancel button.
		/// </summary>
		private void OnEditBoxPreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
		{
			if ( Keys.Enter == e.KeyCode || Keys.Escape == e.KeyCode )
				e.IsInputKey = true;
		}

		private void OnEditBoxKeyDown( object sender, KeyEventArgs e )
		{
			if ( Keys.Enter == e.KeyCode || Keys.Escape == e.KeyCode )
			{
				this.OnKeyDown( e );
				e.SuppressKeyPress = true;
			}
		}

		private void OnEditBoxLostFocus( object sender, EventArgs e )
		{
			// A press focuses the tree before it arrives; the press then decides whether the edit ends.
			if ( this.ContainsFocus && !this.editBox.ContainsFocus )
				return;

			this.TerminateEditing( this.editNode, true );
		}

		#endregion Label editing

		#region Deleting

		/// <summary>
		/// Removes the selected nodes that AllowDelete allows, after BeforeDelete, which can cancel, and
		/// its prompt; then raises AfterDelete.
		/// </summary>
		internal bool DeleteSelectedNodes()
		{
			ArrayList deletable = new ArrayList();

			foreach ( UltraTreeNode node in this.selectedNodes )
			{
				if ( node.AllowDeleteResolved )
					deletable.Add( node );
			}

			if ( 0 == deletable.Count )
				return false;

			BeforeNodesDeletedEventArgs e = new BeforeNodesDeletedEventArgs( (UltraTreeNode[])deletable.ToArray( typeof( UltraTreeNode ) ), true );
			this.SendEvent( TreeEventIds.BeforeDelete, e );

			if ( e.Cancel )
				return false;

			if ( e.DisplayPromptMsg &&
				DialogResult.Yes != MessageBox.Show( this, SR.GetString( "DeleteNodesPrompt" ), SR.GetString( "NodeEditDelete" ), MessageBoxButtons.YesNo ) )
				return false;

			foreach ( UltraTreeNode node in e.Nodes )
			{
				if ( null != node )
					node.Remove();
			}

			this.SendEvent( TreeEventIds.AfterDelete, EventArgs.Empty );
			return true;
		}

		#endregion Deleting

		#region Keyboard

		/// <summary>
		/// The arrow and page keys belong to the tree.
		/// </summary>
		protected override bool IsInputKey( Keys keyData )
		{
			switch ( keyData & Keys.KeyCode )
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Home:
				case Keys.End:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
			}

			return base.IsInputKey( keyData );
		}

		/// <summary>
		/// The state bits of the active node and of editing that the key mappings are matched against.
		/// </summary>
		internal long GetCurrentState()
		{
			UltraTreeState state = 0;
			UltraTreeNode node = this.ActiveNode;

			if ( null != this.editNode )
				state |= UltraTreeState.InEdit;

			if ( null != node )
			{
				if ( node.IsStyleCheckBox )
					state |= UltraTreeState.IsCheckbox;

				if ( node.IsStyleOptionButton )
					state |= UltraTreeState.IsOptionButton;

				if ( node == this.nodes.GetNextVisibleNode( 0 ) )
					state |= UltraTreeState.NodeFirst;

				if ( node == this.nodes.LastVisibleDescendant )
					state |= UltraTreeState.NodeLast;

				if ( null != node.Parent )
					state |= UltraTreeState.NodeChild;

				state |= node.HasExpansionIndicator ? UltraTreeState.NodeExpandable : UltraTreeState.NodeNotExpandable;

				if ( node.Expanded )
					state |= UltraTreeState.NodeExpanded;

				if ( node.Nodes.Count > 0 )
					state |= UltraTreeState.NodeHasChildren;
			}

			return (long)state;
		}

		/// <summary>
		/// The tree's key mappings.
		/// </summary>
		internal KeyActionMappingsBase GetKeyActionMappings()
		{
			if ( null != this.keyActionMappings )
				return this.keyActionMappings;

			KeyActionMappingsBase mappings = new KeyActionMappingsBase();
			UltraTreeState edit = UltraTreeState.InEdit;
			SpecialKeys ctrlAlt = SpecialKeys.Ctrl | SpecialKeys.Alt;

			Map( mappings, Keys.Down, UltraTreeAction.NextNode, edit | UltraTreeState.NodeLast, 0, ctrlAlt, 0 );
			Map( mappings, Keys.Down, UltraTreeAction.NextNodeNoSelect, edit | UltraTreeState.NodeLast, 0, SpecialKeys.Alt, SpecialKeys.Ctrl );
			Map( mappings, Keys.Up, UltraTreeAction.PrevNode, edit | UltraTreeState.NodeFirst, 0, ctrlAlt, 0 );
			Map( mappings, Keys.Up, UltraTreeAction.PrevNodeNoSelect, edit | UltraTreeState.NodeFirst, 0, SpecialKeys.Alt, SpecialKeys.Ctrl );
			Map( mappings, Keys.Home, UltraTreeAction.FirstNode, edit, 0, ctrlAlt, 0 );
			Map( mappings, Keys.Home, UltraTreeAction.FirstNodeNoSelect, edit, 0, SpecialKeys.Alt, SpecialKeys.Ctrl );
			Map( mappings, Keys.End, UltraTreeAction.LastNode, edit, 0, ctrlAlt, 0 );
			Map( mappings, Keys.End, UltraTreeAction.LastNodeNoSelect, edit, 0, SpecialKeys.Alt, SpecialKeys.Ctrl );
			Map( mappings, Keys.PageDown, UltraTreeAction.PageDown, edit, 0, ctrlAlt, 0 );
			Map( mappings, Keys.PageDown, UltraTreeAction.PageDownNoSelect, edit, 0, SpecialKeys.Alt, SpecialKeys.Ctrl );
			Map( mappings, Keys.PageUp, UltraTreeAction.PageUp, edit, 0, ctrlAlt, 0 );
			Map( mappings, Keys.PageUp, UltraTreeAction.PageUpNoSelect, edit, 0, SpecialKeys.Alt, SpecialKeys.Ctrl );
			Map( mappings, Keys.Right, UltraTreeAction.ExpandNode, edit | UltraTreeState.NodeExpanded, UltraTreeState.NodeExpandable, ctrlAlt, 0 );
			Map( mappings, Keys.Right, UltraTreeAction.NextNode, edit, UltraTreeState.NodeExpanded | UltraTreeState.NodeHasChildren, SpecialKeys.All, 0 );
			Map( mappings, Keys.Left, UltraTreeAction.CollapseNode, edit, UltraTreeState.NodeExpanded, ctrlAlt, 0 );
			Map( mappings, Keys.Left, UltraTreeAction.ParentNode, edit | UltraTreeState.NodeExpanded, UltraTreeState.NodeChild, SpecialKeys.All, 0 );
			Map( mappings, Keys.Add, UltraTreeAction.ExpandNode, edit | UltraTreeState.NodeExpanded, UltraTreeState.NodeExpandable, SpecialKeys.All, 0 );
			Map( mappings, Keys.Subtract, UltraTreeAction.CollapseNode, edit, UltraTreeState.NodeExpanded, SpecialKeys.All, 0 );
			Map( mappings, Keys.Multiply, UltraTreeAction.ExpandAllNode, edit, 0, SpecialKeys.All, 0 );
			Map( mappings, Keys.Space, UltraTreeAction.ToggleCheckbox, edit, UltraTreeState.IsCheckbox, SpecialKeys.All, 0 );
			Map( mappings, Keys.Space, UltraTreeAction.CheckOptionButton, edit, UltraTreeState.IsOptionButton, SpecialKeys.All, 0 );
			Map( mappings, Keys.Space, UltraTreeAction.SelectActiveNode, edit | UltraTreeState.IsCheckbox | UltraTreeState.IsOptionButton, 0, SpecialKeys.All, 0 );
			Map( mappings, Keys.Space, UltraTreeAction.ToggleSelection, edit, 0, SpecialKeys.Alt | SpecialKeys.Shift, SpecialKeys.Ctrl );
			Map( mappings, Keys.F2, UltraTreeAction.EnterEditMode, edit, 0, SpecialKeys.All, 0 );
			Map( mappings, Keys.Enter, UltraTreeAction.ExitEditModeAndSave, 0, edit, SpecialKeys.All, 0 );
			Map( mappings, Keys.Escape, UltraTreeAction.ExitEditMode, 0, edit, SpecialKeys.All, 0 );
			Map( mappings, Keys.Escape, UltraTreeAction.ClearAllSelectedNodes, edit, 0, SpecialKeys.All, 0 );
			Map( mappings, Keys.Delete, UltraTreeAction.DeleteNodes, edit, 0, SpecialKeys.All, 0 );

			this.keyActionMappings = mappings;
			return mappings;
		}

		private static void Map( KeyActionMappingsBase mappings, Keys key, UltraTreeAction action, UltraTreeState disallowed, UltraTreeState required, SpecialKeys specialDisallowed, SpecialKeys specialRequired )
		{
			mappings.Add( new KeyActionMappingBase( key, action, (long)disallowed, (long)required, specialDisallowed, specialRequired ) );
		}

		/// <summary>
		/// Performs a key action on the active node.
		/// </summary>
		internal bool PerformKeyActionHelper( Enum actionCode, bool shiftKeyDown, bool ctlKeyDown )
		{
			UltraTreeNode node = this.ActiveNode;

			if ( null == node )
				return false;

			switch ( (UltraTreeAction)actionCode )
			{
				case UltraTreeAction.NextNode:
					return this.MoveTo( this.GetNextVisibleNode( node ), true, shiftKeyDown );
				case UltraTreeAction.NextNodeNoSelect:
					return this.MoveTo( this.GetNextVisibleNode( node ), false, false );
				case UltraTreeAction.PrevNode:
					return this.MoveTo( this.GetPreviousVisibleNode( node ), true, shiftKeyDown );
				case UltraTreeAction.PrevNodeNoSelect:
					return this.MoveTo( this.GetPreviousVisibleNode( node ), false, false );
				case UltraTreeAction.FirstNode:
					return this.MoveTo( this.nodes.GetNextVisibleNode( 0 ), true, shiftKeyDown );
				case UltraTreeAction.FirstNodeNoSelect:
					return this.MoveTo( this.nodes.GetNextVisibleNode( 0 ), false, false );
				case UltraTreeAction.LastNode:
					return this.MoveTo( this.nodes.LastVisibleDescendant, true, shiftKeyDown );
				case UltraTreeAction.LastNodeNoSelect:
					return this.MoveTo( this.nodes.LastVisibleDescendant, false, false );
				case UltraTreeAction.PageDown:
					return this.MoveTo( this.GetPageNode( node, this.NodesPerPage ), true, shiftKeyDown );
				case UltraTreeAction.PageDownNoSelect:
					return this.MoveTo( this.GetPageNode( node, this.NodesPerPage ), false, false );
				case UltraTreeAction.PageUp:
					return this.MoveTo( this.GetPageNode( node, -this.NodesPerPage ), true, shiftKeyDown );
				case UltraTreeAction.PageUpNoSelect:
					return this.MoveTo( this.GetPageNode( node, -this.NodesPerPage ), false, false );
				case UltraTreeAction.ParentNode:
					return this.MoveTo( node.Parent, true, false );
				case UltraTreeAction.ExpandNode:
					node.Expanded = true;
					return node.Expanded;
				case UltraTreeAction.CollapseNode:
					node.Expanded = false;
					return !node.Expanded;
				case UltraTreeAction.ExpandAllNode:
					node.ExpandAll( ExpandAllType.OnlyNodesWithChildren );
					return true;
				case UltraTreeAction.ToggleSelection:
					this.SetSelected( node, !node.Selected, false );
					return true;
				case UltraTreeAction.SelectActiveNode:
					this.SelectNode( node, false, false );
					return true;
				case UltraTreeAction.ClearAllSelectedNodes:
					return this.SelectNodes( new ArrayList() );
				case UltraTreeAction.ToggleCheckbox:
					node.CheckedState = node.NextCheckState;
					return true;
				case UltraTreeAction.CheckOptionButton:
					node.CheckedState = CheckState.Checked;
					return true;
				case UltraTreeAction.EnterEditMode:
					return this.BeginEdit();
				case UltraTreeAction.ExitEditMode:
					this.TerminateEditing( this.editNode, false );
					return true;
				case UltraTreeAction.ExitEditModeAndSave:
					this.TerminateEditing( this.editNode, true );
					return true;
				case UltraTreeAction.DeleteNodes:
					return this.DeleteSelectedNodes();
			}

			return false;
		}

		private UltraTreeNode GetPageNode( UltraTreeNode node, int rows )
		{
			ArrayList visibleNodes = this.visibleNodesManager.VisibleNodes;

			if ( 0 == visibleNodes.Count )
				return null;

			int index = Math.Max( 0, Math.Min( visibleNodes.Count - 1, visibleNodes.IndexOf( node ) + rows ) );
			return (UltraTreeNode)visibleNodes[ index ];
		}

		private bool MoveTo( UltraTreeNode node, bool select, bool shift )
		{
			if ( null == node )
				return false;

			if ( select )
				this.SelectNode( node, shift, false );
			else
				this.ActiveNode = node;

			if ( node.IsActive )
				node.BringIntoView();

			return true;
		}

		#endregion Keyboard
	}
}
