/*
 * Event-argument types for tree-control events, each storing its constructor arguments in private
 * fields and exposing them through properties. The types deriving from CancelEventArgs also carry
 * the inherited Cancel flag, which starts false and which a handler can set. NewValue,
 * DisplayPromptMsg and LabelEditText have setters, so a handler can change them after
 * construction; the other values are read-only.
 */
namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// Pairs one node with the Cancel flag; BeforeCheckEventArgs extends it with a check state.
    /// </summary>
    public class CancelableNodeEventArgs : System.ComponentModel.CancelEventArgs
    {
        private UltraTreeNode treeNode;

        public CancelableNodeEventArgs(UltraTreeNode treeNode)
        {
            this.treeNode = treeNode;
        }

        public UltraTreeNode TreeNode
        {
            get
            {
                return treeNode;
            }
        }
    }

    public class BeforeCheckEventArgs : CancelableNodeEventArgs
    {
        /// <summary>
        /// The constructor never assigns this, so it reads as CheckState.Unchecked, the enum's zero
        /// value, until the setter is called.
        /// </summary>
        private System.Windows.Forms.CheckState newValue;

        public BeforeCheckEventArgs(UltraTreeNode treeNode)
            : base(treeNode)
        {
        }

        public System.Windows.Forms.CheckState NewValue
        {
            get
            {
                return newValue;
            }
            set
            {
                newValue = value;
            }
        }
    }

    public class TreeScrollEventArgs : System.EventArgs
    {
        private ScrollBarType scrollBarType;
        /// <summary>
        /// Holds the standard ScrollEventArgs as passed, alongside a ScrollBarType value, instead
        /// of copying its fields.
        /// </summary>
        private System.Windows.Forms.ScrollEventArgs scrollEventArgs;

        public TreeScrollEventArgs(ScrollBarType scrollBarType, System.Windows.Forms.ScrollEventArgs scrollEventArgs)
        {
            this.scrollBarType = scrollBarType;
            this.scrollEventArgs = scrollEventArgs;
        }

        public ScrollBarType ScrollBarType
        {
            get
            {
                return scrollBarType;
            }
        }

        public System.Windows.Forms.ScrollEventArgs ScrollEventArgs
        {
            get
            {
                return scrollEventArgs;
            }
        }
    }

    public class BeforeNodesDeletedEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// The array reference is kept as given and returned as is, so element changes made through
        /// Nodes are seen by everyone holding the array.
        /// </summary>
        private UltraTreeNode[] nodes;
        private bool displayPromptMsg;

        public BeforeNodesDeletedEventArgs(UltraTreeNode[] nodes, bool displayPromptMsg)
        {
            this.nodes = nodes;
            this.displayPromptMsg = displayPromptMsg;
        }

        public UltraTreeNode[] Nodes
        {
            get
            {
                return nodes;
            }
        }

        /// <summary>
        /// Starts from the constructor argument; a handler may overwrite it.
        /// </summary>
        public bool DisplayPromptMsg
        {
            get
            {
                return displayPromptMsg;
            }
            set
            {
                displayPromptMsg = value;
            }
        }
    }

    /// <summary>
    /// Same shape as CancelableNodeEventArgs but without a Cancel flag.
    /// </summary>
    public class NodeEventArgs : System.EventArgs
    {
        private UltraTreeNode treeNode;

        public NodeEventArgs(UltraTreeNode treeNode)
        {
            this.treeNode = treeNode;
        }

        public UltraTreeNode TreeNode
        {
            get
            {
                return treeNode;
            }
        }
    }

    /// <summary>
    /// Shares its shape with SelectEventArgs; only this type can be cancelled.
    /// </summary>
    public class BeforeSelectEventArgs : System.ComponentModel.CancelEventArgs
    {
        private SelectedNodesCollection newSelections;

        public BeforeSelectEventArgs(SelectedNodesCollection newSelections)
        {
            this.newSelections = newSelections;
        }

        public SelectedNodesCollection NewSelections
        {
            get
            {
                return newSelections;
            }
        }
    }

    public class ValidateLabelEditEventArgs : System.ComponentModel.CancelEventArgs
    {
        private string labelEditText;

        public ValidateLabelEditEventArgs(string labelEditText)
        {
            this.labelEditText = labelEditText;
        }

        /// <summary>
        /// No check is made on assignment, so null or empty text is stored as given.
        /// </summary>
        public string LabelEditText
        {
            get
            {
                return labelEditText;
            }
            set
            {
                labelEditText = value;
            }
        }
    }

    public class SelectEventArgs : System.EventArgs
    {
        private SelectedNodesCollection newSelections;

        public SelectEventArgs(SelectedNodesCollection newSelections)
        {
            this.newSelections = newSelections;
        }

        public SelectedNodesCollection NewSelections
        {
            get
            {
                return newSelections;
            }
        }
    }
}
