/*
 * Shows voice presets as tiles grouped under folder tiles and lets the user activate, inspect,
 * download or uninstall them from clicks and a context menu. An organize mode reorders tiles and
 * groups by drag and drop, or collects tiles dropped onto a second tile view into a new folder.
 * Every tree edit is copied into the Voice folder group of the shared folder repository, and that
 * repository is saved when organizing ends. The mouse handlers share the drag fields, and the
 * organizing flag decides whether a click activates a preset or a drag may start. A profile
 * drop-down is refilled from the learning settings under a guard flag, so that selections made in
 * code raise no events.
 */
using System;
using ZalriDor.Security.Client.Helpers;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.Folders;
using ZalriDor.Security.Client.Helpers;

namespace A
{
	public partial class VoiceListPage : UserControl, IPage
	{
		/// <summary>
		/// Used to select presets, reload state and answer ownership checks; its
		/// IgnorePresetMonitor flag is set to true around the modal dialogs opened here.
		/// </summary>
		private MainForm controller;

		private JY owner;

		/// <summary>
		/// Set on mouse down and cleared on mouse up; mouse move starts a drag only while this is
		/// true and the pointer is still over dragNode.
		/// </summary>
		private bool mouseDown = false;

		private TileNode dragNode;

		private Point dragStart = Point.Empty;

		/// <summary>
		/// True while the profile drop-down is being refilled, so the selection-change handler
		/// ignores selections made in code.
		/// </summary>
		private bool loadingProfiles;

		/// <summary>
		/// While true, clicks neither activate presets nor show details, hovering selects tiles,
		/// and tiles can be dragged.
		/// </summary>
		private bool organizing = false;

		/// <summary>
		/// Tile under the last context-menu request; the menu item handlers read its Tag and image.
		/// </summary>
		private TileNode contextNode;

		private IContainer cxp;

		private Label cxq;

		private TextBox cxr;

		private Label cxs;

		private TileView cxt;

		private TileView cxu;

		private Panel cxv;

		private TextBox cxw;

		private Label cxx;

		private Label cxy;

		private ContextMenuStrip cxz;

		private ToolStripMenuItem cya;

		private ToolStripMenuItem cyb;

		private ToolStripSeparator cyc;

		private FlatButton cyd;

		private FlatButton cye;

		private FlatButton cyf;

		private FlatButton cyg;

		private FlatButton cyh;

		private ToolStripMenuItem cyi;

		private DropDownComboBox cyj;

		private RoundedPanel cyk;

		private RoundedPanel cyl;

		public VoiceListPage(MainForm controller, JY owner)
		{
			TY();
			this.controller = controller;
			this.owner = owner;
		}

		/// <summary>
		/// The tree is rebuilt with an empty filter and profiles are reloaded. The last-used preset
		/// is highlighted only if it exists, is loaded and has a tile. A missing or unloaded preset
		/// leads to controller.BS(). A loaded preset with no tile leads to nothing further.
		/// </summary>
		public void MY()
		{
			this.cxt.Clear();
			PresetContainer.Instance.FillTree(this.cxt, "");
			this.cxt.RecalcMaxWidth();
			this.cxt.Refresh();
			LoadLearningProfiles();

			PresetItem current = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
			if (null != current)
			{
				if (current.Loaded)
				{
					TileNode hv = this.FindPresetNode(current);
					if (null != hv)
					{
						this.cxt.HighlightSelected(hv);
						return;
					}
				}
				else
				{
					this.controller.BS();
				}
			}
			else
			{
				this.controller.BS();
			}
		}

		public void YY(PresetItem preset)
		{
			if (null != preset)
			{
				TileNode hv = this.FindPresetNode(preset);
				this.cxt.EnsureVisible(hv);
			}
		}

		/// <summary>
		/// Searches only two levels, top-level group tiles and their direct children, and matches
		/// on PresetID. It returns the first match, or null when the preset is null or has no tile.
		/// </summary>
		private TileNode FindPresetNode(PresetItem preset)
		{
			if (null != preset)
			{
				foreach (TileNode group in this.cxt.NativeItems)
				{
					foreach (TileNode node in group.Nodes)
					{
						PresetItem item = node.Tag as PresetItem;
						if (null != item && item.PresetID == preset.PresetID)
						{
							return node;
						}
					}
				}
			}
			return null;
		}

