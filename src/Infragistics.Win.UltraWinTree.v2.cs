namespace Infragistics.Win.UltraWinTree
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Security.Permissions;

	using Infragistics.Win;
	using Infragistics.Shared;
	using Infragistics.Win.UltraWinScrollBar;

	/// <summary>
	/// Keeps the list of the visible nodes of the UltraTree and the size of its scrollable area.
	/// </summary>
	internal partial class VisibleNodesManager
	{
		#region Member Variables
		private UltraTree								tree;

		/// <summary>
		/// Stays null until VisibleNodes is first read. Code that touches this field directly has
		/// to allow for null.
		/// </summary>
		internal System.Collections.ArrayList  visibleNodesList = null;
		/// <summary>
		/// When set, the next read of VisibleNodes rebuilds the list and bumps the tree's vertical
		/// position version.
		/// </summary>
		bool									isDirty = false;

		private Size							scrollSize;
		/// <summary>
		/// When set and the list is not dirty, the next read of VisibleNodes recalculates only the
		/// scroll size.
		/// </summary>
		private bool							isScrollSizeDirty = false;
		#endregion Member Variables

		#region VisibleNodes

		internal System.Collections.ArrayList VisibleNodes
		{
			get
			{
				// The list is created on first access, sized to the current node count plus 500
				// spare slots. This lets the visible list grow without reallocating at once.
				// TotalNodeCount walks the whole tree, so this cost is paid only once.
				if ( null == this.visibleNodesList ) 
				{
					// add space for 500 extra
					this.visibleNodesList = new System.Collections.ArrayList( this.TotalNodeCount + 500 );
				}

				// The dirty flag is cleared before the rebuild. A read of VisibleNodes made during
				// GetVisibleNodes then sees a clean manager and does not start the rebuild again.
				if ( this.isDirty )
				{
					this.isDirty = false;
					this.GetVisibleNodes();

					// The tree's vertical position version is bumped only when the list is
					// actually rebuilt. Anything that caches positions against this version then
					// knows its cached data is stale.
					this.tree.VerticalPositionVersion++;
				}
				else if ( this.isScrollSizeDirty )
				{
					this.UpdateScrollSize();
				}
				
				return this.visibleNodesList;
			}
		}
		#endregion VisibleNodes

		#region IsDirty

		internal bool IsDirty
		{
			get{ return this.isDirty; }
			set{ this.isDirty = value; }
		}
		#endregion IsDirty

		#region IsScrollSizeDirty

		internal bool IsScrollSizeDirty
		{
			get{ return this.isScrollSizeDirty; }
			set{ this.isScrollSizeDirty = value; }
		}
		#endregion IsScrollSizeDirty

		#region TotalNodeCount

		internal int TotalNodeCount
		{
			get 
			{
				// Counts every node in the tree, not only the visible ones. Each root counts as 1,
				// and AddChildNodeCount adds its descendants. An empty root collection gives 0.
				int count = 0;
				for ( int i = 0;i<this.tree.Nodes.Count;i++) 
				{
					// The root itself is counted before its descendants are added.
					count++;
					this.AddChildNodeCount( this.tree.Nodes[i], ref count );
				}
				return count;
			}
		}
		#endregion TotalNodeCount

		#region ScrollSize

		internal Size ScrollSize
		{
			// Returns the stored size as is. Read VisibleNodes first if the scroll size may be
			// dirty, since that read is what refreshes it.
			get { return this.scrollSize; }
		}
		#endregion ScrollSize
	}

	/// <summary>
	/// Collection editor for a tree node dialog
	/// </summary>
	public class TreeNodeEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// Returns the edit style
		/// </summary>
		/// <param name="context">The type descriptor context</param>
		/// <returns></returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Modal tells the property grid to show a button that opens a dialog.
			return UITypeEditorEditStyle.Modal;
		}

		private IWindowsFormsEditorService editorService = null;

		/// <summary>
		/// This method will show the NodePropertyEditor
		/// </summary>
		/// <param name="context">The type descriptor context</param>
		/// <param name="provider">The service provider</param>
		/// <param name="value">TreeNodesCollection</param>
		/// <returns></returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			// The editor service comes from the provider supplied by the designer. The dialog
			// edits the node collection through the collection's control, and the same collection
			// object is returned, so the property value is changed in place rather than replaced.
			this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			TreeNodesCollection nodes = (TreeNodesCollection)value;

			NodePropertyEditor nodesEditor = new NodePropertyEditor(nodes.Control);

			this.editorService.ShowDialog(nodesEditor);

			return value;
		}
	}

	#region UltraTreeUIElement
	/// <summary>
	/// This is the root UIElement for the UltraTree control. This element is
	/// provided with the full rect of the control (i.e. client rect). From here,
	/// you can navigate to other elements by using the ChildFromPoint or ChildFromPoint 
	/// methods on the parent element.
	/// </summary>
	public class UltraTreeUIElement : ControlUIElementBase
	{
		private UltraTree		ultraTree;

		internal UltraTreeUIElement( UltraTree control ) : base( control, control )
		{
			this.ultraTree = control;
		}

		internal UltraTree TreeControl
		{
			get
			{
				return this.ultraTree;
			}
		}

		/// <summary>
		/// The border style from the control
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				// Use an inset border when the border style is left at its default.
				//
				UIElementBorderStyle borderStyle = this.ultraTree.BorderStyle;
				// Default is resolved to Inset here. Code that reads this property never sees
				// Default.
				if ( UIElementBorderStyle.Default == borderStyle )
					borderStyle = UIElementBorderStyle.Inset;

				return borderStyle;				
			}
		}

		/// <summary>
		/// Handles initializing the appearance structure from our associated control
		/// </summary>
		/// <param name="appearance">The structure to be populated with information</param>
		/// <param name="requestedProps">Flags indicating which properties should be initialized</param>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{			
			this.ultraTree.InitAppearanceHelper( ref appearance, ref requestedProps );
		}

		/// <summary>
		/// Handles positioning any child labels, buttons, etc.
		/// </summary>
		protected override void PositionChildElements()
		{
			// before we do anything get the collection of child elements
			UIElementsCollection elements = this.ChildElements;

			// The existing children were captured in 'elements' above. Clearing the collection
			// lets the code below add back only the elements it still needs. It reuses existing
			// instances through ExtractExistingElement, and any element that is not extracted is
			// dropped.
			this.childElementsCollection = null;

			NodeClientAreaUIElement clientArea = (NodeClientAreaUIElement) UIElement.ExtractExistingElement( elements, typeof( NodeClientAreaUIElement ), true );

			if ( clientArea == null )
				clientArea = new NodeClientAreaUIElement( this );

			// The client area's children are marked dirty so they are positioned again for the
			// rectangle assigned below.
			clientArea.DirtyChildElements( false );

			
			
			//project the size of the scroll bar 
			Rectangle clientAreaRect = this.RectInsideBorders;
			
			// Any exception while measuring the scroll bars is swallowed. In that case the client
			// area keeps whatever shrinking was already applied.
			try
			{
				if ( ( (IScrollbarHost)this.Control ).IsScrollbarVisible( ScrollBarType.vertical ) )
					clientAreaRect.Width -= this.ultraTree.ScrollbarControl.VScrollRect.Width;

				if ( ( (IScrollbarHost)this.Control ).IsScrollbarVisible( ScrollBarType.horizontal ) )
					clientAreaRect.Height -= this.ultraTree.ScrollbarControl.HScrollRect.Height;
			}
			catch
			{
			}

			clientArea.Rect = clientAreaRect;

			// The client area is added before the scroll bars and the corner element, which sets
			// their order in the child collection.
			this.ChildElements.Add( clientArea );

			// The client area's children are verified only after its final rectangle is set, so
			// the nodes are laid out against the reduced area.
			clientArea.VerifyChildElements();

			if ( ( (IScrollbarHost)this.Control ).IsScrollbarVisible( ScrollBarType.vertical ) )
			{
				VerticalScrollbarUIElement vScroller = (VerticalScrollbarUIElement)UIElement.ExtractExistingElement( elements, typeof( VerticalScrollbarUIElement ), true );

				if ( vScroller == null )
					vScroller = new VerticalScrollbarUIElement( this, this.TreeControl.ScrollbarControl.VerticalScroll );

				// Initialize runs for reused and newly created elements alike, so the tree
				// reference and primary context are always current.
				vScroller.Initialize( this.ultraTree );

				Rectangle vScrollRect = this.ultraTree.ScrollbarControl.VScrollRect;
				
				vScroller.Rect = vScrollRect;

				this.ChildElements.Add( vScroller );

				// The tree is told the actual visibility of each scroll bar on every layout pass,
				// in both the shown and the hidden branch.
				this.ultraTree.UpdateScrollbarVisibility( ScrollBarType.vertical, true );
			}
			else
				this.ultraTree.UpdateScrollbarVisibility( ScrollBarType.vertical, false );


			if ( ( (IScrollbarHost)this.Control ).IsScrollbarVisible( ScrollBarType.horizontal ) )
			{
				HorizontalScrollbarUIElement hScroller = (HorizontalScrollbarUIElement)UIElement.ExtractExistingElement( elements, typeof( HorizontalScrollbarUIElement ), true );

				if ( hScroller == null )
					hScroller = new HorizontalScrollbarUIElement( this, this.TreeControl.ScrollbarControl.HorizontalScroll );

				hScroller.Initialize( this.ultraTree );

				hScroller.Rect = this.ultraTree.ScrollbarControl.HScrollRect;

				this.ChildElements.Add( hScroller );

				this.ultraTree.UpdateScrollbarVisibility( ScrollBarType.horizontal, true );
			}
			else
				this.ultraTree.UpdateScrollbarVisibility( ScrollBarType.horizontal, false );


			// The corner element fills the square where the two scroll bars meet. It is added only
			// when the scroll bar control asks for it.
			if ( this.ultraTree.ScrollbarControl.ShowIntersectionElement )
			{
				Rectangle intersectionRect = this.ultraTree.ScrollbarControl.IntersectionElementRect;

				ScrollbarIntersectionUIElement intersection = 
					(ScrollbarIntersectionUIElement)UIElement.ExtractExistingElement( elements, typeof( ScrollbarIntersectionUIElement ), true );

				if ( null == intersection )
					intersection = new ScrollbarIntersectionUIElement( this );

				this.ChildElements.Add( intersection );
				intersection.Rect = intersectionRect; 
			}
		}

		/// <summary>
		/// Overrideable method which is called after OnMouseDown() has been called on the top parent,
		/// and before OnMouseDown() has ben called on the child element from which PerformAction()
		/// was called.
		/// </summary>
		/// <param name="msgInfo">Members contain current mouse state</param>
		/// <returns>True to cancel subsequent mouse message handling, false otherwise.</returns>
		protected override bool OnPreMouseDown( ref MouseMessageInfo msgInfo )
		{
			// Focus is taken only when the element is enabled and the control does not already
			// contain focus. A control that already has focus keeps its focused child.
			if ( this.Enabled == true &&
				this.Control.ContainsFocus == false )
			{
				try
				{

					//  This check is intended to detect a MDI child (having a
					//  control's code in a different assembly than the main app 
					//  & having a different public key token), which by default
					//  may not have the required UIPermission to call .Focus.
					if ( DisposableObject.HasSamePublicKey( this.Control.GetType() ) )
					{
						UIPermission permission = new UIPermission( UIPermissionWindow.AllWindows  );
						permission.Assert();

					}

					this.Control.Focus();
				}
				catch
				{
				}
			}

			// Always returns false, so normal mouse down processing continues even after focus is
			// taken.
			return false;
		}

		/// <summary>
		/// Abstract property that returns the list of supported keyboard actions that the element supports.
		/// </summary>
		protected override KeyActionMappingsBase KeyActionMappings
		{
			get
			{
				return this.ultraTree.GetKeyActionMappings();
			}
		}

		/// <summary>
		/// Performs a specified action.
		/// </summary>
		/// <param name="actionCode">Action enumeration</param>
		/// <param name="shiftKeyDown">True if the shift key is down.</param>
		/// <param name="ctlKeyDown">True if the ctl key is down.</param>
		/// <returns>True if action is performed, otherwise false.</returns>
		protected override bool PerformKeyAction( System.Enum actionCode, bool shiftKeyDown, bool ctlKeyDown )
		{
			return this.ultraTree.PerformKeyActionHelper( actionCode, shiftKeyDown, ctlKeyDown );
		}

		/// <summary>
		/// Used to capture a key that will be used to represent the current state of
		/// our control. Used for appearance caching and state transitions. This should return
		/// a unique id representing some combination of conditions for which there maybe
		/// unique appearance settings
		/// </summary>
		protected override long CurrentState
		{
			get
			{
				return this.ultraTree.GetCurrentState();
			}
		}


		/// <summary>
		/// Called when the font handle is chanaged
		/// </summary>
		protected override void OnFontChanged()
		{
			// Node metrics depend on the font, so they are marked dirty before the base handler
			// runs.
			this.ultraTree.DirtyNodeMetrics( this.ultraTree.Nodes );

			base.OnFontChanged ();
		}

		/// <summary>
		/// Returns true if the control currently supports panning with a mouse which has a middle scroll button
		/// </summary>
		protected override bool SupportsVerticalMousePanning
		{
			get
			{
				UltraTree tree = this.Control as UltraTree;
				// Vertical panning is offered only while some visible nodes are out of view.
				return !tree.AllVisibleAreNodesInView;
			}
		}

		/// <summary>
		/// Returns true if the control currently supports panning with a mouse which has a middle scroll button
		/// </summary>
		protected override bool SupportsHorizontalMousePanning
		{
			get
			{
				// Horizontal panning is offered only when a horizontal scroll bar element exists
				// in the element tree. That happens only when the horizontal scroll bar is visible
				// at layout time.
				if ( null != this.ControlElement.GetDescendant(typeof(HorizontalScrollbarUIElement))	)
					return true;

				return false;
			}
		}

		/// <summary>
		/// Called when the control is panned horizontally with the mouse
		/// </summary>
		/// <param name="delta">Amount to pan</param>
		protected override void OnMousePanHorizontal( int delta )
		{
			int position = this.ultraTree.ScrollbarControl.HScrollPosition + delta;

			Infragistics.Win.UltraWinScrollBar.ScrollBarInfo hsi = this.ultraTree.ScrollbarControl.HorizontalScroll;

			// The position is clamped so the page cannot run past the end. With Maximum 100 and
			// LargeChange 20, any position above 80 becomes 81, and a negative position becomes 0.
			if ( position > hsi.Maximum - hsi.LargeChange )
				position = hsi.Maximum - hsi.LargeChange + 1;
			else if ( position < 0 )
				position = 0;

			this.ultraTree.ScrollbarControl.HScrollPosition = position;

			// Child elements are verified right after the position changes so the element tree is
			// laid out for the new horizontal offset.
			this.ultraTree.UIElement.VerifyChildElements();
		}

		/// <summary>
		/// Called when the control is panned vertically with the mouse
		/// </summary>
		/// <param name="delta">Amount to pan</param>
		protected override void OnMousePanVertical( int delta )
		{
			// The pan delta is converted to whole nodes by integer division by 12, so a delta of
			// 36 scrolls 3 nodes and a delta of -30 scrolls -2 nodes. Any delta between -11 and 11
			// gives 0 nodes; that case takes the SmallDecrement branch with the target index equal
			// to the current top node's index.
			int nodesToScroll = delta / 12; // 12 per notch
		
			// The target is an absolute visible index measured from the current top node. It is
			// not clamped here; ProcessScroll receives it as the new value.
			int index = this.ultraTree.TopNode.VisibleIndex + nodesToScroll;
			ScrollEventType type = (  nodesToScroll > 0 )
									? ScrollEventType.SmallIncrement
									: ScrollEventType.SmallDecrement;
			ScrollEventArgs ea = new ScrollEventArgs( type, index );
			this.ultraTree.ScrollbarControl.ProcessScroll( ea ); 
		}

	}
	#endregion UltraTreeUIElement

	#region VerticalScrollbarUIElement
	/// <summary>
	/// A ScrollBarUIElement for scrolling up and down
	/// </summary>
	public class VerticalScrollbarUIElement : ScrollBarUIElement
	{
		/// <summary>
		/// Set by Initialize and null until then. The layout code calls Initialize each time before
		/// it uses the element.
		/// </summary>
		private UltraTree ultraTree = null;

		internal VerticalScrollbarUIElement( UIElement parent, ScrollBarInfo scrollInfo )
			: base( parent, scrollInfo )
		{
		}

		internal void Initialize( UltraTree tree) 
		{
			this.ultraTree = tree;

			// The tree is set as the primary context so the element is tied to this tree.
			this.PrimaryContext = tree;
		}

		/// <summary>
		/// Reference to the UltraTree
		/// </summary>
		public UltraTree UltraTree
		{
			get
			{
				return this.ultraTree;
			}
		}
	}
	#endregion VerticalScrollbarUIElement

} // Infragistics.Win.UltraWinTree
namespace Infragistics.Win.UltraWinTree
{
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Collections;
	using System.Security.Permissions;
	using System.Windows.Forms;

