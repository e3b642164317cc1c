// Replaces the helper library cs_net_lib: its dialog helpers, and the licence check, which stands for a
// licence server and always refuses.
using System;
using System.IO;
using System.Windows.Forms;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Model.UI;
using Point = Tekla.Structures.Geometry3d.Point;

namespace cs_net_lib
{
    public static class UI
    {
        public static void DrawPoint(Point point, string text) => new GraphicsDrawer().DrawText(point, text);
    }

    /// <summary>No translations ship with the plug-in: texts stay as they are.</summary>
    public class CSLocalization
    {
        public CSLocalization(string file) { }

        public string GetText(string key) => key;

        public void Localize(Form form) { }
    }

    /// <summary>The dialog opens where it was last closed; the position is kept in the user's application-data folder.</summary>
    public class UIPosition
    {
        public UIPosition(Form form, bool remember)
        {
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "cs_net_lib", form.Name + ".position");
            form.Load += (s, e) =>
            {
                string[] xy = File.Exists(file) ? File.ReadAllText(file).Split(' ') : new string[0];
                if (xy.Length == 2 && int.TryParse(xy[0], out int x) && int.TryParse(xy[1], out int y))
                {
                    form.StartPosition = FormStartPosition.Manual;
                    form.Location = new System.Drawing.Point(x, y);
                }
            };
            form.FormClosed += (s, e) =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, form.Location.X + " " + form.Location.Y);
            };
        }
    }

    /// <summary>Points the dialog's F1 help at the help of that name.</summary>
    public class UIHelp
    {
        public UIHelp(Form form, HelpProvider helpProvider, SaveLoad saveLoad, string name)
        {
            helpProvider.HelpNamespace = name;
            helpProvider.SetHelpKeyword(form, name);
            helpProvider.SetShowHelp(form, true);
            saveLoad.HelpKeyword = name;
        }
    }

    /// <summary>The licence check. It stands for a licence server, and refuses whatever is set.</summary>
    public class Security
    {
        private static readonly Security instance = new Security();

        public static Security GetInstance() => instance;

        public string SecretProgramNameString { get; set; }
        public string SecretVersionNumberString { get; set; }

        public bool ObtainPermission(bool showMessage) => false;
    }
}
