/*
 * Settings dialog for a Tekla Structures plugin, built on PluginFormBase. The constructor builds
 * and localizes the controls, shows a version string, and fills comboModels with .CFG file names
 * found in the model's attributes folder and in the folders named by the XS_FIRM, XS_FIRM_DEFAULT
 * and XS_USER advanced options. Button handlers pass through to the base class's Apply, Modify,
 * Get and ToggleSelection. Catalog handlers copy a chosen profile or material into a text box and
 * its bound attribute. Combo handlers enable control groups by selected index and swap the image
 * lists of dependent combos, and a one-shot timer repeats that sync and fills in blank dimension
 * fields.
 */
using cs_net_lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CS_Trimming_steel_Net_m036.Properties;
using Tekla.Structures;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Model;

namespace CS_Trimming_steel_Net_m036
{
	public partial class CSTrimmingsteelNetm036Form : PluginFormBase
	{
		private CSLocalization localization;
		private IContainer components;
		private TableLayoutPanel topPanel;
		private SaveLoad saveLoad;
		private TableLayoutPanel buttonPanel;
		private OkApplyModifyGetOnOffCancel okApplyCancel;
		private HelpProvider helpProvider;
		private TabControl tabControl;
		private TabPage tabGeneral;
		private TextBox textGeneralNote;
		private TabPage tabProfiles;
		private Label labelGeneralTitle;
		private Label labelGeneralUnit;
		private PictureBox pictureGeneralLogo;
		private CheckBox checkGeneralFlag;
		private Label labelGeneralNote;
		private TabPage tabMaterials;
		private ProfileCatalog profileCatalogMain;
		private CheckBox checkProfileEnabled;
		private TextBox textProfileValue;
		private Label labelProfileUnit;
		private Label labelProfileCaption;
		private TextBox textProfileLength;
		private CheckBox checkProfileLength;
		private TextBox textProfileWidth;
		private CheckBox checkProfileWidth;
		private CheckBox checkProfileHeight;
		private TextBox textMaterialValue;
		private Label labelMaterialA;
		private Label labelMaterialB;
		private Label labelMaterialC;
		private MaterialCatalog materialCatalogMain;
		private Label labelMaterialD;
		private TextBox textMaterialD;
		private TextBox textMaterialE;
		private TextBox textMaterialF;
		private CheckBox checkMaterialA;
		private CheckBox checkMaterialB;
		private CheckBox checkMaterialC;
		private Label labelMaterialE;
		private Label labelMaterialF;
		private Label labelMaterialG;
		private TextBox textMaterialG;
		private CheckBox checkMaterialD;
		private TextBox textMaterialH;
		private CheckBox checkMaterialE;
		private TextBox textMaterialI;
		private TextBox textMaterialJ;
		private TextBox textMaterialK;
		private CheckBox checkMaterialF;
		private CheckBox checkMaterialG;
		private CheckBox checkMaterialH;
		private MaterialCatalog materialCatalogSecond;
		private TextBox textSecondMaterialValue;
		private CheckBox checkSecondMaterialA;
		private TextBox textSecondMaterialB;
		private CheckBox checkSecondMaterialB;
		private TextBox textSecondMaterialC;
		private CheckBox checkSecondMaterialC;
		private ProfileCatalog profileCatalogSecond;
		private CheckBox checkSecondProfileA;
		private TextBox textSecondProfileValue;
		private TextBox textSecondProfileB;
		private CheckBox checkSecondProfileB;
		private TextBox textSecondProfileC;
		private CheckBox checkSecondProfileC;
		private Label labelSecondProfileD;
		private TabPage tabOptions;
		private CheckBox checkOptionA;
		private CheckBox checkOptionB;
		private ImageListComboBox imageComboOptionA;
		private ImageList imageListOptionA;
		private ImageListComboBox imageComboOptionB;
		private ImageList imageListOptionB;
		private CheckBox checkOptionC;
		private CheckBox checkOptionD;
		private TextBox textOptionA;
		private TextBox textOptionB;
		private ImageListComboBox imageComboOptionC;
		private ImageList imageListOptionC;
		private ImageListComboBox imageComboOptionD;
		private ImageListComboBox imageComboOptionE;
		private ImageList imageListOptionE;
		private ImageListComboBox imageComboOptionF;
		private ComboBox comboOptionA;
		private Label labelOptionA;
		private CheckBox checkOptionE;
		private CheckBox checkOptionF;
		private TextBox textOptionC;
		private Label labelOptionB;
		private CheckBox checkOptionG;
		private TextBox textOptionD;
		private Label labelOptionC;
		private CheckBox checkOptionH;
		private TextBox textOptionE;
		private Label labelOptionD;
		private CheckBox checkOptionI;
		private ComboBox comboOptionB;
		private Label labelOptionE;
		private CheckBox checkOptionJ;
		private Label labelOptionF;
		private TextBox textOptionF;
		private Label labelOptionG;
		private Label labelOptionH;
		private CheckBox checkOptionK;
		private CheckBox checkOptionL;
		private TextBox textOptionG;
		private TextBox textOptionH;
		private Label labelOptionI;
		private Label labelOptionJ;
		private CheckBox checkOptionM;
		private CheckBox checkOptionN;
		private Label labelOptionK;
		private CheckBox checkOptionO;
		private CheckBox checkOptionP;
		private Label labelOptionL;
		private CheckBox checkOptionQ;
		private CheckBox checkOptionR;
		private TextBox textOptionI;
		private TextBox textOptionJ;
		private Label labelOptionM;
		private CheckBox checkOptionS;
		private Label labelOptionN;
		private CheckBox checkOptionT;
		private CheckBox checkOptionU;
		private TextBox textOptionK;
		private CheckBox checkOptionV;
		private Label labelOptionO;
		private TextBox textOptionL;
		private ImageListComboBox imageComboOptionG;
		private ImageList imageListOptionG;
		private ImageListComboBox imageComboOptionH;
		private TabPage tabDisplay;
		private CheckBox checkDisplayA;
		private TextBox textDisplayA;
		private Label labelDisplayA;
		private Label labelDisplayB;
		private Label labelVersion;
		private CheckBox checkDisplayB;
		private ComboBox comboDisplayA;
		private Label labelDisplayC;
		/// <summary>
		/// Started by StartRefreshTimer and GetAndRefresh. The tick handler stops it before doing
		/// any work, so each start gives exactly one refresh pass.
		/// </summary>
		private System.Windows.Forms.Timer refreshTimer;
		private TabPage tabExtra;
		private CheckBox checkExtraA;
		private CheckBox checkExtraB;
		private TextBox textExtraA;
		private TextBox textExtraB;
		private PictureBox pictureExtraA;
		private Label labelExtraA;
		private CheckBox checkExtraC;
		/// <summary>
		/// Holds "NONE" first, then the sorted .CFG base names from LoadModelNames with duplicates
		/// removed.
		/// </summary>
		private ComboBox comboModels;
		private Label labelExtraB;
		private CheckBox checkExtraD;
		private TextBox textExtraC;
		private Label labelExtraC;
		private CheckBox checkExtraE;
		private TextBox textExtraD;
		private PictureBox pictureExtraB;
		private ProfileCatalog profileCatalogThird;
		private CheckBox checkExtraF;
		private TextBox textThirdProfileValue;
		private Label labelExtraD;
		private Label labelExtraE;
		private CheckBox checkExtraG;
		private ImageListComboBox imageComboExtraA;
		private ImageList imageListExtraA;
		private TextBox textExtraE;
		private CheckBox checkExtraH;
		private TextBox textExtraF;
		private CheckBox checkExtraI;
		private CheckBox checkExtraJ;
		private ImageListComboBox imageComboExtraB;
		private ImageList imageListExtraB;
		private TabPage tabLayers;
		private ImageListComboBox imageComboLayerA;
		private ImageList imageListLayerA;
		private TextBox textLayerA;
		private CheckBox checkLayerA;
		private TextBox textLayerB;
		private CheckBox checkLayerB;
		private TextBox textLayerC;
		private CheckBox checkLayerC;
		private TextBox textLayerD;
		private CheckBox checkLayerD;
		private Label labelLayerA;
		private PictureBox pictureLayerA;
		private TextBox textLayerE;
		private CheckBox checkLayerE;
		private TextBox textLayerF;
		private CheckBox checkLayerF;
		private TextBox textLayerG;
		private CheckBox checkLayerG;
		private TextBox textLayerH;
		private CheckBox checkLayerH;
		private Label labelLayerB;
		private TextBox textLayerI;
		private TextBox textLayerJ;
		private CheckBox checkLayerI;
		private Label labelLayerC;
		private PictureBox pictureLayerB;
		private CheckBox checkLayerJ;
		private TextBox textLayerK;
		private CheckBox checkLayerK;
		private TextBox textLayerL;
		private CheckBox checkLayerL;
		private CheckBox checkLayerM;
		private CheckBox checkLayerN;
		private ImageListComboBox imageComboLayerB;
		private ImageList imageListLayerB;
		private Label labelLayerD;
		private TextBox textLayerM;
		private CheckBox checkLayerO;
		private TextBox textLayerN;
		private CheckBox checkLayerP;
		private Label labelLayerE;
		private TextBox textLayerO;
		private CheckBox checkLayerQ;
		private TextBox textLayerP;
		private CheckBox checkLayerR;
		private PictureBox pictureLayerC;
		private CheckBox checkLayerS;
		private ComboBox comboLayerA;
		private CheckBox checkLayerT;
		private ComboBox comboLayerB;
		private TextBox textLayerQ;
		private TextBox textLayerR;
		private CheckBox checkLayerU;
		private CheckBox checkLayerV;
		private CheckBox checkLayerW;
		private ImageListComboBox imageComboLayerC;
		/// <summary>
		/// imageComboLayerC shows either imageListLayerC or imageListLayerE, and imageComboLayerD
		/// shows either imageListLayerD or imageListLayerF. UpdateImageLists makes the choice.
		/// </summary>
		private ImageList imageListLayerC;
		private ImageList imageListLayerD;
		private CheckBox checkLayerX;
		private ImageListComboBox imageComboLayerD;
		private ImageList imageListLayerE;
		private ImageList imageListLayerF;