		public void SY(PresetItem preset)
		{
			this.controller.MY(preset);
		}

		/// <summary>
		/// Click handler that opens preset details outside organize mode; it returns true in every
		/// case.
		/// </summary>
		private bool YY(object sender, TileNode node, bool state)
		{
			if (!this.organizing)
			{
				this.YY(node);
			}
			return true;
		}

		private void YY(object sender, object args)
		{
		}

		/// <summary>
		/// Deletes only virtual tiles. A child tile loses its matching folder item and its tile. If
		/// that leaves the parent with no children, the parent folder is deleted too. A top-level
		/// tile deletes its whole folder.
		/// </summary>
		private void YY(object sender, TileNode node)
		{
			if (node.Virtual)
			{
				string message = MorphVOXPro.MyResources.DELETE_FOLDER;
				TileNode parent = node.Parent;
				if (null != parent)
				{
					message = string.Format(MorphVOXPro.MyResources.DELETE_BOARD_ITEM, node.Name);
				}
				if (DialogResult.Yes == MessageBoxForm.UN(this, message, string.Format(MorphVOXPro.MyResources.DELETE_BOARD_ITEM_CAPTION, node.Name), MessageBoxButtons.YesNo))
				{
					FolderGroup group = FolderRepository.Instance.GetGroup(FolderType.Voice);
					bool removeFolder = false;
					if (null != parent)
					{
						Folder parentFolder = group.GetFolder(parent.Name);
						// Enumeration stops right after an item is removed, so iteration never
						// continues over the changed collection.
						foreach (FolderItem item in parentFolder.Items)
						{
							PresetItem preset = node.Tag as PresetItem;
							if (null == preset)
							{
								continue;
							}
							if (preset.PresetID != item.ID)
							{
								continue;
							}
							bool flag1 = parentFolder.Items.Remove(item);
							this.cxt.Remove(node);
							// An emptied parent becomes the node to delete, so the code below
							// removes the whole folder.
							if (node.Parent.NodeCount < 1)
							{
								removeFolder = true;
								node = node.Parent;
								break;
							}
							else
							{
								this.cxt.RecalcMaxWidth();
								this.cxt.Refresh();
								break;
							}
						}
					}
					// The non-short-circuit | evaluates both operands; for example, parent=A with
					// removeFolder=false skips this block.
					if (null == parent | removeFolder)
					{
						Folder folder = group.GetFolder(node.Name);
						// The tile is removed from the tree only when it carries a
						// LicensingProduct tag; the folder is removed from the group in either
						// case.
						if (null != node.Tag as LicensingProduct)
						{
							this.cxt.Remove(node);
							this.cxt.RecalcMaxWidth();
							this.cxt.Refresh();
						}
						group.Folders.Remove(folder);
					}
				}
			}
		}

		/// <summary>
		/// Activates the clicked preset outside organize mode and returns true whether or not
		/// anything was done.
		/// </summary>
		private bool SY(object sender, TileNode node, bool state)
		{
			if (node.Tag is PresetItem)
			{
				PresetItem tag = node.Tag as PresetItem;
				if (!this.organizing)
				{
					this.ActivatePreset(tag);
				}
			}
			return true;
		}

		public bool YY(TileNode node)
		{
			bool flag = true;
			if (node.Tag is PresetItem)
			{
				this.ShowPresetDetails(node.Tag as PresetItem, node.BoardImage);
			}
			return flag;
		}

		/// <summary>
		/// The controller's IgnorePresetMonitor flag stays true for the whole modal details dialog
		/// and is reset once the dialog closes.
		/// </summary>
		private void ShowPresetDetails(PresetItem preset, Image image)
		{
			if (null != preset)
			{
				ZalriDor.MorphVOXPro.PresetDownloadDialog detailsDialog = new ZalriDor.MorphVOXPro.PresetDownloadDialog(this)
				{
					Item = preset,
					ItemImage = image,
					StartPosition = FormStartPosition.CenterParent
				};
				this.controller.IgnorePresetMonitor = true;
				detailsDialog.ShowDialog(this);
				this.controller.IgnorePresetMonitor = false;
			}
		}

