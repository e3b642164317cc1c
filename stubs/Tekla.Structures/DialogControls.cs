// Stand-in for the CAD host's dialog controls (Tekla.Structures.Dialog.UIControls), real Windows Forms.
// It has no profile or material catalogue: a catalog button asks for the name in a small input box.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Tekla.Structures.Dialog.UIControls
{
    public class OkApplyModifyGetOnOffCancel : UserControl
    {
        public event EventHandler OkClicked, ApplyClicked, ModifyClicked, GetClicked, OnOffClicked, CancelClicked;

        public OkApplyModifyGetOnOffCancel()
        {
            string[] texts = { "OK", "Apply", "Modify", "Get", "On/Off", "Cancel" };
            for (int i = 0; i < texts.Length; i++)
            {
                int index = i;
                Button button = new Button { Text = texts[i], Location = new Point(i * 80, 2), Size = new Size(75, 24) };
                button.Click += (s, e) => new[] { OkClicked, ApplyClicked, ModifyClicked, GetClicked, OnOffClicked, CancelClicked }[index]?.Invoke(this, e);
                Controls.Add(button);
            }
        }
    }

    /// <summary>The saved attribute sets: Load, Save and Save as, files of the dialog's name in the model's attributes folder.</summary>
    public class SaveLoad : UserControl
    {
        public enum HelpFileTypeEnum { General }

        private readonly ComboBox names = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(0, 2), Width = 150 };
        private readonly TextBox saveAsName = new TextBox { Location = new Point(400, 2), Width = 150 };

        public HelpFileTypeEnum HelpFileType { get; set; }
        public string HelpKeyword { get; set; }
        public string HelpUrl { get; set; }
        public string UserDefinedHelpFilePath { get; set; }
        /// <summary>The name that Save as writes to.</summary>
        public string SaveAsText { get => saveAsName.Text; set => saveAsName.Text = value; }

        public SaveLoad()
        {
            Button load = new Button { Text = "Load", Location = new Point(160, 0) };
            Button save = new Button { Text = "Save", Location = new Point(240, 0) };
            Button saveAs = new Button { Text = "Save as", Location = new Point(320, 0) };
            load.Click += (s, e) => LoadSet(names.SelectedItem as string);
            save.Click += (s, e) => SaveSet(names.SelectedItem as string);
            saveAs.Click += (s, e) => SaveSet(SaveAsText);
            Controls.AddRange(new Control[] { names, load, save, saveAs, saveAsName });
        }

        private PluginFormBase Dialog => FindForm() as PluginFormBase;

        /// <summary>
        /// Sets are read and written only in the model's attributes folder in this stub, while the
        /// host's own dialogs also list saved sets from its project, firm and system folders.
        /// </summary>
        private string Folder => Path.Combine(new Model.Model().GetInfo().ModelPath, "attributes");

        private string FileOf(string name) => Path.Combine(Folder, name + "." + Dialog.Name);

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ListNames();
        }

        private void ListNames()
        {
            names.Items.Clear();
            if (Dialog != null && Directory.Exists(Folder))
            {
                names.Items.AddRange(Directory.GetFiles(Folder, "*." + Dialog.Name).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToArray<object>());
            }
        }

        private void SaveSet(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            Directory.CreateDirectory(Folder);
            File.WriteAllLines(FileOf(name), Dialog.Fields().Select(f =>
                Dialog.AttributeName(f) + " " + Convert.ToString(Dialog.ReadValue(f), CultureInfo.InvariantCulture)));
            ListNames();
            names.SelectedItem = name;
        }

        private void LoadSet(string name)
        {
            if (string.IsNullOrEmpty(name) || !File.Exists(FileOf(name)))
            {
                return;
            }
            Dictionary<string, string> values = File.ReadAllLines(FileOf(name)).Select(l => l.Split(new[] { ' ' }, 2))
                .ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
            foreach (Control field in Dialog.Fields())
            {
                if (values.TryGetValue(Dialog.AttributeName(field), out string value))
                {
                    Dialog.WriteValue(field, value);
                }
            }
        }
    }

    /// <summary>A small button that asks for a name, as no catalogue is at hand.</summary>
    public abstract class CatalogButton : Button
    {
        public event EventHandler SelectionDone;

        protected CatalogButton() { Text = "..."; }

        protected abstract string Selected { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (Form box = new Form { Text = GetType().Name, Size = new Size(260, 110), StartPosition = FormStartPosition.CenterParent })
            {
                TextBox name = new TextBox { Text = Selected, Location = new Point(10, 10), Width = 220 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(10, 40) };
                box.Controls.AddRange(new Control[] { name, ok });
                box.AcceptButton = ok;
                if (box.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    Selected = name.Text;
                    SelectionDone?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }

    public class ProfileCatalog : CatalogButton
    {
        public string SelectedProfile { get; set; } = "";
        protected override string Selected { get => SelectedProfile; set => SelectedProfile = value; }
    }

    public class MaterialCatalog : CatalogButton
    {
        public string SelectedMaterial { get; set; } = "";
        protected override string Selected { get => SelectedMaterial; set => SelectedMaterial = value; }
    }

    /// <summary>A combo box (Controls[0]) that lists its image list's images, drawn.</summary>
    public class ImageListComboBox : UserControl
    {
        private readonly ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DrawMode = DrawMode.OwnerDrawFixed, Dock = DockStyle.Top };
        private ImageList imageList;
        private int selectedIndex = -1;

        public event EventHandler ImageListComboBoxSelectedIndexChanged;

        public object SelectedItem { get; set; }
        public string DefaultValue { get; set; }
        public Color HoverColor { get; set; }
        public string ToolTipText { get; set; }

        public ImageListComboBox()
        {
            Controls.Add(combo);
            combo.DrawItem += (s, e) =>
            {
                e.DrawBackground();
                if (e.Index >= 0 && imageList != null && e.Index < imageList.Images.Count)
                {
                    e.Graphics.DrawImage(imageList.Images[e.Index], e.Bounds.Location);
                }
            };
            combo.DropDown += (s, e) => Fill();
            combo.SelectedIndexChanged += (s, e) =>
            {
                if (combo.SelectedIndex >= 0) SelectedIndex = combo.SelectedIndex;
            };
        }

        public ImageList ImageList
        {
            get => imageList;
            set { imageList = value; Fill(); }
        }

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                bool changed = value != selectedIndex;
                selectedIndex = value;
                Fill();
                if (changed)
                {
                    ImageListComboBoxSelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Fill();
        }

        /// <summary>One item a picture of the list (its images may arrive after the list is set), and the index shown.</summary>
        private void Fill()
        {
            int count = imageList?.Images.Count ?? 0;
            if (combo.Items.Count != count)
            {
                combo.Items.Clear();
                combo.Items.AddRange(Enumerable.Range(0, count).Cast<object>().ToArray());
                if (imageList != null) combo.ItemHeight = imageList.ImageSize.Height;
            }
            if (combo.SelectedIndex != selectedIndex)
            {
                combo.SelectedIndex = selectedIndex < count ? selectedIndex : -1;
            }
        }
    }
}