		public CSTrimmingsteelNetm036Form()
		{
			// Must run first, because every later step reads or changes controls that it creates.
			this.InitializeComponent();
			new UIPosition(this, true);
			new UIHelp(this, this.helpProvider, this.saveLoad, EmbeddedStringTable.GetString(20070));
			this.localization = new CSLocalization(EmbeddedStringTable.GetString(20065));
			// Localization can only act on controls that InitializeComponent has already created.
			this.localization.Localize(this);
			this.labelVersion.Text = Constants.GetProtectedVersion();
			// Fills comboModels and leaves "NONE" selected.
			this.LoadModelNames();
		}

		private void StartRefreshTimer(object sender, EventArgs e)
		{
			this.refreshTimer.Start();
		}

		private void HandleTabKeyPress(object sender, KeyPressEventArgs e)
		{
			// Only a tab character moves focus. The arguments move forward among tab-stop
			// controls, include nested containers, and wrap from the last control to the first.
			if (e.KeyChar == '\t')
			{
				base.SelectNextControl(base.ActiveControl, true, true, true, true);
			}
		}

		private void ApplyAndClose(object sender, EventArgs e)
		{
			// Apply runs while the form is still open, so the control values are read before Close
			// tears the form down.
			this.Apply();
			base.Close();
		}

