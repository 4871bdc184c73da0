// Stand-in for the host program's SDK (the spectroscopy host that loads this plug-in is not
// rebuilt): only the members the plug-in calls, and those a host needs to play its part.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win;
using Dralaren.MolSpec.MSInterfaces;
using Dralaren.MolSpec.Support;

namespace Dralaren.MolSpec.Support
{
    /// <summary>
    /// Strings of a module's assembly: the resource file named by the enum's type name, the entry
    /// by the value's name, in the current UI culture.
    /// </summary>
    public class ModuleLocalString
    {
        private readonly Module module;

        public ModuleLocalString(Module module)
        {
            this.module = module;
        }

        public string LString(Enum id)
        {
            return new ResourceManager(id.GetType().Name, module.Assembly).GetString(id.ToString());
        }
    }
}

namespace Dralaren.MolSpec.MSInterfaces
{
    public interface IMSPlugin
    {
    }

    public interface IMSProcess
    {
        MSHostApplication HostApplication { get; }
    }

    /// <summary>what the host hands its plug-ins: the context of its GUI thread</summary>
    public class MSHostApplication
    {
        public SynchronizationContext GuiContext { get; set; }
    }

    public class NamedIDSet2C1I
    {
    }

    public enum UILocation
    {
        ACTION_AREA_SURROUND
    }

    public enum TransformUIClass
    {
        PromptForExternalFile
    }

    /// <summary>a step's stored parameters: name/value pairs in the order they were added</summary>
    public class MSParameterCollection : CollectionBase
    {
        public void Add(string name, object value)
        {
            List.Add(new DictionaryEntry(name, value));
        }

        public bool Contains(string name)
        {
            return IndexOf(name) >= 0;
        }

        /// <summary>null for a missing name; setting a missing name adds it</summary>
        public object this[string name]
        {
            get
            {
                int index = IndexOf(name);
                return index < 0 ? null : ((DictionaryEntry) List[index]).Value;
            }
            set
            {
                int index = IndexOf(name);
                if (index < 0)
                {
                    Add(name, value);
                }
                else
                {
                    List[index] = new DictionaryEntry(name, value);
                }
            }
        }

        private int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if ((string) ((DictionaryEntry) List[i]).Key == name)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    public class ProcessSettingsChangedEventArgs : EventArgs
    {
        public MSParameterCollection Parameters { get; set; }
        public string ParametersSummary { get; set; }
    }
}

namespace Dralaren.MolSpec.MSProcessBase
{
    public abstract class PEProcessPluginBase : IMSProcess
    {
        protected string m_strDisplayName;
        protected string iconFile;
        protected UILocation m_UILocation;
        protected string m_strID;
        protected TransformUIClass UIClass;

        /// <summary>the step's stored parameters, which the host hands to the transform UI</summary>
        public MSParameterCollection centralTransformParameters = new MSParameterCollection();

        public string DisplayName
        {
            get { return m_strDisplayName; }
        }

        public MSHostApplication HostApplication { get; set; }

        protected string LString(Enum id)
        {
            return new ModuleLocalString(GetType().Module).LString(id);
        }
    }

    /// <summary>what the host drives: the step's parameters, setup panel, run and settings event</summary>
    public abstract class PETransformUIImpl
    {
        protected IMSProcess processPlugin;
        protected MSParameterCollection transformParameters;

        public event EventHandler<ProcessSettingsChangedEventArgs> ProcessSettingsChanged;

        /// <summary>set by the host before Initialize when the step sits in a process chain</summary>
        public object ProcessChain { get; set; }

        /// <summary>the setup panel that the host shows in its process-chain editor</summary>
        public PEProcessControlImpl SetupControl { get; protected set; }

        public virtual void Initialize(IMSPlugin pGraph, string tabID, IMSProcess pProcess,
            List<NamedIDSet2C1I> sourceGraphSpectra, CollectionBase centralParameters)
        {
            processPlugin = pProcess;
            transformParameters = (MSParameterCollection) centralParameters;
        }

