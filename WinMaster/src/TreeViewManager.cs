using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace WinMaster
{
	/// <summary>
	/// Keeps a two-level tree in step with the starter data: root nodes are groups and their
	/// children are starters. Image indexes 0 and 4 mark an enabled or disabled group, and 1, 2 and
	/// 3 mark an online, offline or comms-disabled starter.
	/// </summary>
	public class TreeViewManager
	{
		public static int STARTER_LEVEL = 0;
		private TreeView TreeViewPtr;
		private TreeNode SelectedNode;
        public static int STARTER_GROUP_LEVEL = 1;
		private bool autoSelect;

		public TreeViewManager(TreeView TreePtr)
		{
			this.TreeViewPtr = TreePtr;
            autoSelect = true;
		}

        /// <summary>
        /// Adds a group at the root and selects it. A null tree makes this a no-op.
        /// </summary>
        public void AddGroupNode(string GroupName, [MarshalAs(UnmanagedType.U1)] bool groupEnabled)
		{
            bool enabled = true;

			if (TreeViewPtr != null) 
			{
				SelectedNode = TreeViewPtr.Nodes.Add(GroupName);
				SelectedNode.Tag = GroupName;
                if (groupEnabled == enabled)
                {
                    SelectedNode.ImageIndex = 0;
                }
                else
                {
                    SelectedNode.ImageIndex = 4;
                }
				// The selected image must match, or the icon would change to the default one
				// whenever the node is clicked.
				SelectedNode.SelectedImageIndex = SelectedNode.ImageIndex;
				TreeViewPtr.SelectedNode = SelectedNode;
			} // end if
		}

		/// <summary>
		/// Adds a starter under its group's node. With autoSelect on, the new starter is also
		/// selected and the tree gets focus.
		/// </summary>
		public void AddStarterNode(string StarterName, string GroupName, StarterNodeState initialState)
		{
			TreeNode currentGroup = null;
			if (TreeViewPtr != null) 
			{
                TreeViewPtr.BeginUpdate();
				try 
				{
                    // find the parent tree node
					currentGroup = TreeViewPtr.Nodes[this.GetGroupNodeIndex(GroupName)];
				}
				catch (Exception exc) 
				{
					WinMasterMessage.ShowError("Error adding starter node - " + exc.Message);
				} // end try-catch

                // add the child tree node
                if (currentGroup != null)
                {
                    SelectedNode = currentGroup.Nodes.Add(StarterName);
                    SelectedNode.Tag = StarterName;
                }
                else
                {
                    MessageBox.Show("No parent");
                    TreeViewPtr.EndUpdate();
                    return;
                }

                // A parent was found, so SelectedNode is the starter node just added.
                if (initialState == StarterNodeState.Online)
                {
                    SelectedNode.ImageIndex = 1;
                }
                else if (initialState == StarterNodeState.Offline)
                {
                    SelectedNode.ImageIndex = 2;
                }
                else if (initialState == StarterNodeState.CommsDisabled)
                {
                    SelectedNode.ImageIndex = 3;
                } // end if-else

				SelectedNode.SelectedImageIndex = SelectedNode.ImageIndex;

				// focus the new starter if autoselect is on
				if (autoSelect)
				{
					TreeViewPtr.SelectedNode = SelectedNode;
					TreeViewPtr.Focus();
				}

                // EndUpdate must pair with the BeginUpdate above, so any exception between them
                // leaves the tree with redrawing suspended.
                TreeViewPtr.EndUpdate();
			} // end if
		}

        /// <summary>
        /// Starters are matched on Tag and groups on Text, so every copy of oldName in the group is
        /// renamed.
        /// </summary>
        public void UpdateStarterNode(string oldName, string newName, string GroupName)
        {
            // find the parent
            foreach (TreeNode candidateTreeViewGroupNode in TreeViewPtr.Nodes)
            {
                if (candidateTreeViewGroupNode.Text == GroupName)
                {
                    // if found - find the starter node
                    foreach (TreeNode starterTreeNode in candidateTreeViewGroupNode.Nodes)
                    {
                        if ((string)starterTreeNode.Tag == oldName)
                        {
                            // if found - update it
                            starterTreeNode.Tag = newName;
                            starterTreeNode.Text = newName;
                        } // end if
                    } // end foreach
                }
            } // end foreach
        }

        public void RenameGroupNode(string oldName, string newName)
        {
            // find the group node and rename it
            foreach (TreeNode treeNode in TreeViewPtr.Nodes)
            {
                if (treeNode.Text == oldName)
                {
                    treeNode.Text = newName;
                    treeNode.Tag = newName;
                }
            }
        }

		/// <summary>
		/// Returns 0 when the name is absent, after showing the error, so callers cannot tell "not
		/// found" from the first group. If two groups share a name, the last one wins.
		/// </summary>
		public int GetGroupNodeIndex(string GroupName)
		{
            int result = 0;

			bool found = false;

			foreach (TreeNode tvn in TreeViewPtr.Nodes) 
			{
				if (tvn.Text == GroupName) 
				{
					found = true;
					result = tvn.Index;
				} // end if
			} // end foreach
			if (!found) 
			{
				WinMasterMessage.ShowError("Internal error - Group node \"" + GroupName  + "\" could not be found! \r\nPlease contact your supplier.");
			} // end if

            return result;
		}

		/// <summary>
		/// Throws if GroupName is absent, because parent stays null. After the removal the previous
		/// sibling is selected; when the first starter is removed, the selection is left to the
		/// TreeView.
		/// </summary>
		public void DeleteStarterNode(string GroupName, string StarterName)
		{
			TreeNode parent = null;
			TreeNode UseSibling = null;
			// find the parent first
			foreach (TreeNode tvn in TreeViewPtr.Nodes) 
			{
				if (tvn.Text == GroupName) 
				{
					parent = tvn;
				} // end if
			} // end foreach
			
			// find the child to delete
			foreach (TreeNode cn in parent.Nodes) 
			{
				if (cn.Text == StarterName) 
				{
					// found the child, find the previous sibling
					if (cn.PrevNode != null) 
					{
						UseSibling = cn.PrevNode;
					} // end if
					// Removing from the collection while enumerating it is only allowed because of
					// the break that follows.
					parent.Nodes.Remove(cn);
					if (UseSibling != null)
					{
						// set the sibling as the active node
						TreeViewPtr.SelectedNode = UseSibling;
						TreeViewPtr.Focus();
                    } // end if
					break;
				} // end if
			} // end foreach
		}

		/// <summary>
		/// Does nothing for an unknown group. All of the group's starter nodes are removed with it.
		/// </summary>
		public void DeleteGroupNode(string GroupName)
		{
			TreeNode parent = null;
			TreeNode UseSibling = null;

			// find the parent to delete
			foreach (TreeNode tvn in TreeViewPtr.Nodes) 
			{
				if (tvn.Text == GroupName) 
				{
					parent = tvn;
				} // end if
			} // end foreach

			if (parent != null)
			{
				// found the parent, find the previous sibling
				if (parent.PrevNode != null) 
				{
					UseSibling = parent.PrevNode;
				} // end if
				TreeViewPtr.Nodes.Remove(parent);
				if (UseSibling != null)
				{
					// set the sibling as the active node
					TreeViewPtr.SelectedNode = UseSibling;
					TreeViewPtr.Focus();
				} // end if
			} // end if
		}

		/// <summary>
		/// Sets both image indexes together so the icon stays the same while the node is selected.
		/// A state outside the three handled values leaves the icon unchanged.
		/// </summary>
		public void UpdateStarterState(string GroupName, string StarterName, StarterNodeState starterState)
		{
			foreach (TreeNode tvn in TreeViewPtr.Nodes) 
			{
				if (tvn.Text == GroupName) 
				{
					// found the group tree node, now find the child tree node
					foreach (TreeNode cn in tvn.Nodes) 
					{
						if ((string)cn.Tag == StarterName)
						{
                            // found the child tree node - update it
                            if (starterState == StarterNodeState.Online)
                            {
                                cn.ImageIndex = 1;
                                cn.SelectedImageIndex = 1;
                            }
                            else if (starterState == StarterNodeState.Offline)
                            {
                                cn.ImageIndex = 2;
                                cn.SelectedImageIndex = 2;
                            }
                            else if (starterState == StarterNodeState.CommsDisabled)
                            {
                                cn.ImageIndex = 3;
                                cn.SelectedImageIndex = 3;
                            }
						} // end if
					} // end foreach
				} // end if
			} // end foreach
		}

        public void UpdateGroupState(string GroupName, [MarshalAs(UnmanagedType.U1)] bool groupEnabled)
        {
            bool enabled = true;
            foreach (TreeNode group in TreeViewPtr.Nodes)
            {
                if (group.Text == GroupName)
                {
                    if (groupEnabled == enabled)
                    {
                        group.ImageIndex = 0;
                        group.SelectedImageIndex = 0;
                    }
                    else
                    {
                        group.ImageIndex = 4;
                        group.SelectedImageIndex = 4;
                    }
                }
            }
        }

		/// <summary>
		/// With nothing selected this reports group level, although SelectedStarterName and
		/// SelectedGroupName then return null.
		/// </summary>
		public int SelectedLevel
		{
			get
			{
                int result = STARTER_GROUP_LEVEL;
				if (TreeViewPtr.SelectedNode != null) 
				{
					// the current node needs to have a parent
					if (TreeViewPtr.SelectedNode.Parent != null) 
					{
						// this is a starter node
						result = STARTER_LEVEL;
                    } // end if
                } // end if
				return (result);
			}
		}

		/// <summary>
		/// Relies on every starter node's Tag holding its name; a null Tag would throw here.
		/// </summary>
		public string SelectedStarterName
		{
			get
			{
				string result = null;
				if (TreeViewPtr.SelectedNode != null) 
				{
					// the current node needs to have a parent
					if (TreeViewPtr.SelectedNode.Parent != null) 
					{
						// this is a starter node
						result = TreeViewPtr.SelectedNode.Tag.ToString();
                    } // end if
                } // end if
				return result;
			}
		}

		public string SelectedGroupName
		{
			get
			{
				string result = null;
				if (TreeViewPtr.SelectedNode != null) 
				{
					// if this node has a parent, return the parent (a group name)
					if (TreeViewPtr.SelectedNode.Parent != null) 
					{
						result = TreeViewPtr.SelectedNode.Parent.Tag.ToString();
					}
					// else, return the node (a group name)
					else 
					{
						result = TreeViewPtr.SelectedNode.Tag.ToString();
                    } // end if
                } // end if
				return result;
			}
		}

		/// <summary>
		/// Only affects starters added later; nodes already in the tree keep their current
		/// selection.
		/// </summary>
		public bool AutoSelect
		{
			set
			{
				this.autoSelect = value;
			}
		}
	}
}