		private void ApplyOnly(object sender, EventArgs e)
		{
			this.Apply();
		}

		private void ModifyOnly(object sender, EventArgs e)
		{
			this.Modify();
		}

		private void GetAndRefresh(object sender, EventArgs e)
		{
			// Get loads attribute values into the controls. The recalculation and image-list sync
			// run later, on the timer tick, rather than inside this handler.
			base.Get();
			this.refreshTimer.Start();
		}

		private void ToggleSelectionClick(object sender, EventArgs e)
		{
			base.ToggleSelection();
		}

		private void CancelAndClose(object sender, EventArgs e)
		{
			base.Close();
		}

		private void ShowSelectedProfile(object sender, EventArgs e)
		{
			// The text box shows the selection and SetAttributeValue stores it in the bound
			// attribute. Setting only the text could leave the stored value stale. The next four
			// handlers follow the same pattern for the other catalogs.
			this.textProfileValue.Text = this.profileCatalogMain.SelectedProfile;
			base.SetAttributeValue(this.textProfileValue, this.profileCatalogMain.SelectedProfile);
		}

		private void ShowSelectedMaterial(object sender, EventArgs e)
		{
			this.textMaterialValue.Text = this.materialCatalogMain.SelectedMaterial;
			base.SetAttributeValue(this.textMaterialValue, this.materialCatalogMain.SelectedMaterial);
		}