	using Infragistics.Win;
	using Infragistics.Shared;
	using Infragistics.Win.UltraWinScrollBar;

	/// <summary>
	/// Implemented by the control that hosts the tree's scroll bars.
	/// </summary>
	internal interface IScrollbarHost
	{
		void InitializeScrollbars();
		/// <summary>
		/// Reports the visibility decided by the host. The layout code relies on this when it sizes
		/// the client area and when it adds the scroll bar elements.
		/// </summary>
		bool IsScrollbarVisible( ScrollBarType stype );
		Rectangle RectInsideBorders { get; }
		Control Control { get; }
		int GetScrollMaximum( ScrollBarType stype );
		int GetScrollLargeChange( ScrollBarType stype );
		/// <summary>
		/// The host may change newScrollPosition to adjust the position that is finally applied.
		/// </summary>
		void OnScroll( ScrollBarType stype, ScrollEventArgs e, ref int newScrollPosition );
		int GetScrollSmallChange( ScrollBarType stype );
	}
}


/// <summary>
/// Various lookup tables used in the assembly.
/// </summary>
internal class LookupTables
{
	/// <summary>
	/// These tables are shared statics for the whole assembly and are null until something assigns
	/// them.
	/// </summary>
	internal static System.Collections.Hashtable appearanceTable;
	internal static System.Collections.Hashtable verticalTabsTable;
}


