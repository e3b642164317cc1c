// Stand-in for the CAD host's dialog classes (Tekla.Structures.Dialog): the plug-in dialog's base, which
// keeps the values of the dialog's fields, named by their attribute names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tekla.Structures.Dialog.UIControls;

namespace Tekla.Structures.Dialog
{
    /// <summary>What the dialog's designer says of each control.</summary>
    public class StructuresExtender
    {
        internal readonly Dictionary<object, string> AttributeNames = new Dictionary<object, string>();
        internal readonly Dictionary<object, string> BindPropertyNames = new Dictionary<object, string>();
        internal readonly HashSet<object> Filters = new HashSet<object>();

        public void SetAttributeName(object control, string name) => AttributeNames[control] = name;
        public void SetAttributeTypeName(object control, string typeName) { }
        public void SetBindPropertyName(object control, string propertyName) => BindPropertyNames[control] = propertyName;
        public void SetIsFilter(object control, bool isFilter)
        {
            if (isFilter) Filters.Add(control); else Filters.Remove(control);
        }
    }

    /// <summary>
    /// A control with an attribute name is a field; a CheckBox marked as a filter with the same name
    /// is that field's on/off switch.
    /// </summary>
    public class PluginFormBase : Form
    {
        protected StructuresExtender structuresExtender = new StructuresExtender();
        private readonly Dictionary<string, object> applied = new Dictionary<string, object>();

        private IEnumerable<Control> Named(bool switches) =>
            structuresExtender.AttributeNames.Where(a => a.Value != null && structuresExtender.Filters.Contains(a.Key) == switches)
                .Select(a => a.Key).OfType<Control>();

        internal IEnumerable<Control> Fields() => Named(false);

        internal string AttributeName(Control control) => structuresExtender.AttributeNames[control];

        private CheckBox Switch(Control field) =>
            Named(true).OfType<CheckBox>().FirstOrDefault(s => AttributeName(s) == AttributeName(field));

        /// <summary>The bound property where the control has one, else its plain value.</summary>
        private PropertyInfo Bound(Control control)
        {
            structuresExtender.BindPropertyNames.TryGetValue(control, out string name);
            return name == null ? null : control.GetType().GetProperty(name);
        }

        internal object ReadValue(Control control)
        {
            PropertyInfo bound = Bound(control);
            if (bound != null)
            {
                return bound.GetValue(control);
            }
            switch (control)
            {
                case CheckBox check: return check.Checked;
                case ComboBox combo: return combo.SelectedIndex;
                case ImageListComboBox imageCombo: return imageCombo.SelectedIndex;
                default: return control.Text;
            }
        }

        internal void WriteValue(Control control, object value)
        {
            PropertyInfo bound = Bound(control);
            if (bound != null)
            {
                bound.SetValue(control, Convert.ChangeType(value, bound.PropertyType, CultureInfo.InvariantCulture));
                return;
            }
            switch (control)
            {
                case CheckBox check: check.Checked = Convert.ToBoolean(value, CultureInfo.InvariantCulture); break;
                case ComboBox combo: combo.SelectedIndex = Convert.ToInt32(value, CultureInfo.InvariantCulture); break;
                case ImageListComboBox imageCombo: imageCombo.SelectedIndex = Convert.ToInt32(value, CultureInfo.InvariantCulture); break;
                default: control.Text = Convert.ToString(value, CultureInfo.InvariantCulture); break;
            }
        }

        /// <summary>Keeps the values of the fields whose switch is on as the dialog's applied values.</summary>
        public void Apply()
        {
            foreach (Control field in Fields().Where(f => Switch(f)?.Checked != false))
            {
                applied[AttributeName(field)] = ReadValue(field);
            }
        }

        /// <summary>The stand-in's model has no components selected to modify, so this keeps the values as Apply does.</summary>
        public void Modify() => Apply();

        public void Get()
        {
            foreach (Control field in Fields())
            {
                if (applied.TryGetValue(AttributeName(field), out object value))
                {
                    WriteValue(field, value);
                }
            }
        }

        public void ToggleSelection()
        {
            foreach (CheckBox check in Named(true).OfType<CheckBox>())
            {
                check.Checked = !check.Checked;
            }
        }

        /// <summary>The field's value as T; a blank field gives the host's empty marker (int.MinValue for numbers, "" for text).</summary>
        public T GetAttributeValue<T>(Control control)
        {
            object value = ReadValue(control);
            string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
            if (typeof(T) == typeof(string))
            {
                return (T)(object)text;
            }
            if (value is string)
            {
                value = double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double number) ? number : (double)int.MinValue;
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public void SetAttributeValue(Control control, object value) => WriteValue(control, value);
    }
}