		private void ShowSecondProfile(object sender, EventArgs e)
		{
			this.textSecondProfileValue.Text = this.profileCatalogSecond.SelectedProfile;
			base.SetAttributeValue(this.textSecondProfileValue, this.profileCatalogSecond.SelectedProfile);
		}

		private void ShowThirdProfile(object sender, EventArgs e)
		{
			this.textThirdProfileValue.Text = this.profileCatalogThird.SelectedProfile;
			base.SetAttributeValue(this.textThirdProfileValue, this.profileCatalogThird.SelectedProfile);
		}

		private void ShowSecondMaterial(object sender, EventArgs e)
		{
			this.textSecondMaterialValue.Text = this.materialCatalogSecond.SelectedMaterial;
			base.SetAttributeValue(this.textSecondMaterialValue, this.materialCatalogSecond.SelectedMaterial);
		}

		private void UpdateDependentControls(object sender, EventArgs e)
		{
			// Index 0 enables both textDisplayA and checkDisplayA. Any other index, including -1
			// for no selection, disables both.
			int selectedIndex = this.comboDisplayA.SelectedIndex;
			if (selectedIndex != 0)
			{
				this.textDisplayA.Enabled = false;
			}
			else
			{
				this.textDisplayA.Enabled = true;
				this.checkDisplayA.Enabled = true;
				return;
			}
			this.checkDisplayA.Enabled = false;
		}

		private void RecalculateDimensions()
		{
			double valueLayerJ = base.GetAttributeValue<double>(this.textLayerJ);
			double valueLayerI = base.GetAttributeValue<double>(this.textLayerI);
			double valueLayerG = base.GetAttributeValue<double>(this.textLayerG);
			if (Compare.EQ(valueLayerJ, Constants.DEF) && Compare.NE(valueLayerI, Constants.DEF))
			{
				this.textLayerJ.Text = valueLayerI.ToString();
				// The attribute is updated too, so that it matches the text just written.
				base.SetAttributeValue(this.textLayerJ, this.textLayerJ.Text);
			}
			else if (Compare.EQ(valueLayerI, Constants.DEF) && Compare.NE(valueLayerJ, Constants.DEF))
			{
				this.textLayerI.Text = valueLayerJ.ToString();
				base.SetAttributeValue(this.textLayerI, this.textLayerI.Text);
			}
			if (Compare.EQ(valueLayerG, Constants.DEF))
			{
				this.textLayerG.Text = 0.0.ToString();
				base.SetAttributeValue(this.textLayerG, this.textLayerG.Text);
			}
		}

		private void OnRefreshTimerTick(object sender, EventArgs e)
		{
			// Stopping first keeps the timer from firing again while the handler runs.
			this.refreshTimer.Stop();
			this.RecalculateDimensions();
			// Both combos are resynced because Get may have changed both imageComboLayerA and
			// imageComboLayerB.
			this.UpdateImageLists(true, true);
		}

		private void LoadModelNames()
		{
			string firmFolders = string.Empty;
			string firmDefaultFolders = string.Empty;
			string userFolders = string.Empty;
			// Each option holds a semicolon-separated folder list. An empty option splits into one
			// empty string, and reading that folder fails inside CollectUniqueNames without
			// effect.
			TeklaStructuresSettings.GetAdvancedOption("XS_FIRM", ref firmFolders);
			TeklaStructuresSettings.GetAdvancedOption("XS_FIRM_DEFAULT", ref firmDefaultFolders);
			TeklaStructuresSettings.GetAdvancedOption("XS_USER", ref userFolders);
			Model model = new Model();
			// The model's attributes folder is listed alongside the configured folders.
			List<string> folders = new List<string>
			{
				model.GetInfo().ModelPath + "\\attributes"
			};
			folders.AddRange(firmFolders.Split(';'));
			folders.AddRange(firmDefaultFolders.Split(';'));
			folders.AddRange(userFolders.Split(';'));
			this.comboModels.Items.Clear();
			// "NONE" is added first and removed from the collected names below. It therefore
			// appears exactly once, at the top, even if a NONE.cfg file exists.
			this.comboModels.Items.Add("NONE");
			List<string> names = this.CollectUniqueNames(folders, model);
			// Remove drops only the first match, which is enough because CollectUniqueNames
			// returns each name once.
			names.Remove("NONE");
			this.comboModels.Items.AddRange(names.ToArray());
			this.SelectModelName("NONE");
		}

