// Stand-in for DevExpress.XtraEditors: the editors the forms use, built on the plain WinForms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Office2003 }

    public enum ButtonPredefines { Combo }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public object Value { get; }
        public string Description { get; }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>Settings object of an editor; BeginInit/EndInit as the designer calls them.</summary>
    public class RepositoryItem : ISupportInitialize
    {
        public RepositoryItem(Control owner) { Appearance = new AppearanceObject(owner); }
        public AppearanceObject Appearance { get; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SimpleButton : Button
    {
        private readonly ToolTip toolTip = new ToolTip();
        private string toolTipText;
        private BorderStyles buttonStyle;

        public SimpleButton() { Appearance = new AppearanceObject(this); }
        public AppearanceObject Appearance { get; }
        /// <summary>
        /// In this stub the value is only stored and the tooltip shows no icon, whereas DevExpress
        /// draws the chosen icon in the button's tooltip.
        /// </summary>
        public ToolTipIconType ToolTipIconType { get; set; }

        public string ToolTip
        {
            get { return toolTipText; }
            set { toolTipText = value; toolTip.SetToolTip(this, value); }
        }

        public BorderStyles ButtonStyle
        {
            get { return buttonStyle; }
            set
            {
                buttonStyle = value;
                FlatStyle = value == BorderStyles.NoBorder ? FlatStyle.Flat : FlatStyle.Standard;
                FlatAppearance.BorderSize = value == BorderStyles.NoBorder ? 0 : 1;
            }
        }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties = new CheckEditProperties(this); }
        public CheckEditProperties Properties { get; }
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return Checked; }
            set { Checked = Convert.ToBoolean(value); }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            EditValueChanged?.Invoke(this, e);
        }
    }

    public class CheckEditProperties : RepositoryItem
    {
        private readonly Control owner;
        public CheckEditProperties(Control owner) : base(owner) { this.owner = owner; }
        public string Caption { get { return owner.Text; } set { owner.Text = value; } }
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit() { Properties = new ComboBoxProperties(this); }
        public ComboBoxProperties Properties { get; }
        public bool IsPopupOpen { get { return DroppedDown; } }
        public void ShowPopup() { DroppedDown = true; }
        public void ClosePopup() { DroppedDown = false; }

        /// <summary>
        /// Here ReadOnly stops only typed characters, and picking from the drop-down list still
        /// changes the selection; a read-only DevExpress editor allows neither.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // A read-only editor takes no typing.
            e.Handled = Properties.ReadOnly;
            base.OnKeyPress(e);
        }
    }

    public class ComboBoxProperties : RepositoryItem
    {
        public ComboBoxProperties(ComboBox owner) : base(owner) { Items = owner.Items; }
        public ComboBox.ObjectCollection Items { get; }
        /// <summary>
        /// In this stub BorderStyle and Buttons are only stored and change nothing on screen, while
        /// in DevExpress they set the editor's border and buttons.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public bool ReadOnly { get; set; }
    }

    /// <summary>
    /// One radio button per item. Choosing an item sets EditValue to that item's own Value object.
    /// </summary>
    public class RadioGroup : Panel
    {
        private object editValue;

        public RadioGroup() { Properties = new RadioGroupProperties(this); }
        public RadioGroupProperties Properties { get; }
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) { editValue = value; return; }
                editValue = value;
                foreach (RadioButton button in Controls)
                    button.Checked = Equals(((RadioGroupItem)button.Tag).Value, value);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal void AddButton(RadioGroupItem item)
        {
            RadioButton button = new RadioButton { Text = item.Description, Tag = item };
            button.Checked = Equals(item.Value, editValue);
            button.CheckedChanged += (s, e) => { if (button.Checked) EditValue = item.Value; };
            Controls.Add(button);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // The items share the width equally, side by side.
            for (int i = 0; i < Controls.Count; i++)
                Controls[i].SetBounds(i * Width / Controls.Count, 0, Width / Controls.Count, Height);
            base.OnLayout(levent);
        }
    }

    public class RadioGroupProperties : RepositoryItem
    {
        public RadioGroupProperties(RadioGroup owner) : base(owner) { Items = new RadioGroupItemCollection(owner); }
        public RadioGroupItemCollection Items { get; }
        public HorzAlignment GlyphAlignment { get; set; }
    }

    public class RadioGroupItemCollection : List<RadioGroupItem>
    {
        private readonly RadioGroup owner;
        public RadioGroupItemCollection(RadioGroup owner) { this.owner = owner; }

        /// <summary>
        /// Only AddRange makes radio buttons here, and items added through the inherited Add get
        /// none; DevExpress shows every item of the collection.
        /// </summary>
        public void AddRange(RadioGroupItem[] items)
        {
            foreach (RadioGroupItem item in items)
            {
                Add(item);
                owner.AddButton(item);
            }
        }
    }
}
