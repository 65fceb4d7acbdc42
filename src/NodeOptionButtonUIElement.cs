using System;
using System.Windows.Forms;

using Infragistics.Win;

using Infragistics.Shared;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// A UI element that represents the node's option button
	/// </summary>
    public class NodeOptionButtonUIElement : OptionButtonUIElement
    {
		// Base constructor now requirs parent
		//
		/// <summary>
		/// Initializes a new <see cref="NodeOptionButtonUIElement"/>
		/// </summary>
		/// <param name="parent">The 'parent' or containing object reference</param>
        public NodeOptionButtonUIElement(UIElement parent) : base(parent)
        {
			// Center the option button within the element.
			//
			this.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Called when the left mouse button is clicked
        /// </summary>
        protected override void OnClick()
        {
			// don't allow clicking on an already selected option button
			if ( this.Node.OptionButtonCheckState != CheckState.Checked )
			{			
				// alert listeners on the control that we are about to check the node's
				// option button
				//
				BeforeCheckEventArgs e = new BeforeCheckEventArgs( this.Node );
				// Set before the notice is sent, so a handler sees the proposed state and can
				// replace it.
				e.NewValue = CheckState.Checked;

				// The element may not belong to a control yet; both notices are then skipped,
				// while checking still takes place.
				if (this.Control != null)
					((UltraTree)this.Control).SendEvent(TreeEventIds.BeforeCheck, e);

				// if the event wasn't cancelled then proceed
				if ( ! e.Cancel )
				{
					// Handlers of the before-check notice may change NewValue; when it is no
					// longer Checked, the base click and the index update are skipped, but the
					// after-check notice is still raised.
					if ( e.NewValue == CheckState.Checked )
					{
						// call the base class's handler
						//			
						base.OnClick ();

						// recalc the option button index on the parent nodes collection
						//
						this.CheckNode();


					}

					// alert listeners on the control that we have now checked the node's
					// option button
					if ( this.Control != null )
						((UltraTree)this.Control).SendEvent( TreeEventIds.AfterCheck, new NodeEventArgs( this.Node ) );
				}	
			}
        }

		/// <summary>
		/// Draws the focus indicator 
		/// </summary>
		/// <param name="drawParams">Parameters used for drawing</param> 
		protected override void DrawFocus(ref UIElementDrawParams drawParams)
		{
			// Do nothing since the node's text already draws the focus rect.
			// We don't want to draw it a pixel to the left which could overlap with
			// the left image which is painted right next to the option button by the
			// text UI element.
			//
			return;

		}

		/// <summary>
		/// Checks the option button node and adjust checked indexes appropriately
		/// </summary>
		private void CheckNode()
		{
			// Recording the index on the parent collection makes this node its siblings' single
			// chosen item, so assigning it is what moves the choice away from the previously
			// checked sibling.
			this.Node.ParentNodesCollection.CheckedOptionButtonIndex = this.Node.Index;

			// Raised after the index is stored, so listeners that react to the change read the new
			// checked index.
			this.Node.NotifyPropChange( PropertyIds.CheckedState, null );
		}

		/// <summary>
		/// The associated node when bound to a node
		/// </summary>
		public UltraTreeNode Node	
		{
			get
			{
				// Resolved from the element's context on every read, so this is null when no node
				// is in that context.
				return (UltraTreeNode)this.GetContext( typeof(UltraTreeNode) );
			}
        }

		/// <summary>
		/// Draws the element's background color
		/// </summary>
		/// <param name="drawParams"><see cref="UIElementDrawParams"/> object that containns information relaged to the drawing of this UIElement.</param> 
		protected override void DrawBackColor(ref UIElementDrawParams drawParams)
        {
        }

		/// <summary>
		/// Draws the element's background image
		/// </summary>
		/// <param name="drawParams"><see cref="UIElementDrawParams"/> object that containns information relaged to the drawing of this UIElement.</param> 
		protected override void DrawImageBackground(ref UIElementDrawParams drawParams)
		{
		}

    }
}