		/// <summary>
		/// Tries to select the given name. If that assignment throws, it falls back to "NONE", and
		/// a failure of the fallback is ignored.
		/// </summary>
		private void SelectModelName(string name)
		{
			try
			{
				this.comboModels.SelectedItem = name;
			}
			catch
			{
				try
				{
					this.comboModels.SelectedItem = "NONE";
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Returns the sorted, de-duplicated base names of the .CFG files in the given folders and
		/// in the model's attributes folder. The folders list passed in is sorted and trimmed in
		/// place.
		/// </summary>
		private List<string> CollectUniqueNames(List<string> folders, Model model)
		{
			List<string> names = new List<string>();
			// Sorting first lets duplicates be removed by comparing neighbours only; the wrap to
			// index 0 on the last item is skipped when the list has one entry because i equals
			// next.
			folders.Sort();
			for (int i = 0; i < folders.Count; i++)
			{
				int next = i + 1;
				if (next == folders.Count)
				{
					next = 0;
				}
				// After a removal, i steps back, so the same slot is compared again with its new
				// neighbour.
				if (folders[i] == folders[next] && i != next)
				{
					folders.RemoveAt(i);
					i--;
				}
			}
			foreach (string folder in folders)
			{
				// Errors are caught per folder, so a missing, empty or invalid path skips only
				// that folder.
				try
				{
					foreach (string file in Directory.GetFiles(folder))
					{
						// The extension is upper-cased, so ".cfg" and ".CFG" both match.
						if (Path.GetExtension(file).ToUpper() == ".CFG")
						{
							names.Add(Path.GetFileNameWithoutExtension(file));
						}
					}
				}
				catch
				{
				}
			}
			try
			{
				// This folder is already in the list, so its names may be added twice. The pass
				// below removes any such duplicate.
				foreach (string file in Directory.GetFiles(model.GetInfo().ModelPath + "\\attributes"))
				{
					if (Path.GetExtension(file).ToUpper() == ".CFG")
					{
						names.Add(Path.GetFileNameWithoutExtension(file));
					}
				}
			}
			catch
			{
			}
			names.Sort();
			// Same neighbour pass as above. Example: ["a","a","b"]. At i=0, "a" equals "a", so
			// index 0 is removed and i goes back to 0. "a" vs "b" does not match. At i=1, next
			// wraps to 0 and "b" vs "a" does not match. The result is ["a","b"].
			for (int i = 0; i < names.Count; i++)
			{
				int next = i + 1;
				if (next == names.Count)
				{
					next = 0;
				}
				if (names[i] == names[next] && i != next)
				{
					names.RemoveAt(i);
					i--;
				}
			}
			return names;
		}

		private void UpdateExtraControls(object sender, EventArgs e)
		{
			// Only index 1 enables the four dependent controls. Every other index, including -1,
			// disables them.
			bool enabled = this.imageComboExtraA.SelectedIndex == 1;
			this.textExtraE.Enabled = enabled;
			this.checkExtraH.Enabled = enabled;
			this.textExtraF.Enabled = enabled;
			this.checkExtraI.Enabled = enabled;
		}

		private void UpdateLayerControlsA(object sender, EventArgs e)
		{
			// The thresholds cascade, so a higher index enables fewer pairs. Above 0 enables L;
			// below 7 also enables N; below 5 also enables P; below 3 also enables O. Index 4
			// enables L, N and P. Index 7 enables only L. Index 0 enables none of them.
			bool flag = this.imageComboLayerA.SelectedIndex > 0;
			this.textLayerL.Enabled = flag;
			this.checkLayerL.Enabled = flag;
			flag &= (this.imageComboLayerA.SelectedIndex < 7);
			this.textLayerN.Enabled = flag;
			this.checkLayerP.Enabled = flag;
			flag &= (this.imageComboLayerA.SelectedIndex < 5);
			this.textLayerP.Enabled = flag;
			this.checkLayerR.Enabled = flag;
			flag &= (this.imageComboLayerA.SelectedIndex < 3);
			this.textLayerO.Enabled = flag;
			this.checkLayerQ.Enabled = flag;
			// Above index 4, the picture changes, comboLayerA and checkLayerS become available,
			// and the textLayerR/checkLayerV pair is disabled. At 4 or below, the reverse applies.
			// This split matches the threshold in UpdateImageLists.
			if (this.imageComboLayerA.SelectedIndex > 4)
			{
				this.pictureLayerC.Image = Resources.bcb;
				this.comboLayerA.Enabled = true;
				this.checkLayerS.Enabled = true;
				this.textLayerR.Enabled = false;
				this.checkLayerV.Enabled = false;
			}
			else
			{
				this.pictureLayerC.Image = Resources.bca;
				this.comboLayerA.Enabled = false;
				this.checkLayerS.Enabled = false;
				this.textLayerR.Enabled = true;
				this.checkLayerV.Enabled = true;
			}
			// Only imageComboLayerD's list depends on imageComboLayerA, so only the right side is
			// refreshed.
			this.UpdateImageLists(false, true);
		}

		private void UpdateLayerControlsB(object sender, EventArgs e)
		{
			// Mirrors UpdateLayerControlsA for imageComboLayerB, using the same cascading
			// thresholds on its own controls.
			bool flag = this.imageComboLayerB.SelectedIndex > 0;
			this.textLayerK.Enabled = flag;
			this.checkLayerK.Enabled = flag;
			flag &= (this.imageComboLayerB.SelectedIndex < 7);
			this.textLayerH.Enabled = flag;
			this.checkLayerH.Enabled = flag;
			flag &= (this.imageComboLayerB.SelectedIndex < 5);
			this.textLayerF.Enabled = flag;
			this.checkLayerF.Enabled = flag;
			flag &= (this.imageComboLayerB.SelectedIndex < 3);
			this.textLayerE.Enabled = flag;
			this.checkLayerE.Enabled = flag;
			if (this.imageComboLayerB.SelectedIndex > 4)
			{
				this.pictureLayerB.Image = Resources.bcd;
				this.comboLayerB.Enabled = true;
				this.checkLayerT.Enabled = true;
				this.textLayerQ.Enabled = false;
				this.checkLayerU.Enabled = false;
			}
			else
			{
				this.pictureLayerB.Image = Resources.bcc;
				this.comboLayerB.Enabled = false;
				this.checkLayerT.Enabled = false;
				this.textLayerQ.Enabled = true;
				this.checkLayerU.Enabled = true;
			}
			// Only imageComboLayerC's list depends on imageComboLayerB, so only the left side is
			// refreshed.
			this.UpdateImageLists(true, false);
		}

		/// <summary>
		/// Sets each drop-down on the inner ComboBox at Controls[0] to three image heights plus 2
		/// pixels. With 32-pixel images, that gives 98.
		/// </summary>
		private void AdjustDropDownHeights(object sender, EventArgs e)
		{
			(this.imageComboLayerB.Controls[0] as ComboBox).DropDownHeight = this.imageListLayerB.ImageSize.Height * 3 + 2;
			(this.imageComboLayerA.Controls[0] as ComboBox).DropDownHeight = this.imageListLayerA.ImageSize.Height * 3 + 2;
		}

		/// <summary>
		/// Each selected index is read before the ImageList is replaced and written back
		/// afterwards, so the chosen entry is kept across the swap. Indices up to 4 on the driving
		/// combo pick the first list, and higher indices pick the alternate list.
		/// </summary>
		private void UpdateImageLists(bool Left = true, bool Right = true)
		{
			int selectedIndexLeft = this.imageComboLayerC.SelectedIndex;
			if (Left)
			{
				if (this.imageComboLayerB.SelectedIndex <= 4)
				{
					this.imageComboLayerC.ImageList = this.imageListLayerC;
				}
				else
				{
					this.imageComboLayerC.ImageList = this.imageListLayerE;
				}
				this.imageComboLayerC.SelectedIndex = selectedIndexLeft;
			}
			if (Right)
			{
				int selectedIndexRight = this.imageComboLayerD.SelectedIndex;
				if (this.imageComboLayerA.SelectedIndex <= 4)
				{
					this.imageComboLayerD.ImageList = this.imageListLayerD;
				}
				else
				{
					this.imageComboLayerD.ImageList = this.imageListLayerF;
				}
				this.imageComboLayerD.SelectedIndex = selectedIndexRight;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes the designer-owned components before the base class releases the form
			// itself.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
