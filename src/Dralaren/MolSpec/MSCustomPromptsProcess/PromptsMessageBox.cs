/*
 * A topmost fixed-size dialog that shows an image, a prompt label inside a scrolling panel, a
 * Continue button that closes with OK and an optional Stop button that closes with Cancel. Setting
 * the prompt text resizes the auto-sized label, whose SizeChanged handler fits the form to the
 * text, capped at 640 by 480, with the text panel scrolling past that. The image is set into the
 * picture box at Load and disposed along with the form.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Dralaren.MolSpec.Support;

#endregion

namespace Dralaren.MolSpec.MSCustomPromptsProcess
{
    public class PromptsMessageBox
        : Form
    {
        #region Constants
        /// <summary>
        /// Indexes passed to GetSystemMetrics, named as in the Win32 API, for the vertical scroll
        /// bar and the caption bar sizes.
        /// </summary>
        private const int SM_CYVSCROLL = 20;
        private const int SM_CYCAPTION = 4;

        /// <summary>
        /// Largest form size in pixels; longer or wider text scrolls inside panelText instead.
        /// </summary>
        private const int MAX_WIDTH = 640;
        private const int MAX_HEIGHT = 480;
        private const int WidthPadded = 25;
        private const int HeightPadded = 45;
        #endregion

        #region Data Members
        private bool bShowStopButton;
        /// <summary>
        /// Default image for the three-argument constructor; the six-argument one disposes it and
        /// replaces it.
        /// </summary>
        private Image promptImage = SystemIcons.Exclamation.ToBitmap();
        private IContainer components;
        private UltraPictureBox ultraPictureBox;
        private UltraLabel ultraLabelPrompt;
        private Panel panelText;
        private Panel panel1;
        private UltraButton ultraButtonStop;
        private UltraButton ultraButtonContinue;
        #endregion

        #region Constructors
        public PromptsMessageBox(string promptText, string captionText, bool showStopButton)
        {
            // Set before the prompt text, whose size change lays out the buttons by this flag.
            bShowStopButton = showStopButton;
            InitializeComponent();
            try
            {
                Text = captionText;
                ultraLabelPrompt.Text = promptText;

                // Button texts come from the calling assembly's first module; if this throws, the
                // designer's placeholder texts stay.
                ModuleLocalString ls = new ModuleLocalString(
                    System.Reflection.Assembly.GetCallingAssembly().
                        GetModules()[0]);

                ultraButtonContinue.Text = ls.LString(ResIds.IDS_BTN_CONTINUE);
                ultraButtonStop.Text = ls.LString(ResIds.IDS_BTN_STOP);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the given image (none for null), which it disposes with itself, and labels Continue
        /// and Stop with the given texts.
        /// </summary>
        public PromptsMessageBox(string promptText, string captionText, Image image,
            string continueText, string stopText, bool showStopButton)
            : this(promptText, captionText, showStopButton)
        {
            // The form disposes only the image it holds at the end, so the default bitmap is freed
            // here before it is replaced.
            promptImage.Dispose();
            promptImage = image;
            ultraButtonContinue.Text = continueText;
            ultraButtonStop.Text = stopText;
        }
        #endregion

        #region Windows Form Events

        private void PromptsMessageBox_Load(object sender, EventArgs e)
        {
            try
            {
                // The three-argument form shows the exclamation icon, the other one its given image.
                ultraPictureBox.Image = promptImage;
                // Hides the title-bar buttons, leaving Continue and Stop as the visible ways to
                // close.
                ControlBox = false;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region NativeMethods

        [DllImport("user32", EntryPoint = "GetSystemMetrics")]
        public static extern int GetSystemMetrics(int nIndex);

        #endregion

        #region Control Events

        /// <summary>
        /// Example: with label margins and scroll metric totalling 23, a 200-wide label gives width
        /// 32+200+25+23 = 280, between 207 for the buttons and 640, so Width is 280 and the panel
        /// 223.
        /// </summary>
        private void ultraLabelPrompt_SizeChanged(object sender, EventArgs e)
        {
            int screenScrollBarWidth = GetSystemMetrics(SM_CYVSCROLL) +
                                       ultraLabelPrompt.Margin.Vertical;

            int screenCaptionBarHeight = GetSystemMetrics(SM_CYCAPTION);

            int widthNeeded = ultraPictureBox.Width + ultraLabelPrompt.Width +
                              WidthPadded + screenScrollBarWidth;

            int heightNeeded = screenCaptionBarHeight + ultraLabelPrompt.Height +
                               ultraButtonStop.Height + HeightPadded + screenScrollBarWidth;

            int widthNeededForButtons = ultraPictureBox.Width +
                                        2*ultraButtonStop.Width + WidthPadded;

            // Narrow text is widened to fit both buttons; wide text is capped and the panel
            // shrinks so its scroll bar can show the rest.
            if (widthNeeded < widthNeededForButtons)
            {
                Width = widthNeededForButtons;
                panelText.Width = ultraLabelPrompt.Width + screenScrollBarWidth;
            }
            else if (widthNeeded > MAX_WIDTH)
            {
                Width = MAX_WIDTH;
                panelText.Width = MAX_WIDTH - ultraPictureBox.Width - WidthPadded -
                                  screenScrollBarWidth;
            }
            else
            {
                Width = widthNeeded;
                panelText.Width = ultraLabelPrompt.Width + screenScrollBarWidth;
            }


            // Height is capped the same way, keeping room for the caption bar, buttons and
            // padding.
            if (heightNeeded < MAX_HEIGHT)
            {
                Height = heightNeeded;
                panelText.Height = ultraLabelPrompt.Height + screenScrollBarWidth;
            }
            else
            {
                Height = MAX_HEIGHT;
                panelText.Height = MAX_HEIGHT - screenCaptionBarHeight -
                                   ultraButtonStop.Height - HeightPadded -
                                   screenScrollBarWidth;
            }
            // Continue sits just left of Stop, separated by its right margin, and takes Stop's
            // size.
            ultraButtonContinue.Left = ultraButtonStop.Left - ultraButtonContinue.Width - ultraButtonContinue.Margin.Right;
            ultraButtonContinue.Size = ultraButtonStop.Size;
            // This must come after the placement above. Without Stop, Continue moves into Stop's
            // slot at the right edge. A hidden Stop is no longer docked, so that slot is taken from
            // panel1 rather than from Stop's own, possibly stale, location.
            if (!bShowStopButton)
            {
                ultraButtonContinue.Location = new Point(panel1.ClientSize.Width - ultraButtonStop.Width, ultraButtonStop.Top);
                ultraButtonStop.Visible = false;
            }
        }

        #endregion

        /// <summary>
        /// Also disposes the image, including one handed in by the caller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (promptImage != null))
            {
                promptImage.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: Stop docked right in the bottom panel with DialogResult Cancel,
        /// Continue beside it with OK, and the label placed inside the auto-scrolling panelText.
        /// </summary>
        private void InitializeComponent()
        {
            ultraPictureBox = new UltraPictureBox();
            ultraLabelPrompt = new UltraLabel();
            panelText = new Panel();
            panel1 = new Panel();
            ultraButtonStop = new UltraButton();
            ultraButtonContinue = new UltraButton();
            panelText.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // ultraPictureBox
            // 
            ultraPictureBox.BorderShadowColor = Color.Empty;
            ultraPictureBox.Location = new Point(12, 12);
            ultraPictureBox.Name = "ultraPictureBox";
            ultraPictureBox.Size = new Size(32, 32);
            ultraPictureBox.TabIndex = 0;
            // 
            // ultraLabelPrompt
            // 
            ultraLabelPrompt.AutoSize = true;
            ultraLabelPrompt.Location = new Point(3, 3);
            ultraLabelPrompt.Name = "ultraLabelPrompt";
            ultraLabelPrompt.Size = new Size(60, 14);
            ultraLabelPrompt.TabIndex = 7;
            ultraLabelPrompt.Text = "ultraLabel1";
            ultraLabelPrompt.SizeChanged += ultraLabelPrompt_SizeChanged;
            // 
            // panelText
            // 
            panelText.AutoScroll = true;
            panelText.Controls.Add(ultraLabelPrompt);
            panelText.Location = new Point(50, 13);
            panelText.Name = "panelText";
            panelText.Size = new Size(200, 100);
            panelText.TabIndex = 8;
            // 
            // panel1
            // 
            panel1.Controls.Add(ultraButtonStop);
            panel1.Controls.Add(ultraButtonContinue);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(0, 232);
            panel1.Name = "panel1";
            panel1.Size = new Size(386, 24);
            panel1.TabIndex = 9;
            // 
            // ultraButtonStop
            // 
            ultraButtonStop.DialogResult = DialogResult.Cancel;
            ultraButtonStop.Dock = DockStyle.Right;
            ultraButtonStop.Location = new Point(311, 0);
            ultraButtonStop.Name = "ultraButtonStop";
            ultraButtonStop.Size = new Size(75, 24);
            ultraButtonStop.TabIndex = 8;
            ultraButtonStop.Text = "ultraButtonCancel";
            // 
            // ultraButtonContinue
            // 
            ultraButtonContinue.DialogResult = DialogResult.OK;
            ultraButtonContinue.Location = new Point(230, 0);
            ultraButtonContinue.Name = "ultraButtonContinue";
            ultraButtonContinue.Size = new Size(75, 23);
            ultraButtonContinue.TabIndex = 7;
            ultraButtonContinue.Text = "ultraButtonOK";
            // 
            // PromptsMessageBox
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(391, 261);
            Controls.Add(panel1);
            Controls.Add(panelText);
            Controls.Add(ultraPictureBox);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PromptsMessageBox";
            Padding = new Padding(0, 0, 5, 5);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "PromptsMessageBox";
            TopMost = true;
            Load += PromptsMessageBox_Load;
            panelText.ResumeLayout(false);
            panelText.PerformLayout();
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
