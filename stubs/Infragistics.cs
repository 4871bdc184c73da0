// Stand-ins for the Infragistics WinForms controls (a commercial package no registry here serves):
// each is the WinForms control it resembles, with only the members the plug-in uses.

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    /// <summary>an item of a value list: a value with its display text and an optional image</summary>
    public class ValueListItem
    {
        public ValueListItem(object dataValue, string displayText, Image image)
        {
            DataValue = dataValue;
            DisplayText = displayText;
            Image = image;
        }

        public object DataValue { get; set; }
        public string DisplayText { get; set; }
        public Image Image { get; set; }
    }

    public enum EmbeddableElementDisplayStyle
    {
        Default
    }

    public enum DropDownStyle
    {
        DropDown
    }
}

namespace Infragistics.Win.Misc
{
    public class UltraGroupBox : GroupBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class UltraLabel : Label
    {
    }

    public class UltraButton : Button
    {
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        /// <summary>raised whenever the text changes</summary>
        public event EventHandler ValueChanged;

        public ScrollBars Scrollbars
        {
            get { return ScrollBars; }
            set { ScrollBars = value; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }
    }

    public class UltraCheckEditor : CheckBox
    {
    }

    public class UltraPictureBox : PictureBox
    {
        public Color BorderShadowColor { get; set; }
    }
}