		/// <summary>
		/// Does nothing while the tile view is in edit mode. A loaded preset is selected through
		/// the controller, and RE is raised with its ID only if that selection returns true. An
		/// unloaded preset goes through the download flow instead.
		/// </summary>
		private void ActivatePreset(PresetItem preset)
		{
			if (!this.cxt.IsEdit)
			{
				if (preset.Loaded)
				{
					if (this.controller.MY(preset, true))
					{
						EventHub.Instance.RaiseRE(this, preset.PresetID.ToString());
					}
				}
				else
				{
					this.KY(preset);
				}
			}
		}

		/// <summary>
		/// Two modal steps run in turn: the pack dialog, then a progress dialog given the preset's
		/// product ID. The page is rebuilt and controller.RP() is called only if both return OK.
		/// The preset is then fetched again by ID, because the rebuilt container may now hold a
		/// loaded entry, and it is selected with false as the second argument.
		/// </summary>
		public void KY(PresetItem preset)
		{
			this.controller.IgnorePresetMonitor = true;
			ZalriDor.MorphVOXPro.PackDownloadDialog packDialog = new ZalriDor.MorphVOXPro.PackDownloadDialog()
			{
				Item = preset,
				StartPosition = FormStartPosition.CenterParent
			};
			if (DialogResult.OK == packDialog.ShowDialog(this))
			{
				ZalriDor.MorphVOXPro.GameCheckInfo download = new ZalriDor.MorphVOXPro.GameCheckInfo()
				{
					ProductID = preset.ProductID
				};
				ProgressDialog progressDialog = new ProgressDialog(MorphVOXPro.MyResources.DOWNLOAD_PACK_PROGRESS_TITLE, MorphVOXPro.MyResources.DOWNLOADING_PACK, true, download)
				{
					StartPosition = FormStartPosition.CenterParent
				};
				if (DialogResult.OK == progressDialog.ShowDialog(this))
				{
					this.MY();
					this.controller.RP();
				}
			}
			this.controller.IgnorePresetMonitor = false;
			PresetItem reloaded = PresetContainer.Instance.GetPreset(preset.PresetID);
			if (null != reloaded)
			{
				if (reloaded.Loaded)
				{
					if (this.controller.MY(reloaded, false))
					{
						EventHub.Instance.RaiseRE(this, reloaded.PresetID.ToString());
					}
				}
			}
		}

		private void YY(object sender, DragEventArgs e)
		{
		}

		private void SY(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
		}

		/// <summary>
		/// The drop point comes in screen coordinates and is converted to tree client coordinates.
		/// With no neighbouring tiles, a drop on a virtual folder tile other than the source's
		/// parent appends the source after that folder's last child, if it has one. With two or
		/// more neighbours, the drop needs at least one named neighbour.
		/// </summary>
		private void PY(object sender, DragEventArgs e)
		{
			TileNode data = (TileNode)e.Data.GetData(typeof(TileNode));
			Point point = new Point(e.X, e.Y);
			Point point1 = this.cxt.PointToClient(point);
			List<TileNode> hVs = this.cxt.AroundItem(point1.X, point1.Y);
			if (hVs.Count <= 0)
			{
				TileNode hV = this.cxt.GetItemByArea(point1.X, point1.Y);
				if (null != hV)
				{
					if (hV != data.Parent)
					{
						if (hV.Virtual)
						{
							if (hV.Nodes.Count > 0)
							{
								TileNode hV1 = hV.Nodes.Last<TileNode>();
								this.MoveItem(data, hV1, true, false);
								return;
							}
						}
					}
				}
			}
			else
			{
				// flag and flag1 record whether the first and second neighbours have non-empty
				// names.
				bool flag = false;
				bool flag1 = false;
				if (hVs[0].Name != string.Empty)
				{
					flag = true;
				}
				if (hVs.Count > 1)
				{
					if (hVs[1].Name != string.Empty)
					{
						flag1 = true;
					}
				}
				// | binds tighter than &&, so this reads Count>1 && (flag|flag1). Example:
				// neighbours [A named, B unnamed with a parent] give MoveItem(data, B, true,
				// false). A single neighbour does nothing.
				if (hVs.Count > 1 && flag | flag1)
				{
					TileNode item = hVs[1];
					if (null == item.Parent)
					{
						item = hVs[0];
					}
					this.MoveItem(data, item, flag, flag1);
					return;
				}
			}
		}

