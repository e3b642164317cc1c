/*
 * Drives the plug-in's settings form in a real Windows Forms message loop on the test thread. Each
 * test opens a fresh form, waits for its load timer, then sets and reads the form's private
 * controls by name through the statically imported Field helper. Buttons in the bottom row are
 * pressed by their text, and waiting pumps Application.DoEvents so the form's timers and handlers
 * run between steps. The attribute-set test changes the model's shared path and environment
 * variables and restores them in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Model;
using Xunit;
using static CS_Trimming_steel_Net_m036.Tests.TestModel;

namespace CS_Trimming_steel_Net_m036.Tests
{
    /// <summary>The settings dialog, shown under X, through its own code.</summary>
    public class FormTests
    {
        /// <summary>
        /// Show creates the handles and raises Load. The caller owns the returned form and closes
        /// or disposes it.
        /// </summary>
        private static CSTrimmingsteelNetm036Form Open()
        {
            CSTrimmingsteelNetm036Form form = new CSTrimmingsteelNetm036Form();
            form.Show();
            // The timer started on Load fills the blank fields once; wait for it.
            Wait(() => !Field<System.Windows.Forms.Timer>(form, "refreshTimer").Enabled);
            return form;
        }

        /// <summary>
        /// Messages are pumped every 10 ms until the check holds or ten seconds pass. A timeout
        /// does not fail by itself; the asserts that follow do.
        /// </summary>
        private static void Wait(Func<bool> done)
        {
            for (DateTime until = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < until; Thread.Sleep(10))
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Single throws unless exactly one button in the okApplyCancel row has that text.
        /// PerformClick raises that button's Click, which the row passes on to the matching event.
        /// </summary>
        private static void Click(Form form, string button) =>
            Field<OkApplyModifyGetOnOffCancel>(form, "okApplyCancel").Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();

        [Fact]
        public void TheDialogOpensWithItsTabsPicturesAndVersion()
        {
            using (CSTrimmingsteelNetm036Form form = Open())
            {
                Assert.Equal(7, Field<TabControl>(form, "tabControl").TabPages.Count);
                Assert.Equal(Constants.GetProtectedVersion(), Field<Label>(form, "labelVersion").Text);
                Assert.NotNull(Field<PictureBox>(form, "pictureGeneralLogo").Image);
                Assert.Equal(27, Field<ImageList>(form, "imageListOptionE").Images.Count);
                Assert.Equal("0", Field<TextBox>(form, "textLayerG").Text);
            }
        }

        [Fact]
        public void TheButtonsApplyGetToggleModifyAndClose()
        {
            CSTrimmingsteelNetm036Form form = Open();
            TextBox j = Field<TextBox>(form, "textLayerJ"), i = Field<TextBox>(form, "textLayerI"), g = Field<TextBox>(form, "textLayerG");
            i.Text = "12";
            g.Text = "";
            Click(form, "Apply");
            i.Text = "99";
            Click(form, "Get");
            Wait(() => j.Text != "");
            Assert.Equal(new[] { "12", "12", "0" }, new[] { i.Text, j.Text, g.Text });

            // With its switch off, a field's value is not applied.
            Click(form, "On/Off");
            Assert.False(Field<CheckBox>(form, "checkLayerI").Checked);
            // Trace: Apply with I's switch off keeps the stored 12 rather than 5. With the switch
            // back on, Modify stores 7. J's 5 is never applied, so Get shows 7 and 12.
            i.Text = "5";
            Click(form, "Apply");
            Click(form, "On/Off");
            i.Text = "7";
            Click(form, "Modify");
            j.Text = "5";
            Click(form, "Get");
            Assert.Equal(new[] { "7", "12" }, new[] { i.Text, j.Text });

            // The switch beside an option field turns that field off, and no other.
            TextBox optionB = Field<TextBox>(form, "textOptionB");
            ImageListComboBox optionA = Field<ImageListComboBox>(form, "imageComboOptionA");
            optionB.Text = "3";
            optionA.SelectedIndex = 1;
            Click(form, "Apply");
            // The chained assignment turns off both checkOptionD and checkOptionA. Modify then
            // stores neither B's 4 nor A's index 0, so Get brings back 3 and 1.
            Field<CheckBox>(form, "checkOptionD").Checked = Field<CheckBox>(form, "checkOptionA").Checked = false;
            optionB.Text = "4";
            optionA.SelectedIndex = 0;
            Click(form, "Modify");
            Click(form, "Get");
            Assert.Equal(("3", 1), (optionB.Text, optionA.SelectedIndex));

            // OK and Cancel both leave the form hidden, and a second form is opened to try Cancel.
            Click(form, "OK");
            Assert.False(form.Visible);
            form = Open();
            Click(form, "Cancel");
            Assert.False(form.Visible);
        }

        [Fact]
        public void EachCatalogButtonPutsTheChosenNameIntoItsField()
        {
            using (CSTrimmingsteelNetm036Form form = Open())
            {
                var pairs = new[] { ("profileCatalogMain", "textProfileValue"), ("materialCatalogMain", "textMaterialValue"),
                    ("profileCatalogSecond", "textSecondProfileValue"), ("profileCatalogThird", "textThirdProfileValue"),
                    ("materialCatalogSecond", "textSecondMaterialValue") };
                foreach (var (catalog, field) in pairs)
                {
                    // The stand-in asks for the name in an input box; answer it once it is open.
                    System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 50 };
                    answer.Tick += (s, e) =>
                    {
                        // The input box is the only open form with an AcceptButton, which is how
                        // it is found. Until it appears, the tick does nothing and polls again 50
                        // ms later.
                        Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.AcceptButton != null);
                        if (box == null) return;
                        answer.Stop();
                        box.Controls.OfType<TextBox>().Single().Text = "N" + field;
                        box.AcceptButton.PerformClick();
                    };
                    answer.Start();
                    // OnClick is called by reflection because PerformClick does nothing for a
                    // button that cannot be selected, such as one on a tab page that is not shown.
                    // ShowDialog then runs a nested message loop in which the timer answers the
                    // box.
                    typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Field<Button>(form, catalog), new object[] { EventArgs.Empty });

                    Assert.Equal("N" + field, Field<TextBox>(form, field).Text);
                    // The chosen name must reach both the text box and the form's own attribute
                    // value for that field.
                    Assert.Equal("N" + field, form.GetAttributeValue<string>(Field<TextBox>(form, field)));
                }
            }
        }

        [Fact]
        public void DependentFieldsFollowTheirCombos()
        {
            using (CSTrimmingsteelNetm036Form form = Open())
            {
                bool Enabled(string name) => Field<Control>(form, name).Enabled;
                ImageListComboBox a = Field<ImageListComboBox>(form, "imageComboLayerA"), b = Field<ImageListComboBox>(form, "imageComboLayerB");
                // Both combos get the same index at each step. At 3, the first three fields of
                // each list are enabled and the fourth is disabled; at 5 two are enabled, at 7
                // one, and at 0 none.
                var steps = new[] { (3, new[] { true, true, true, false }), (5, new[] { true, true, false, false }), (7, new[] { true, false, false, false }), (0, new[] { false, false, false, false }) };
                foreach (var (index, enabled) in steps)
                {
                    a.SelectedIndex = index;
                    b.SelectedIndex = index;
                    Assert.Equal(enabled, new[] { "textLayerL", "textLayerN", "textLayerP", "textLayerO" }.Select(Enabled));
                    Assert.Equal(enabled, new[] { "textLayerK", "textLayerH", "textLayerF", "textLayerE" }.Select(Enabled));
                }
                // Above 4 the cut-direction combo takes the offset field's place, and the other image list is shown.
                a.SelectedIndex = 5;
                Assert.Equal(new[] { true, false }, new[] { "comboLayerA", "textLayerR" }.Select(Enabled));
                Assert.Same(Field<ImageList>(form, "imageListLayerF"), Field<ImageListComboBox>(form, "imageComboLayerD").ImageList);
                // B was left at 0 by the last step, so it shows the other side: comboLayerB is
                // off, textLayerQ is on, and imageListLayerC is used.
                Assert.Equal(new[] { false, true }, new[] { "comboLayerB", "textLayerQ" }.Select(Enabled));
                Assert.Same(Field<ImageList>(form, "imageListLayerC"), Field<ImageListComboBox>(form, "imageComboLayerC").ImageList);

                // Index 1 of the ExtraA combo enables both ExtraE and ExtraF. DisplayA's combo
                // disables its text field at index 1 and enables it again at 0.
                Field<ImageListComboBox>(form, "imageComboExtraA").SelectedIndex = 1;
                Assert.True(Enabled("textExtraE") && Enabled("textExtraF"));
                Field<ComboBox>(form, "comboDisplayA").SelectedIndex = 1;
                Assert.False(Enabled("textDisplayA"));
                Field<ComboBox>(form, "comboDisplayA").SelectedIndex = 0;
                Assert.True(Enabled("textDisplayA"));

                // B's inner combo drops down three images tall plus 2 pixels.
                Assert.Equal(Field<ImageList>(form, "imageListLayerB").ImageSize.Height * 3 + 2, ((ComboBox)b.Controls[0]).DropDownHeight);
                Control first = form.ActiveControl;
                // A Tab key press sent to the form itself must move the focus to another control.
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new KeyPressEventArgs('\t') });
                Assert.NotSame(first, form.ActiveControl);
            }
        }

        [Fact]
        public void TheAttributeSetListHoldsNoneThenEachSavedNameOnce()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string firm = Path.Combine(root, "firm");
            Directory.CreateDirectory(Path.Combine(root, "attributes"));
            Directory.CreateDirectory(firm);
            foreach (string file in new[] { "attributes/b.CFG", "attributes/a.cfg", "attributes/NONE.CFG", "attributes/x.txt", "firm/a.CFG", "firm/c.CFG" })
            {
                File.WriteAllText(Path.Combine(root, file), "");
            }
            // ModelPath lives in the model's shared info, so setting it on any Model reaches the
            // form.
            new Model().GetInfo().ModelPath = root;
            Environment.SetEnvironmentVariable("XS_FIRM", firm + ";" + Path.Combine(root, "missing"));
            Environment.SetEnvironmentVariable("XS_USER", firm);
            try
            {
                using (CSTrimmingsteelNetm036Form form = Open())
                {
                    ComboBox models = Field<ComboBox>(form, "comboModels");
                    // Trace: NONE comes first and its own file adds no second entry, and x.txt is
                    // skipped. "a", found in both the model and firm folders, appears once, and
                    // "c" comes from the firm folder. The missing folder and the firm folder named
                    // twice add nothing more.
                    Assert.Equal(new[] { "NONE", "a", "b", "c" }, models.Items.Cast<string>());
                    Assert.Equal("NONE", models.SelectedItem);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("XS_FIRM", null);
                Environment.SetEnvironmentVariable("XS_USER", null);
                new Model().GetInfo().ModelPath = "";
                Directory.Delete(root, true);
            }
        }
    }
}