        public abstract bool RunTransformEx(string processChainID, string instanceID, int stepIndex,
            string executionSummary, ref List<NamedIDSet2C1I> processingSpectra,
            ref List<NamedIDSet2C1I> resultSpectra, out bool overwrite, bool stepVisibility);

        public void FireProcessSettingsChanged(object sender, ProcessSettingsChangedEventArgs args)
        {
            if (ProcessSettingsChanged != null)
            {
                ProcessSettingsChanged(sender, args);
            }
        }
    }

    public abstract class PESimpleTransformUIImpl<T> : PETransformUIImpl where T : PEProcessControlImpl
    {
        protected T setupDisplay
        {
            get { return (T) SetupControl; }
            set { SetupControl = value; }
        }
    }

    public class PEProcessControlImpl : UserControl
    {
        protected MSParameterCollection transformParameters;
        protected PETransformUIImpl transformUI;
        private readonly ToolTip toolTip = new ToolTip();

        public void Initialize(PETransformUIImpl transformUI, MSParameterCollection parameters)
        {
            this.transformUI = transformUI;
            transformParameters = parameters;
            UpdateControlsFromParameters();
        }

        public virtual void UpdateControlsFromParameters()
        {
        }

        public virtual void UpdateParameters()
        {
        }

        public virtual string ParametersSummary
        {
            get { return string.Empty; }
        }

        protected string LString(Enum id)
        {
            return new ModuleLocalString(GetType().Module).LString(id);
        }

        protected void SetTooltip(Control control, string text)
        {
            toolTip.SetToolTip(control, text);
        }
    }
}

namespace Dralaren.MolSpec.MSControls
{
    /// <summary>a label over a combo whose items carry an int value, a text and an optional image</summary>
    public class PELabeledComboBox : UserControl
    {
        private readonly Label label = new Label { Dock = DockStyle.Top };
        private readonly ComboBox comboBox = new ComboBox
            { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DrawMode = DrawMode.OwnerDrawFixed };
        private readonly List<ValueListItem> listItems = new List<ValueListItem>();

        public PELabeledComboBox()
        {
            comboBox.DrawItem += comboBox_DrawItem;
            comboBox.SelectedIndexChanged += comboBox_SelectedIndexChanged;
            Controls.Add(comboBox);
            Controls.Add(label);
        }

        /// <summary>raised when the selection changes, unless SuppressSettingValueChangedEvent</summary>
        public event EventHandler SettingValueChanged;

        public string Label
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public bool LabelVisible
        {
            get { return label.Visible; }
            set { label.Visible = value; }
        }

        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }
        public string DisplayText { get; set; }
        public DropDownStyle DropDownStyle { get; set; }
        public object PreviousValue { get; set; }
        public bool RememberPreviousSelection { get; set; }
        public string SettingAsString { get; set; }
        public object SettingValue { get; set; }
        public string SettingValueAsString { get; set; }
        public bool SuppressSettingValueChangedEvent { get; set; }

        public List<ValueListItem> ListItems
        {
            get { return listItems; }
        }

        public int SelectedIndex
        {
            get { return comboBox.SelectedIndex; }
            set { comboBox.SelectedIndex = value; }
        }

        public ValueListItem SelectedItem
        {
            get { return (ValueListItem) comboBox.SelectedItem; }
            set { comboBox.SelectedItem = value; }
        }

        public void AddListItem(int value, string text)
        {
            AddListItem(value, text, null);
        }

        public void AddListItem(int value, string text, Image image)
        {
            ValueListItem item = new ValueListItem(value, text, image);
            listItems.Add(item);
            comboBox.Items.Add(item);
        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!SuppressSettingValueChangedEvent && SettingValueChanged != null)
            {
                SettingValueChanged(this, e);
            }
        }

        private void comboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                ValueListItem item = listItems[e.Index];
                int size = e.Bounds.Height;
                if (item.Image != null)
                {
                    e.Graphics.DrawImage(item.Image, e.Bounds.Left, e.Bounds.Top, size, size);
                }
                TextRenderer.DrawText(e.Graphics, item.DisplayText, e.Font,
                    new Point(e.Bounds.Left + size + 2, e.Bounds.Top), e.ForeColor);
            }
            e.DrawFocusRectangle();
        }
    }
}
