/*
 * Edits the settings of a prompt step (caption, prompt text, whether Stop is shown, and an icon
 * code), kept in transformParameters under "Caption", "Prompt", "ShowCancelBtn" and "Image".
 * UpdateControlsFromParameters copies the stored values into the editors. Each editor's change
 * handler writes its value back and calls UpdateParameters, which, when transformUI is set, raises
 * a settings-changed event carrying the parameters and a freshly built ParametersSummary. The Load
 * handler localizes the texts, fills the icon list with MessageBoxIcon codes and selects the
 * stored code, so "Image" must hold an int by then. The Preview button shows a PromptsMessageBox
 * built from the current editor values.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Dralaren.MolSpec.MSControls;
using Dralaren.MolSpec.MSInterfaces;
using Dralaren.MolSpec.MSProcessBase;
using Dralaren.MolSpec.Support;
using ListItem=Infragistics.Win.ValueListItem;

#endregion

namespace Dralaren.MolSpec.MSCustomPromptsProcess
{
    public class PECustomPromptsSetupDisplay : PEProcessControlImpl
    {
        #region Data Members

        private IContainer components;
        private UltraCheckEditor ultraCheckEditorShowCancel;
        private UltraGroupBox ultraGroupBox1;
        private UltraLabel ultraLabelCaption;
        private UltraLabel ultraLabelPrompt;
        private UltraTextEditor ultraTextEditorCaption;
        private UltraTextEditor ultraTextEditorPrompt;
        private PELabeledComboBox cbIconSelection;
        private UltraButton btnTest;

        #endregion

        #region Constructors

        public PECustomPromptsSetupDisplay()
        {
            InitializeComponent();
        }

        #endregion

        #region PEProcessControlImpl

        /// <summary>
        /// Fills the editors from transformParameters; "ShowCancelBtn" must be a bool and "Caption"
        /// and "Prompt" strings.
        /// </summary>
        public override void UpdateControlsFromParameters()
        {
            try
            {
                base.UpdateControlsFromParameters();
                // If an entry is missing or of another type, the cast throws and the catch
                // swallows it, so that editor and every one after it keep their old values.
                ultraCheckEditorShowCancel.Checked = (bool) transformParameters["ShowCancelBtn"];
                ultraTextEditorCaption.Text = (string) transformParameters["Caption"];
                // Example for the widening below: stored "a\nb\r\nc" first becomes "a\nb\nc", then
                // "a\r\nb\r\nc", so mixed line ends come out uniform and a pair is never doubled.
                ultraTextEditorPrompt.Text = (string) transformParameters["Prompt"];
                // The multiline editor breaks lines only on "\r\n", so stored bare "\n" line ends
                // are widened for display; "\r\n" pairs already stored stay as they are.
                ultraTextEditorPrompt.Text = ultraTextEditorPrompt.Text.Replace("\r\n", "\n").Replace("\n", "\r\n");
                // This is reached only if the casts above succeed. The Warning entry's code is an
                // int, so the casts on "Image" in the Load handler and in the summary find one.
                if (!transformParameters.Contains("Image"))
                {
                    transformParameters.Add("Image", (int) MessageBoxIcon.Warning);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Has an effect only once a host UI is attached; the summary is rebuilt from the current
        /// parameters on each call.
        /// </summary>
        public override void UpdateParameters()
        {
            if (transformUI != null)
            {
                ProcessSettingsChangedEventArgs args = new ProcessSettingsChangedEventArgs
                    {
                        Parameters = transformParameters,
                        ParametersSummary = ParametersSummary
                    };
                transformUI.FireProcessSettingsChanged(this, args);
            }
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Each change handler stores one value and then notifies the host, so the host sees the
        /// settings and summary after every single edit.
        /// </summary>
        private void ultraTextEditorPrompt_ValueChanged(object sender, EventArgs e)
        {
            // The text is stored with the editor's own line ends, which the widening in
            // UpdateControlsFromParameters leaves as they are on the next load.
            transformParameters["Prompt"] = ultraTextEditorPrompt.Text;
            UpdateParameters();
        }

        private void ultraTextEditorCaption_ValueChanged(object sender, EventArgs e)
        {
            transformParameters["Caption"] = ultraTextEditorCaption.Text;
            UpdateParameters();
        }

        private void ultraCheckEditorShowCancel_CheckedChanged(object sender, EventArgs e)
        {
            transformParameters["ShowCancelBtn"] = ultraCheckEditorShowCancel.Checked;
            UpdateParameters();
        }

        private void cbIconSelection_SettingValueChanged(object sender, EventArgs e)
        {
            // DataValue is the int MessageBoxIcon code given to AddListItem in the Load handler,
            // so the stored "Image" stays an int.
            int iconValue = (int) cbIconSelection.SelectedItem.DataValue;
            transformParameters["Image"] = iconValue;
            UpdateParameters();
        }

        #endregion

        #region Form Events

        /// <summary>
        /// Runs when the control loads, replacing the designer's fixed English texts with localized
        /// ones before the icon list is filled.
        /// </summary>
        private void PECustomPromptsSetupDisplay_Load(object sender, EventArgs e)
        {
            ultraGroupBox1.Text = LString(ResIds.IDS_LABEL_GROUP);
            ultraLabelCaption.Text = LString(ResIds.IDS_LABEL_CAPTION);
            ultraLabelPrompt.Text = LString(ResIds.IDS_LABEL_PROMPT);
            ultraCheckEditorShowCancel.Text = LString(ResIds.IDS_LABEL_SHOW_CANCEL);
            cbIconSelection.Label = LString(ResIds.IDS_IMAGE);
            btnTest.Text = LString(ResIds.IDS_PREVIEW);

            SetTooltip(ultraCheckEditorShowCancel, LString(ResIds.IDS_TIP_SHOW_CANCEL));
            SetTooltip(ultraTextEditorCaption, LString(ResIds.IDS_TIP_CAPTION));
            SetTooltip(ultraTextEditorPrompt, LString(ResIds.IDS_TIP_PROMPT));
            SetTooltip(cbIconSelection, LString(ResIds.IDS_TT_IMAGE));
            SetTooltip(btnTest, LString(ResIds.IDS_TT_PREVIEW));

            // These codes must stay in step with the switches in GetImageFromImageID and
            // GetImageNameFromImageID; None means no image.
            cbIconSelection.AddListItem((int) MessageBoxIcon.None, LString(ResIds.IDS_NONE));
            cbIconSelection.AddListItem((int) MessageBoxIcon.Information, LString(ResIds.IDS_INFORMATION), Bitmap.FromHicon(SystemIcons.Information.Handle));
            cbIconSelection.AddListItem((int) MessageBoxIcon.Question, LString(ResIds.IDS_QUESTION), SystemIcons.Question.ToBitmap());
            cbIconSelection.AddListItem((int) MessageBoxIcon.Warning, LString(ResIds.IDS_WARNING), SystemIcons.Warning.ToBitmap());
            cbIconSelection.AddListItem((int) MessageBoxIcon.Error, LString(ResIds.IDS_ERROR), SystemIcons.Error.ToBitmap());

            // Matching below goes by code, not by list position; a stored code with no list entry
            // leaves the list with no selection.
            int iconValue = (int) transformParameters["Image"];

            for (int i = 0; i < cbIconSelection.ListItems.Count; i++)
            {
                if ((int) cbIconSelection.ListItems[i].DataValue == iconValue)
                {
                    cbIconSelection.SelectedIndex = i;
                    break;
                }
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // The preview uses the editor's current text and the chosen icon, which is null for
            // None and when no entry is selected.
            PromptsMessageBox messageBox = new PromptsMessageBox(ultraTextEditorPrompt.Text, 
                ultraTextEditorCaption.Text, 
                cbIconSelection.SelectedItem == null ? null : GetImageFromImageID((int) cbIconSelection.SelectedItem.DataValue),
                this.LString(ResIds.IDS_BTN_CONTINUE),this.LString(ResIds.IDS_BTN_STOP),
                ultraCheckEditorShowCancel.Checked);
            // ShowDialog blocks until the preview is closed; disposing it then also frees the
            // bitmap it was handed.
            messageBox.ShowDialog();
            messageBox.Dispose();
        }
        #endregion

        /// <summary>
        /// Joins four "label: value" parts for caption, prompt, Stop button and image, separated by
        /// the culture's list separator.
        /// </summary>
        public override string ParametersSummary
        {
            get
            {
                StringBuilder summaryStr = new StringBuilder();
                try
                {
                    // With a list separator of "," the parts are joined by ", ".
                    String strListSeparator =
                        System.Threading.Thread.CurrentThread.CurrentCulture.
                            TextInfo.ListSeparator + " ";

                    string lblCaption = LString(ResIds.IDS_LABEL_CAPTION);
                    string lblPrompt = LString(ResIds.IDS_LABEL_PROMPT);
                    string lblShowCancel = LString(ResIds.IDS_MSG_SHOW_CANCEL);
                    // If any of these casts throws, the summary is empty; a bad "Image" value
                    // instead leaves the first three parts followed by a trailing separator.
                    bool showCancel = (bool) transformParameters["ShowCancelBtn"];
                    string caption = (string) transformParameters["Caption"];
                    string prompt = (string) transformParameters["Prompt"];

                    string parameter1
                        = string.Format("{0}: {1}", lblCaption, caption);

                    string parameter2
                        = string.Format("{0}: {1}", lblPrompt, prompt);

                    string parameter3;

                    // The Stop setting is shown as the localized Yes or No text rather than as
                    // true or false.
                    if (showCancel)
                    {
                        parameter3 = string.Format("{0}: {1}", lblShowCancel, LString(ResIds.IDS_MSG_YES));
                    }
                    else
                    {
                        parameter3 = string.Format("{0}: {1}", lblShowCancel, LString(ResIds.IDS_MSG_NO));
                    }

                    summaryStr.Append(parameter1);
                    summaryStr.Append(strListSeparator);
                    summaryStr.Append(parameter2);
                    summaryStr.Append(strListSeparator);
                    summaryStr.Append(parameter3);
                    summaryStr.Append(strListSeparator);
                    // The image code is shown by its localized name, so None and unknown codes
                    // both read as the None text.
                    summaryStr.Append(string.Format("{0}: {1}", LString(ResIds.IDS_IMAGE),
                        GetImageNameFromImageID((int)transformParameters["Image"])));
                }
                catch (Exception)
                {
                }
                return summaryStr.ToString();
            }
        }

        /// <summary>
        /// Returns null for None and for any unknown code. Otherwise each call makes a new bitmap that
        /// belongs to the caller, or to the PromptsMessageBox it is handed to.
        /// </summary>
        public static Image GetImageFromImageID(int imageID)
        { 
            Icon icon = null;
            switch (imageID)
            {
                case (int) MessageBoxIcon.Warning:
                    icon = SystemIcons.Warning;
                    break;
                case (int) MessageBoxIcon.Error:
                    icon = SystemIcons.Error;
                    break;
                case (int) MessageBoxIcon.Information:
                    icon = SystemIcons.Information;
                    break;
                case (int) MessageBoxIcon.Question:
                    icon = SystemIcons.Question;
                    break;
            }
            Image img = null;
            if (icon != null)
            {
                img = icon.ToBitmap();
            }
            return img;
        }

        /// <summary>
        /// Maps an icon code to its localized name using the same four codes that
        /// GetImageFromImageID handles.
        /// </summary>
        private string GetImageNameFromImageID(int imageID)
        {
            String imageName = String.Empty;
            ResIds resID = (ResIds)(-1);
            // Any code without a case, None included, is named with the None text.
            switch (imageID)
            {
                case (int) MessageBoxIcon.Warning:
                    resID = ResIds.IDS_WARNING;
                    break;
                case (int) MessageBoxIcon.Error:
                    resID = ResIds.IDS_ERROR;
                    break;
                case (int) MessageBoxIcon.Information:
                    resID = ResIds.IDS_INFORMATION;
                    break;
                case (int) MessageBoxIcon.Question:
                    resID = ResIds.IDS_QUESTION;
                    break;
                default:
                    resID = ResIds.IDS_NONE;
                    break;
            }
            
            if (resID >= 0)
            {
                imageName = LString(resID);
            }
            return imageName; 
        }

        /// <summary>
        /// Disposes the component container, when there is one, before the base class cleans up the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: caption editor limited to 56 characters, multiline prompt editor
        /// without word wrap and with both scroll bars, icon list, Preview button and Stop check
        /// box, each wired to its handler.
        /// </summary>
        private void InitializeComponent()
        {
            ultraCheckEditorShowCancel = new UltraCheckEditor();
            ultraGroupBox1 = new UltraGroupBox();
            ultraTextEditorCaption = new UltraTextEditor();
            ultraTextEditorPrompt = new UltraTextEditor();
            ultraLabelCaption = new UltraLabel();
            ultraLabelPrompt = new UltraLabel();
            cbIconSelection = new PELabeledComboBox();
            btnTest = new UltraButton();
            ((System.ComponentModel.ISupportInitialize) (ultraGroupBox1)).BeginInit();
            ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (ultraTextEditorCaption)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (ultraTextEditorPrompt)).BeginInit();
            SuspendLayout();
            // 
            // ultraCheckEditorShowCancel
            // 
            ultraCheckEditorShowCancel.Location = new Point(25, 282);
            ultraCheckEditorShowCancel.Name = "ultraCheckEditorShowCancel";
            ultraCheckEditorShowCancel.Size = new Size(382, 20);
            ultraCheckEditorShowCancel.TabIndex = 0;
            ultraCheckEditorShowCancel.Text = "Show Cancel Button";
            ultraCheckEditorShowCancel.CheckedChanged += ultraCheckEditorShowCancel_CheckedChanged;
            // 
            // ultraGroupBox1
            // 
            ultraGroupBox1.Controls.Add(btnTest);
            ultraGroupBox1.Controls.Add(cbIconSelection);
            ultraGroupBox1.Controls.Add(ultraTextEditorCaption);
            ultraGroupBox1.Controls.Add(ultraTextEditorPrompt);
            ultraGroupBox1.Controls.Add(ultraLabelCaption);
            ultraGroupBox1.Controls.Add(ultraLabelPrompt);
            ultraGroupBox1.Controls.Add(ultraCheckEditorShowCancel);
            ultraGroupBox1.Dock = DockStyle.Top;
            ultraGroupBox1.Location = new Point(0, 0);
            ultraGroupBox1.Name = "ultraGroupBox1";
            ultraGroupBox1.Size = new Size(503, 315);
            ultraGroupBox1.TabIndex = 1;
            ultraGroupBox1.Text = "Custom Prompts ";
            // 
            // ultraTextEditorCaption
            // 
            ultraTextEditorCaption.Location = new Point(25, 44);
            ultraTextEditorCaption.MaxLength = 56;
            ultraTextEditorCaption.Name = "ultraTextEditorCaption";
            ultraTextEditorCaption.Size = new Size(382, 21);
            ultraTextEditorCaption.TabIndex = 4;
            ultraTextEditorCaption.Text = "ultraTextEditor2";
            ultraTextEditorCaption.ValueChanged += ultraTextEditorCaption_ValueChanged;
            // 
            // ultraTextEditorPrompt
            // 
            ultraTextEditorPrompt.Location = new Point(25, 89);
            ultraTextEditorPrompt.Multiline = true;
            ultraTextEditorPrompt.Name = "ultraTextEditorPrompt";
            ultraTextEditorPrompt.Scrollbars = ScrollBars.Both;
            ultraTextEditorPrompt.Size = new Size(382, 137);
            ultraTextEditorPrompt.TabIndex = 3;
            ultraTextEditorPrompt.Text = "ultraTextEditor1";
            ultraTextEditorPrompt.WordWrap = false;
            ultraTextEditorPrompt.ValueChanged += ultraTextEditorPrompt_ValueChanged;
            // 
            // ultraLabelCaption
            // 
            ultraLabelCaption.AutoSize = true;
            ultraLabelCaption.Location = new Point(25, 24);
            ultraLabelCaption.Name = "ultraLabelCaption";
            ultraLabelCaption.Size = new Size(43, 14);
            ultraLabelCaption.TabIndex = 2;
            ultraLabelCaption.Text = "Caption";
            // 
            // ultraLabelPrompt
            // 
            ultraLabelPrompt.AutoSize = true;
            ultraLabelPrompt.Location = new Point(25, 71);
            ultraLabelPrompt.Name = "ultraLabelPrompt";
            ultraLabelPrompt.Size = new Size(41, 14);
            ultraLabelPrompt.TabIndex = 1;
            ultraLabelPrompt.Text = "Prompt";
            // 
            // cbIconSelection
            // 
            cbIconSelection.BackColor = Color.Transparent;
            cbIconSelection.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Default;
            cbIconSelection.DisplayText = "";
            cbIconSelection.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            cbIconSelection.Label = "Image";
            cbIconSelection.LabelVisible = true;
            cbIconSelection.Location = new Point(21, 232);
            cbIconSelection.Name = "cbIconSelection";
            cbIconSelection.PreviousValue = "";
            cbIconSelection.RememberPreviousSelection = false;
            cbIconSelection.SelectedIndex = -1;
            cbIconSelection.SelectedItem = null;
            cbIconSelection.SettingAsString = "";
            cbIconSelection.SettingValue = null;
            cbIconSelection.SettingValueAsString = "";
            cbIconSelection.Size = new Size(240, 48);
            cbIconSelection.SuppressSettingValueChangedEvent = false;
            cbIconSelection.TabIndex = 5;
            cbIconSelection.SettingValueChanged += cbIconSelection_SettingValueChanged;
            // 
            // btnTest
            // 
            btnTest.AutoSize = true;
            btnTest.Location = new Point(325, 247);
            btnTest.MinimumSize = new Size(82, 23);
            btnTest.Name = "btnTest";
            btnTest.Size = new Size(82, 24);
            btnTest.TabIndex = 6;
            btnTest.Text = "Preview";
            btnTest.Click += btnTest_Click;
            // 
            // PECustomPromptsSetupDisplay
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            Controls.Add(ultraGroupBox1);
            Name = "PECustomPromptsSetupDisplay";
            Size = new Size(503, 318);
            Load += PECustomPromptsSetupDisplay_Load;
            ((System.ComponentModel.ISupportInitialize) (ultraGroupBox1)).EndInit();
            ultraGroupBox1.ResumeLayout(false);
            ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (ultraTextEditorCaption)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (ultraTextEditorPrompt)).EndInit();
            ResumeLayout(false);
        }
    }
}