namespace Infragistics.Win.UltraWinTree
{
	using System;
	using System.ComponentModel;

	#region Delegates

	/// <summary>
	/// Delegate for handling events that occur after a node has changed.
	/// </summary>
	public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);

	/// <summary>
	/// Delegate for handling events that occur after nodes have been selected.
	/// </summary>
	public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

	/// <summary>
	/// Delegate for handling the event that occurs before a node is checked.
	/// </summary>
	public delegate void BeforeCheckEventHandler(object sender, BeforeCheckEventArgs e);

	/// <summary>
	/// Delegate for handling cancelable events that occur before a node changes.
	/// </summary>
	public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);

	/// <summary>
	/// Delegate for handling the event that occurs before nodes are deleted.
	/// </summary>
	public delegate void BeforeNodeDeleteChangedEventHandler(object sender, BeforeNodesDeletedEventArgs e);

	/// <summary>
	/// Delegate for handling the event that occurs before nodes are selected.
	/// </summary>
	public delegate void BeforeNodeSelectEventHandler(object sender, BeforeSelectEventArgs e);

	/// <summary>
	/// Delegate for handling change notifications.
	/// </summary>
	public delegate void ChangedEventHandler(object sender, System.EventArgs e);

	/// <summary>
	/// Delegate for handling the scroll event of the tree.
	/// </summary>
	public delegate void TreeScrollEventHandler(object sender, TreeScrollEventArgs e);

	/// <summary>
	/// Delegate for handling the event that validates an edited node label.
	/// </summary>
	public delegate void ValidateLabelEditEventHandler(object sender, ValidateLabelEditEventArgs e);

	#endregion Delegates

	#region TypeConverter Classes

	#region TreeEventIds

	/// <summary>
	/// Tree Event Ids used for EventGroup property on an SupportedEvent attribute.
	/// </summary>
	public enum TreeEventIds
	{
		///<summary>
		/// Supported Event Attribute MouseEnterElement - AllEvents
		///</summary>
		MouseEnterElement,
		///<summary>
		/// Supported Event Attribute MouseLeaveElement - AllEvents
		///</summary>
		MouseLeaveElement,
		///<summary>
		/// Supported Event Attribute AfterCheck - AfterEvents
		///</summary>
		AfterCheck,
		///<summary>
		/// Supported Event Attribute AfterActivate - AfterEvents
		///</summary>
		AfterActivate,
		///<summary>
		/// Supported Event Attribute AfterCollapse - AfterEvents
		///</summary>
		AfterCollapse,
		///<summary>
		/// Supported Event Attribute AfterDelete - AfterEvents
		///</summary>
		AfterDelete,
		///<summary>
		/// Supported Event Attribute AfterExpand - AfterEvents
		///</summary>
		AfterExpand,
		///<summary>
		/// Supported Event Attribute AfterLabelEdit - AfterEvents
		///</summary>
		AfterLabelEdit,
		///<summary>
		/// Supported Event Attribute AfterSelect - AfterEvents
		///</summary>
		AfterSelect,
		///<summary>
		/// Supported Event Attribute BeforeActivate - BeforeEvents
		///</summary>
		BeforeActivate,
		///<summary>
		/// Supported Event Attribute BeforeCheck - BeforeEvents
		///</summary>
		BeforeCheck,
		///<summary>
		/// Supported Event Attribute BeforeCollapse - BeforeEvents
		///</summary>
		BeforeCollapse,
		///<summary>
		/// Supported Event Attribute BeforeDelete - BeforeEvents
		///</summary>
		BeforeDelete,
		///<summary>
		/// Supported Event Attribute BeforeExpand - BeforeEvents
		///</summary>
		BeforeExpand,
		///<summary>
		/// Supported Event Attribute BeforeLabelEdit - BeforeEvents
		///</summary>
		BeforeLabelEdit,
		///<summary>
		/// Supported Event Attribute BeforeSelect - BeforeEvents
		///</summary>
		BeforeSelect,
		///<summary>
		/// Supported Event Attribute SelectionDragStart - AfterEvents
		///</summary>
		SelectionDragStart,
		///<summary>
		/// Supported Event Attribute ValidateLabelEdit - AfterEvents
		///</summary>
		ValidateLabelEdit,
		///<summary>
		/// Supported Event Attribute Scroll - AfterEvents
		///</summary>
		Scroll,
		///<summary>
		/// Do not use this item - it is used to determine the last event Id in the system
		///</summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		LastEventId = Scroll
	}
	#endregion TreeEventIds

	#region EventGroups

	/// <summary>
	/// Event groups used on the UltraTree
	/// </summary>
	public enum EventGroups
	{
		///<summary>
		/// All Events favored by the developer.
		///</summary>
		AllEvents,
		///<summary>
		/// Before Events.
		///</summary>
		BeforeEvents,
		///<summary>
		/// After Events.
		///</summary>
		AfterEvents
	}
	#endregion EventGroups

	#region NodeStyle

	/// <summary>
	/// Node style used in NodeStyle property
	/// </summary>
	public enum NodeStyle
	{
		/// <summary>
		/// Default. The NodeStyle is determined based on TriStateCheckBoxes and ShowCheckBoxes properties.
		/// </summary>
		Default,
		/// <summary>
		/// Checkbox. This style can either be checked or unchecked.
		/// </summary>
		CheckBox,
		/// <summary>
		/// Tri-StateCheckbox. This style can be checked, unchecked or indeterminate.
		/// </summary>
		CheckBoxTriState,
		/// <summary>
		/// Option Buttons. Similar to checkboxes but unchecking a checked node is forbidden
		/// and allows three states UnChecked, Checked, Indeterminate if TriStateCheckBoxes property
		/// is set to true.
		/// </summary>
		OptionButton,
		/// <summary>
		/// Standard
		/// </summary>
		Standard
	}
	#endregion NodeStyle

	#region ScrollBarChange

	/// <summary>
	/// Value indicates whether the UltraTree needs to update its scroll bars.
	/// </summary>
	public enum ScrollBarChange
	{
		/// <summary>
		/// The scroll bars in the UltraTree need not be refreshed and are 
		/// not affected by the changes.
		/// </summary>
		NoIncrement,
		/// <summary>
		/// The scroll bars in the UltraTree need to be incremented due to 
		/// the changes.
		/// </summary>
		Increment,
		/// <summary>
		/// The scroll bars in the UltraTree need to be decremented due to 
		/// the changes.
		/// </summary>
		Decrement
	}
	#endregion ScrollBarChange

	#region SelectType

	/// <summary>
	/// Summary for SelectType
	/// </summary>
	public enum SelectType
	{
		/// <summary>
		/// Use the control's default setting for the SelectType.
		/// </summary>
		Default, 
		/// <summary>
		/// Only one Node can be selected at a time.
		/// </summary>
		Single, 
		/// <summary>
		/// Multiple nodes can be selected at a time.
		/// </summary>
		Extended, 
		/// <summary>
		/// Only one Node can be selected at a time. Allows node selection to take place even while dragging with the mouse.
		/// </summary>
		SingleAutoDrag, 
		/// <summary>
		/// Multiple nodes can be selected at a time. Allows node selection to take place even while dragging with the mouse.
		/// </summary>
		ExtendedAutoDrag, 
		/// <summary>
		/// No Selection is allowed for this node.
		/// </summary>
		None
	}
	#endregion SelectType

	#region UltraTreeState
	/// <summary>
	/// 
	/// <para><i><seealso ctype="type" cref="FlagsAttribute" prefix="System"></seealso> attribute allows these values to be OR'd together.</i></para>
	/// 
	/// </summary>
	[Flags]
	public enum UltraTreeState
	{
		/// <summary>
		/// Tree is in Edit mode
		/// </summary>
		InEdit = 0x01,
		/// <summary>
		/// Tree has checkboxes
		/// </summary>
		IsCheckbox = 0x02,
		/// <summary>
		/// The current node is the root or first child of the parent
		/// </summary>
		NodeFirst = 0x04,
		/// <summary>
		/// The current node is the last child on the current level
		/// </summary>
		NodeLast = 0x08,
		/// <summary>
		/// The current node is a child
		/// </summary>
		NodeChild = 0x10,
		/// <summary>
		/// The current node has children and may be expanded or collapsed
		/// </summary>
		NodeExpandable = 0x20,
		/// <summary>
		/// The current node is expanded
		/// </summary>
		NodeExpanded = 0x40,
		/// <summary>
		/// The current node cannot be expanded or collapsed
		/// </summary>
		NodeNotExpandable = 0x80,
		/// <summary>
		/// The current node has child nodes
		/// </summary>
		NodeHasChildren = 0x100,
		/// <summary>
		/// The current node has option buttons
		/// </summary>
		IsOptionButton = 0x200
	}
	#endregion UltraTreeState

	#region NodeConnectorStyle

	/// <summary>
	/// Indicates the line style of connectors on the UltraTree.
	/// </summary>
	public enum NodeConnectorStyle
	{
		/// <summary>
		/// Use the control's default setting for the NodeConnectorStyle.
		/// </summary>
		Default,   
		/// <summary>
		/// Nodes will be connected with lines that have no style.
		/// </summary>
		None,      
		/// <summary>
		/// Nodes will be connected with dotted lines.
		/// </summary>
		Dotted,    
		/// <summary>
		/// Nodes will be connected with dashed lines.
		/// </summary>
		Dashed,    
		/// <summary>
		/// Nodes will be connected with solid lines.
		/// </summary>
		Solid,     
		/// <summary>
		/// Nodes will be connected with lines that have an inset border style.
		/// </summary>
		Inset,     
		/// <summary>
		/// Nodes will be connected with lines that have a raised border style.
		/// </summary>
		Raised,    
	}
	#endregion NodeConnectorStyle

	#region UltraTreeAction

	/// <summary>
	/// Actions for key events etc.
	/// </summary>
	public enum UltraTreeAction
	{
		/// <summary>
		/// Go to next node
		/// </summary>
		NextNode = 1,
		/// <summary>
		/// Go to previous node
		/// </summary>
		PrevNode = 2,
		/// <summary>
		/// Go to last node
		/// </summary>
		LastNode = 8,
		/// <summary>
		/// Forward one page
		/// </summary>
		PageDown = 11,
		/// <summary>
		/// Up one page.
		/// </summary>
		PageUp = 12,
		/// <summary>
		/// Go to the previous node without selecting it
		/// </summary>
		PrevNodeNoSelect = 13,
		/// <summary>
		/// Go to the next node without selecting it.
		/// </summary>
		NextNodeNoSelect = 14,
		/// <summary>
		/// Go to the first node without selecting it
		/// </summary>
		FirstNodeNoSelect = 15,
		/// <summary>
		/// Go to the last node without selecting it
		/// </summary>
		LastNodeNoSelect = 16,
		/// <summary>
		/// Go to the node which is one page up, without selecting it.
		/// </summary>
		PageUpNoSelect = 17,
		/// <summary>
		/// Go to the node which is one page down, without selecting it.
		/// </summary>
		PageDownNoSelect = 18,

		/// <summary>
		/// Enter Edit mode for the current cell.
		/// </summary>
		EnterEditMode = 24,
		/// <summary>
		/// Expands the node.
		/// </summary>
		ExpandNode = 30,
		/// <summary>
		/// Go to the first node.
		/// </summary>
		FirstNode,
		/// <summary>
		/// Expands all the nodes on the tree.
		/// </summary>
		ExpandAllNode,
		/// <summary>
		/// Toggles the selection on the node.
		/// </summary>
		ToggleSelection,
		/// <summary>
		/// Removes nodes from the tree.
		/// </summary>
		DeleteNodes = 37,
		/// <summary>
		/// Collapses the node.
		/// </summary>
		CollapseNode = 40,
		/// <summary>
		/// Toggles the checkbox of the node.
		/// </summary>
		ToggleCheckbox,
		/// <summary>
		/// Moves the selection to the parent of the node.
		/// </summary>
		ParentNode,
		/// <summary>
		/// Exits Edit mode.
		/// </summary>
		ExitEditMode = 44, 
		/// <summary>
		/// Exits Edit mode, commiting the new value.
		/// </summary>
		ExitEditModeAndSave,
		/// <summary>
		/// Deselects all selected nodes.
		/// </summary>
		ClearAllSelectedNodes,
		/// <summary>
		/// Selects the ActiveNode when it is not selected.
		/// </summary>
		SelectActiveNode,
		/// <summary>
		/// Check the OptionButton of the node.
		/// </summary>
		CheckOptionButton

	}
	#endregion UltraTreeAction

	#region DynamicPropertyIds

	/// <summary>
	/// Enumeration for the categories which may be supported by the object browser.
	/// </summary>
	public enum PropertyCategories
	{
		/// <summary>
		/// Appearance.
		/// </summary>
		AppearanceCollection = 1,
		/// <summary>
		/// Override.
		/// </summary>
		OverrideCollection = 2,
		/// <summary>
		/// Column (Band).
		/// </summary>
		Bands = 4,
		/// <summary>
		/// Grouping
		/// </summary>
		Groups = Bands | 8,
		/// <summary>
		/// Unbound Columns.
		/// </summary>
		UnboundColumns = Bands | 0x10,
		/// <summary>
		/// Sorting.
		/// </summary>
		SortedColumns = Bands | 0x20,
		/// <summary>
		/// Column Scrolling.
		/// </summary>
		ColScrollRegions = 0x40,
		/// <summary>
		/// Row Scrolling.
		/// </summary>
		RowScrollRegions = 0x80,
		/// <summary>
		/// General.
		/// </summary>
		General = 0x100,

		/// <summary>
		/// ValueLists.
		/// </summary>
		ValueLists = 0x400,
		/// <summary>
		/// All.
		/// </summary>
		All = -1
	}


	/// <summary>
	/// Enumeration for the properties which may be supported by the object browser. Used in <see cref="UltraTree.DynamicPropertyIds"/> property.
	/// </summary>
	public enum PropertyIds
	{
		/*
		 * These property ids are non-localizeable.
		 */

		// Category - "General"

		/// <summary>
		/// The Nodes collection.
		/// </summary>
		Nodes = 1,
		/// <summary>
		/// Special type to show in the nodes collection editor.
		/// </summary>
		TreeNode,
		/// <summary>
		/// Height of items.
		/// </summary>
		ItemHeight,        
		/// <summary>
		/// Appearance to use for the active node.
		/// </summary>
		ActiveNodeAppearance,
		/// <summary>
		/// Appearance to use for the expanded node.
		/// </summary>
		ExpandedNodeAppearance,
		/// <summary>
		/// Appearance to use for the hot tracking node.
		/// </summary>
		HotTrackingNodeAppearance,
		/// <summary>
		/// Appearance to use for the node.
		/// </summary>
		NodeAppearance,
		/// <summary>
		/// Appearance to use for the selected node.
		/// </summary>
		SelectedNodeAppearance,
		/// <summary>
		/// Appearance to use for the control.
		/// </summary>
		Appearance,
		/// <summary>
		/// The text of the node.
		/// </summary>
		Text,
		/// <summary>
		/// Border style of the node Label.
		/// </summary>
		BorderStyleNode,
		/// <summary>
		/// Checked state,
		/// </summary>
		CheckedState,
		/// <summary>
		/// Indicates whether the node is enabled.
		/// </summary>
		Enabled,
		/// <summary>
		/// Controls whether the node is selected.
		/// </summary>
		Selected,
		/// <summary>
		/// Left Images.
		/// </summary>
		LeftImages,
		/// <summary>
		/// Left images alignment.
		/// </summary>
		LeftImagesAlignment,
		/// <summary>
		/// Controls whether the node is active.
		/// </summary>
		Active,
		/// <summary>
		/// Override Node Level.
		/// </summary>
		Override,
		/// <summary>
		/// Indicates style of the node.
		/// </summary>
		NodeStyle,
		/// <summary>
		/// Indicates whether entire row is selected on a selection.
		/// </summary>
		FullRowSelect,
		/// <summary>
		/// Labels cannot be edited.
		/// </summary>
		LabelEdit,
		/// <summary>
		/// Extended space allowed for checkboxes.
		/// </summary>
		ReserveCheckBoxSpace,
		/// <summary>
		/// Indicates whether space for images is explicitly reserved. 
		/// </summary>
		ReserveImageSpace,
		/// <summary>
		/// Indicates the comparer to use for sorting tree node.
		/// </summary>
		SortComparer,
		/// <summary>
		/// Size of the image.
		/// </summary>
		ImageSize,
		/// <summary>
		/// Sort type for the node.
		/// </summary>
		Sort,
		/// <summary>
		/// Indicates whether the node is expanded or collapsed.
		/// </summary>
		IsExpanded,
		/// <summary>
		/// Node level overrides.
		/// </summary>
		NodeLevelOverrides,
		/// <summary>
		/// Indicates whether the node is visible.
		/// </summary>
		Visible,
		/// <summary>
		/// Indicates whether to show the expansion indicator.
		/// </summary>
		ShowExpansionIndicator = 31,
		/// <summary>
		/// Indicates whether to hottrack.
		/// </summary>
		HotTracking,
		/// <summary>
		/// Indicates the action when node is double clicked.
		/// </summary>
		NodeDoubleClickAction,
		/// <summary>
		/// Indicates whether the node can be deleted.
		/// </summary>
		AllowDelete,
		/// <summary>
		/// Right Images.
		/// </summary>
		RightImages,
		/// <summary>
		/// Right Images Alignment.
		/// </summary>
		RightImagesAlignment,
		/// <summary>
		/// Indicates how to allow selection of nodes.
		/// </summary>
		SelectType,
		/// <summary>
		/// The appearances collection.
		/// </summary>
		Appearances,
		/// <summary>
		/// Images to display.
		/// </summary>
		ImageList,
		/// <summary>
		/// Size of image list.
		/// </summary>
		LeftImagesSize,
		/// <summary>
		/// Size of image list.
		/// </summary>
		RightImagesSize,
		/// <summary>
		/// Indentation.
		/// </summary>
		Indent,
		/// <summary>
		/// Determines whether scrollbars should be show and whether the tree is scrollable.
		/// </summary>
		Scrollable,
		/// <summary>
		/// Whether the tree connector lines are displayed.
		/// </summary>
		ShowLines,
		/// <summary>
		/// Indicates whether the root lines are only displayed between root nodes.
		/// </summary>
		ShowRootLines,
		/// <summary>
		/// Color of the node connector.
		/// </summary>
		NodeConnectorColor,
		/// <summary>
		/// Style of the node connector.
		/// </summary>
		NodeConnectorStyle,
		/// <summary>
		/// Padding around the images.
		/// </summary>
		ImagePadding,
		/// <summary>
		/// Active node.
		/// </summary>
		ActiveNode,
		/// <summary>
		/// Hides selection when the control goes out of focus.
		/// </summary>
		HideSelection,
		/// <summary>
		/// Style of the border.
		/// </summary>
		BorderStyle,
		/// <summary>
		/// Path separator.
		/// </summary>
		PathSeparator,
		/// <summary>
		/// Scrollbar appearance.
		/// </summary>
		ScrollBarLook,
		/// <summary>
		/// Key on which data in this tree is sorted. Obsolete now.
		/// </summary>
		DataKey,
		/// <summary>
		/// Indicates when autoexpand (on dragging over collapsed node) should be done.
		/// </summary>
		AllowAutoDragExpand,
		/// <summary>
		/// Number of milli-seconds to delay expansion by when dragging over a node with child nodes.
		/// </summary>
		AutoDragExpandDelay,
		/// <summary>
		/// Indicates whether scrolling should occur when dragging to the scroll area of the tree.
		/// </summary>
		AllowAutoDragScrolling,
		/// <summary>
		/// Determines whether tooltips for nodes are shown.
		/// </summary>
		TipStyleNode,
		/// <summary>
		/// Draws the backcolor as though the selected node was focused or drawn over any other images or background elements.
		/// </summary>
		DrawImageBackground,
		/// <summary>
		/// Indicates whether keyboard search is permitted or not.
		/// </summary>
		AllowKeyboardSearch,
		/// <summary>
		/// The top visible node (valid only when the Scrollable property is set to true).
		/// </summary>
		TopNode
	}
	#endregion DynamicPropertyIds

	#region ScrollbarControlType
	/// <summary>
	/// Scrollbar types.
	/// </summary>
	public enum ScrollBarType : int
	{
		/// <summary>
		/// Vertical scrollbar type.
		/// </summary>
		vertical,
		/// <summary>
		/// Horizontal scrollbar type.
		/// </summary>
		horizontal
	}
	#endregion ScrollbarControlType

	#region ExpandAllType
	/// <summary>
	/// Indicates which nodes are expanded when all nodes are expanded.
	/// </summary>
	public enum ExpandAllType
	{
		/// <summary>
		/// All nodes are expanded.
		/// </summary>
		Always,
		/// <summary>
		/// Only nodes that have child nodes are expanded.
		/// </summary>
		OnlyNodesWithChildren
	}

	/// <summary>
	/// Type of scrollbars to display.
	/// </summary>
	public enum Scrollbar
	{
		/// <summary>
		/// Always displayed.
		/// </summary>
		Show = 1,
		/// <summary>
		/// Shown if scrolling is needed.
		/// </summary>
		ShowIfNeeded = 2,
		/// <summary>
		/// Hidden.
		/// </summary>
		Hide = 3
	}
	#endregion ExpandAllType

	#region SortType
	/// <summary>
	/// Sorting types for the node.
	/// </summary>
	public enum SortType
	{
		/// <summary>
		/// Default sort type.
		/// </summary>
		Default, 
		/// <summary>
		/// Sort in ascending order.
		/// </summary>
		Ascending, 
		/// <summary>
		/// Sort in descending order.
		/// </summary>
		Descending, 
		/// <summary>
		/// Do not sort.
		/// </summary>
		None
	}
	#endregion SortType

	#region AllowAutoDragExpand

	/// <summary>
	/// Describes when UltraTree should auto-expand nodes when dragging over them.
	/// </summary>
	public enum AllowAutoDragExpand
	{
		/// <summary>
		/// Use the control's default setting for the AllowAutoDragExpand.
		/// </summary>
		Default,
		/// <summary>
		/// Expand on Drag Hover.
		/// </summary>
		ExpandOnDragHover,
		/// <summary>
		/// Do not expand node on drag hover.
		/// </summary>
		Never,
		/// <summary>
		/// Expand on Drag Hover when expansion indicator is visible.
		/// </summary>
		ExpandOnDragHoverWhenExpansionIndicatorVisible
	}
	#endregion AllowAutoDragExpand

	#region TipStyleNode
	/// <summary>
	/// Tooltip display styles for the node.
	/// </summary>
	public enum TipStyleNode
	{
		/// <summary>
		/// Use the control's default setting for the tooltip display.
		/// </summary>
		Default, 
		/// <summary>
		/// Tooltips for the nodes are shown.
		/// </summary>
		Show, 
		/// <summary>
		/// Tooltips for the nodes are not shown.
		/// </summary>
		Hide
	}
	#endregion TipStyleNode

	#region ShowExpansionIndicator
	/// <summary>
	/// Display styles for the expansion indicator of the node.
	/// </summary>
	public enum ShowExpansionIndicator
	{
		/// <summary>
		/// Use the control's default setting for expansion indicator.
		/// </summary>
		Default,
		/// <summary>
		/// Expansion indicator is displayed at all times.
		/// </summary>
		Always,
		/// <summary>
		/// Expansion indicator is never displayed.
		/// </summary>
		Never,
		/// <summary>
		/// Checks whether node has child nodes when the tree is displayed.
		/// </summary>
		CheckOnDisplay,
		/// <summary>
		/// Checks whether node has child nodes when the node is expanded.
		/// </summary>
		CheckOnExpand
	}

	#endregion ShowExpansionIndicator

	#region NodePosition
	/// <summary>
	/// A value from a <see cref="NodePosition"/> enumeration indicating 
	/// where the item is positioned in the collection.
	/// </summary>
	public enum NodePosition : int
	{
		/// <summary>
		/// First in the collection
		/// </summary>
		First,
		/// <summary>
		/// Last in the collection
		/// </summary>
		Last,
		/// <summary>
		/// Last selected.
		/// </summary>
		Previous,
		/// <summary>
		/// Next selected.
		/// </summary>
		Next
	}
	#endregion NodePosition

	#region NodeDoubleClickAction

	/// <summary>
	/// Indicates what to do when a node is double clicked.
	/// </summary>
	public enum NodeDoubleClickAction
	{
		/// <summary>
		/// Use the control's default for the node.
		/// </summary>
		Default,
		/// <summary>
		/// Toggle the expanded state of the node.
		/// </summary>
		ToggleExpansion,
		/// <summary>
		/// Do not perform any action on a double-click.
		/// </summary>
		None,
		/// <summary>
		/// Toggle the expanded state of the node when the expansion indicator of the node is visible.
		/// </summary>
		ToggleExpansionWhenExpansionIndicatorVisible
	}
	#endregion NodeDoubleClickAction

	#endregion TypeConverter Classes 
} // Infragistics.Win.UltraWinTree