		/// <summary>
		/// Moves only within the source's own folder or into a virtual folder. A cross-folder drop
		/// is skipped if the target folder already has a tile with the source's name. Afterwards,
		/// both affected folders' item lists are rebuilt from their tile order.
		/// </summary>
		private void MoveItem(TileNode source, TileNode target, bool aboveSet, bool belowSet)
		{
			TileNode parent = source.Parent;
			TileNode hV = target.Parent;
			FolderGroup group = FolderRepository.Instance.GetGroup(FolderType.Voice);
			if (hV == parent || hV.Virtual)
			{
				bool flag = false;
				if (hV != parent)
				{
					using (List<TileNode>.Enumerator enumerator = hV.Nodes.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							if (enumerator.Current.Name != source.Name)
							{
								continue;
							}
							flag = true;
						}
					}
				}
				if (!flag)
				{
					bool flag1 = true;
					// A node from a non-virtual folder entering another folder is cloned and the
					// original stays; all other moves relocate the node.
					if (hV != parent && !parent.Virtual)
					{
						flag1 = false;
					}
					if (flag1)
					{
						this.cxt.MoveTo(source, target);
					}
					else
					{
						// Passed to Clone as true only when the first neighbour was named and the
						// second was not.
						bool flag2 = aboveSet && !belowSet;
						this.cxt.Clone(source, target, flag2);
					}
					this.cxt.RecalcMaxWidth();
					this.cxt.Refresh();
					this.cxt.OnIndexChange();
					TileNode hV1 = source.Parent;
					TileNode parent1 = target.Parent;
					LicensingProduct tag = hV1.Tag as LicensingProduct;
					// Folders are found by the name of the LicensingProduct tag on the parent
					// tile. The item list is cleared and refilled in tile order, so folder order
					// matches the tree.
					Folder sourceFolder = group.GetFolder(tag.Name);
					if (null != sourceFolder)
					{
						sourceFolder.Items.Clear();
						using (List<TileNode>.Enumerator enumerator1 = hV1.Nodes.GetEnumerator())
						{
							while (enumerator1.MoveNext())
							{
								TileNode current = enumerator1.Current;
								PresetItem preset = current.Tag as PresetItem;
								FolderItem sZ = new FolderItem(current.Name, string.Empty, preset.PresetID, sourceFolder.ProductID)
								{
									Tag = preset
								};
								sourceFolder.Items.Add(sZ);
							}
						}
					}
					LicensingProduct lC = parent1.Tag as LicensingProduct;
					Folder folder = group.GetFolder(lC.Name);
					if (null != folder)
					{
						folder.Items.Clear();
						using (List<TileNode>.Enumerator enumerator2 = parent1.Nodes.GetEnumerator())
						{
							while (enumerator2.MoveNext())
							{
								TileNode hV2 = enumerator2.Current;
								PresetItem tag1 = hV2.Tag as PresetItem;
								FolderItem sZ1 = new FolderItem(hV2.Name, string.Empty, tag1.PresetID, folder.ProductID)
								{
									Tag = tag1
								};
								folder.Items.Add(sZ1);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// A non-product target is swapped for its parent, so a group always trades places with a
		/// group-level tile. Afterwards, group.Folders is rebuilt in the order of the top-level
		/// tiles. Each tile's ProductID pulls its first matching folder, and folders that match no
		/// tile are left out.
		/// </summary>
		private void MoveGroup(TileNode source, TileNode target)
		{
			if (!target.IsProduct)
			{
				if (null != target.Parent)
				{
					target = target.Parent;
				}
			}
			this.cxt.Replace(source, target);
			this.cxt.RecalcMaxWidth();
			this.cxt.Refresh();
			this.cxt.OnIndexChange();
			this.cxt.EnsureVisible(source);
			FolderGroup group = FolderRepository.Instance.GetGroup(FolderType.Voice);
			List<Folder> ordered = new List<Folder>();
			foreach (TileNode item in this.cxt.NativeItems)
			{
				LicensingProduct tag = item.Tag as LicensingProduct;
				foreach (Folder folder in group.Folders)
				{
					if (folder.ProductID != tag.ProductID)
					{
						continue;
					}
					ordered.Add(folder);
					break;
				}
			}
			group.Folders.Clear();
			group.Folders.AddRange(ordered);
		}

		private void YY(object sender, MouseEventArgs e)
		{
			this.mouseDown = true;
			this.dragNode = this.cxt.GetItemByPosition(e.X, e.Y);
			this.dragStart = new Point(e.X, e.Y);
		}

		/// <summary>
		/// Product tiles are ignored. With the button up in organize mode, hovering selects the
		/// tile. With the button down on the same tile, a drag starts once horizontal plus vertical
		/// movement exceeds 10: 6 and 5 gives 11 and starts a drag, while 5 and 5 does not.
		/// </summary>
		private void SY(object sender, MouseEventArgs e)
		{
			TileNode hV = this.cxt.GetItemByPosition(e.X, e.Y);
			if (null != hV)
			{
				if (!hV.IsProduct)
				{
					if (!this.mouseDown)
					{
						if (this.organizing)
						{
							hV.Selected = true;
							this.cxt.Invalidate();
						}
					}
					else if (this.organizing && null != this.dragNode && this.dragNode == hV)
					{
						int num = Math.Abs(e.X - this.dragStart.X);
						int num1 = Math.Abs(e.Y - this.dragStart.Y);
						if (num + num1 > 10)
						{
							this.DoDragDrop(this.dragNode, DragDropEffects.Move);
						}
					}
				}
			}
		}

		private void PY(object sender, MouseEventArgs e)
		{
			this.dragNode = null;
			this.mouseDown = false;
			this.dragStart = Point.Empty;
		}

		/// <summary>
		/// A single button with three states: start organizing; create the folder while the second
		/// tile view is visible; otherwise end organizing and save.
		/// </summary>
		private void SY(object sender, EventArgs e)
		{
			if (!this.organizing)
			{
				this.BeginOrganize();
				return;
			}
			if (this.cxu.Visible)
			{
				this.CreateFolder();
				return;
			}
			this.EndOrganize(false);
		}

		private void BeginOrganize()
		{
			this.organizing = true;
			this.cye.Visible = true;
			this.cyf.ForeColor = Color.Red;
			this.cxt.IsEdit = true;
			this.cxy.Visible = false;
			this.cyj.Visible = false;
			this.cxq.Visible = false;
			this.cxr.Visible = false;
			this.cyk.Visible = false;
		}

		/// <summary>
		/// Restores the controls hidden by BeginOrganize and saves the repository unless skipSave
		/// is set; both callers in this file pass false.
		/// </summary>
		private void EndOrganize(bool skipSave)
		{
			this.HideNewFolderPanel();
			this.organizing = false;
			this.cyf.Enabled = true;
			this.cye.Visible = false;
			this.cyf.ForeColor = Color.Silver;
			this.cxt.IsEdit = false;
			this.cxy.Visible = true;
			this.cyj.Visible = true;
			this.cxq.Visible = true;
			this.cxr.Visible = true;
			this.cyk.Visible = true;
			if (!skipSave)
			{
				FolderRepository.Instance.Save();
			}
		}

		/// <summary>
		/// When the second tile view is hidden, a name is prompted for, and on OK it goes into the
		/// name box and the panel opens. When it is visible, this acts as Cancel and closes the
		/// panel.
		/// </summary>
		private void PY(object sender, EventArgs e)
		{
			if (!this.cxu.Visible)
			{
				NamePromptDialog nameDialog = new NamePromptDialog();
				if (DialogResult.OK == nameDialog.ShowDialog(this))
				{
					this.cxw.Text = nameDialog.MY;
					this.ShowNewFolderPanel();
					return;
				}
			}
			else
			{
				this.HideNewFolderPanel();
			}
		}

		private void KY(object sender, DragEventArgs e)
		{
		}

		private void NY(object sender, DragEventArgs e)
		{
			if (this.organizing)
			{
				e.Effect = DragDropEffects.Move;
			}
		}

		/// <summary>
		/// Dropped tiles are copied as parentless custom virtual tiles that share the original's
		/// tag. Dropping the same tile twice adds it twice.
		/// </summary>
		private void EY(object sender, DragEventArgs e)
		{
			if (this.organizing)
			{
				TileNode data = (TileNode)e.Data.GetData(typeof(TileNode));
				if (null != data)
				{
					TileNode hV = new TileNode(null, data.Name, false)
					{
						DisplayName = data.DisplayName,
						BoardImage = data.BoardImage,
						Loaded = data.Loaded,
						Custom = true,
						Virtual = true,
						Tag = data.Tag
					};
					this.cxu.NativeItems.Add(hV);
					this.cxu.RecalcMaxWidth();
					this.cxu.Refresh();
					this.UpdateFinishButton();
				}
			}
		}

		private void SY(object sender, TileNode node)
		{
			this.cxu.NativeItems.Remove(node);
			this.cxu.RecalcMaxWidth();
			this.cxu.Refresh();
		}

		/// <summary>
		/// Needs at least one collected tile and a name that matches no top-level tile, compared in
		/// lower case. The new ID is a fresh GUID hash made non-negative. Under default unchecked
		/// arithmetic, negating int.MinValue leaves it negative. Each collected preset is cloned
		/// with ParentID set to that ID. Then the tree is refilled, organize mode ends with a save,
		/// and the filter text is cleared.
		/// </summary>
		private void CreateFolder()
		{
			if (this.cxu.NativeItems.Count > 0)
			{
				bool flag = false;
				using (List<TileNode>.Enumerator enumerator = this.cxt.NativeItems.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						if (enumerator.Current.Name.ToLower() != this.cxw.Text.ToLower())
						{
							continue;
						}
						flag = true;
					}
				}
				if (!flag)
				{
					Guid guid = Guid.NewGuid();
					int hashCode = guid.GetHashCode();
					if (hashCode < 0)
					{
						hashCode = -hashCode;
					}
					LicensingProduct pack = new LicensingProduct(this.cxw.Text, hashCode);
					FolderGroup group = FolderRepository.Instance.GetGroup(FolderType.Voice);
					Folder folder = new Folder(pack.Name, hashCode)
					{
						StandardPack = false,
						Tag = pack
					};
					using (List<TileNode>.Enumerator enumerator = this.cxu.NativeItems.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							TileNode node = enumerator.Current;
							PresetItem copy = (node.Tag as PresetItem).Clone();
							copy.ParentID = hashCode;
							FolderItem sZ = new FolderItem(node.Name, string.Empty, copy.PresetID, hashCode)
							{
								Tag = copy
							};
							folder.Items.Add(sZ);
						}
					}
					group.Folders.Add(folder);
					this.cxu.NativeItems.Clear();
					PresetContainer.Instance.FillTree(this.cxt, "");
					this.cxt.RecalcMaxWidth();
					this.cxt.Refresh();
					this.EndOrganize(false);
					this.cxr.Text = string.Empty;
					return;
				}
				MessageBoxForm.UN(this, string.Format(MorphVOXPro.MyResources.NAME_TAKEN, this.cxw.Text), MorphVOXPro.MyResources.NAME_TAKEN_TITLE);
			}
		}

		private void HideNewFolderPanel()
		{
			this.cxv.Visible = false;
			// Worked before the panel moves so that the tree keeps its bottom edge: tree bottom
			// 500 and panel top 60 give top 60 and height 440.
			int bottom = this.cxt.Bottom - this.cxv.Top;
			this.cxu.NativeItems.Clear();
			this.cxu.RecalcMaxWidth();
			this.cxw.Text = string.Empty;
			this.cxt.Top = this.cxv.Top;
			this.cxt.Height = bottom;
			this.cye.Text = MorphVOXPro.MyResources.NEW_FOLDER;
			this.cyf.Enabled = true;
			this.cyf.Text = MorphVOXPro.MyResources.ORGANIZE;
			this.cyf.ForeColor = Color.Red;
			this.cyf.BackColor = Color.FromArgb(20, 20, 20);
		}

		private void ShowNewFolderPanel()
		{
			this.cxv.Visible = true;
			// Places the tree 8 pixels below the panel and keeps its bottom edge: panel bottom 200
			// and tree bottom 500 give top 208 and height 292.
			int top = this.cxv.Bottom + 8;
			int num = this.cxt.Bottom - top;
			this.cxt.Top = top;
			this.cxt.Height = num;
			this.cyf.ForeColor = Color.White;
			this.cye.Text = MorphVOXPro.MyResources.CANCEL;
			this.cyf.Text = MorphVOXPro.MyResources.FINISH;
			this.UpdateFinishButton();
		}

		private void KY(object sender, EventArgs e)
		{
			this.UpdateFinishButton();
		}

		/// <summary>
		/// While the collection view is visible, Finish is enabled and green only with a non-empty
		/// name and at least one tile; otherwise it is silver and disabled. When the view is
		/// hidden, Finish is always enabled.
		/// </summary>
		private void UpdateFinishButton()
		{
			if (this.cxu.Visible)
			{
				this.cyf.Enabled = this.CanFinish();
				if (this.cyf.Enabled)
				{
					this.cyf.BackColor = Color.DarkGreen;
					return;
				}
				this.cyf.BackColor = Color.Silver;
				return;
			}
			this.cyf.Enabled = true;
		}

		private bool CanFinish()
		{
			bool flag = true;
			if (this.cxw.Text == string.Empty)
			{
				flag = false;
			}
			if (flag)
			{
				if (this.cxu.NativeItems.Count == 0)
				{
					flag = false;
				}
			}
			return flag;
		}

		public void WY()
		{
			this.LoadLearningProfiles();
		}

		/// <summary>
		/// Titles are added in settings order, and the last one equal to the preferred profile is
		/// selected; with no match, the first is selected. An extra entry is always appended at the
		/// end. With null profiles, the list holds only that entry, at index 0.
		/// </summary>
		private void LoadLearningProfiles()
		{
			this.loadingProfiles = true;
			this.cyj.YY.Clear();
			if (LearningSettings.Instance.Profiles != null)
			{
				foreach (LearningProfile learningProfile in LearningSettings.Instance.Profiles)
				{
					this.cyj.YY.Add(learningProfile.Title);
					if (learningProfile.Title != AppPreferences.Instance.VoiceProfile)
					{
						continue;
					}
					this.cyj.SelectedIndex = this.cyj.YY.Count - 1;
				}
				if (this.cyj.YY.Count > 0)
				{
					if (this.cyj.SelectedIndex < 0)
					{
						this.cyj.SelectedIndex = 0;
					}
				}
			}

			int num = this.cyj.YY.Add(string.Concat(MorphVOXPro.MyResources.NEW_VOICE_PROFILE, SJ.MY(6860)));
			if (this.cyj.SelectedIndex == -1)
			{
				this.cyj.SelectedIndex = 0;
			}
			this.loadingProfiles = false;
		}

		private void NY(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Ignored while loading. A title that names a stored profile raises DE with that title;
		/// any other selection, including the appended entry, raises ME(true).
		/// </summary>
		private void EY(object sender, EventArgs e)
		{
			if (!this.loadingProfiles)
			{
				string title = this.cyj.SY as string;
				LearningProfile profile = LearningSettings.Instance.GetProfile(title);
				if (null != profile)
				{
					EventHub.Instance.RaiseDE(this, title);
					return;
				}
				EventHub.Instance.RaiseME(this, true);
			}
		}

		/// <summary>
		/// Only preset tiles open the menu. Item 1 shows when the preset is loaded; items 2 and 3
		/// show when it is loaded and its ProductID is not 1.
		/// </summary>
		private void YY(object sender, TileNode node, Point location)
		{
			this.contextNode = node;
			if (node.Tag is PresetItem)
			{
				PresetItem tag = node.Tag as PresetItem;
				this.cxz.Items[1].Visible = tag.Loaded;
				this.cxz.Items[2].Visible = tag.Loaded && 1 != tag.ProductID;
				this.cxz.Items[3].Visible = tag.Loaded && 1 != tag.ProductID;
				this.cxz.Show(this.cxt, location);
			}
		}

		private void HY(object sender, EventArgs e)
		{
			this.ShowPresetDetails(this.contextNode.Tag as PresetItem, this.contextNode.BoardImage);
		}

		/// <summary>
		/// Refills the tree using the text box as the filter.
		/// </summary>
		private void LY(object sender, EventArgs e)
		{
			PresetContainer.Instance.FillTree(this.cxt, this.cxr.Text);
			this.cxt.RecalcMaxWidth();
			this.cxt.Refresh();
		}

		/// <summary>
		/// Works on the last-used preset. If it is not owned, the user is asked and may be shown
		/// its details. Otherwise the controller returns a GUID, the page is rebuilt, and a
		/// non-empty GUID scrolls to that preset.
		/// </summary>
		private void WY(object sender, EventArgs e)
		{
			PresetItem current = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
			if (null != current)
			{
				if (!this.IsPresetOwned(current))
				{
					if (DialogResult.Yes == MessageBoxForm.UN(this, string.Format(MorphVOXPro.MyResources.MUST_PURCHASE, current.GetLocalizedName()), MorphVOXPro.MyResources.MUST_PURCHASE_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
					{
						Image boardImage = null;
						TileNode hV = this.FindPresetNode(current);
						if (null != hV)
						{
							boardImage = hV.BoardImage;
						}
						this.ShowPresetDetails(current, boardImage);
					}
				}
				else
				{
					Guid empty = this.controller.MY(default(ZalriDor.MorphVOXPro.RenderSettings));
					this.MY();
					if (empty != Guid.Empty)
					{
						current = PresetContainer.Instance.GetPreset(empty);
						if (null != current)
						{
							this.YY(current);
						}
					}
				}
			}
		}

		/// <summary>
		/// A library needing neither a certificate nor a purchase counts as owned. Otherwise a
		/// Purchased status is checked first, then the controller's check for the pack.
		/// </summary>
		private bool IsPresetOwned(PresetItem preset)
		{
			bool flag = false;
			LicensingProduct pack = PresetContainer.Instance.GetLibrary(preset);
			if (pack.RequiresCertificate || pack.RequiresPurchase)
			{
				if (NSY.MY(pack.ProductID).Status == PSY.Purchased)
				{
					flag = true;
				}
				if (!flag)
				{
					flag = this.controller.MY(pack);
				}
			}
			else
			{
				flag = true;
			}
			return flag;
		}

		private void CY(object sender, EventArgs e)
		{
			this.controller.QY();
		}

		private void RY(object sender, EventArgs e)
		{
			EventHub.Instance.RaiseLE();
		}

		private void TY(object sender, EventArgs e)
		{
			EventHub.Instance.RaiseXH();
		}

		/// <summary>
		/// ProductID -1 uninstalls that single preset, ProductID 1 does nothing, and any other ID
		/// uninstalls its whole pack. Each path needs a Yes and then rebuilds the page.
		/// </summary>
		private void BY(object sender, EventArgs e)
		{
			PresetItem tag = this.contextNode.Tag as PresetItem;
			if (null != tag)
			{
				if (-1 == tag.ProductID)
				{
					string str = string.Format(MorphVOXPro.MyResources.DELETE_ITEM, tag.GetLocalizedName());
					if (DialogResult.Yes == MessageBoxForm.UN(this, str, MorphVOXPro.MyResources.DELETE_ITEM_TITLE, MessageBoxButtons.YesNo))
					{
						ProductInstaller.UN(UninstallKind.NN, tag.ProductID, tag.PresetName, tag.PresetFile);
						this.MY();
						return;
					}
				}
				else if (1 != tag.ProductID)
				{
					LicensingProduct pack = PresetContainer.Instance.GetLibrary(tag);
					if (null != pack)
					{
						string str1 = string.Format(MorphVOXPro.MyResources.DELETE_PACK, pack.GetName());
						if (DialogResult.Yes == MessageBoxForm.UN(this, str1, MorphVOXPro.MyResources.DELETE_PACK_TITLE, MessageBoxButtons.YesNo))
						{
							ProductInstaller.UN(UninstallKind.NN, pack.ProductID, pack.Name, pack.PackFile);
							this.MY();
						}
					}
				}
			}
		}

		private void RY(TileNode source, TileNode target)
		{
			this.MoveGroup(source, target);
		}

		/// <summary>
		/// Disposes the component container only when called with disposing true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && null != this.cxp)
			{
				this.cxp.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
