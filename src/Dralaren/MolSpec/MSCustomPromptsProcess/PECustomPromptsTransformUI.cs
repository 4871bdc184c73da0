using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Dralaren.MolSpec.MSControls;
using Dralaren.MolSpec.MSInterfaces;
using Dralaren.MolSpec.MSProcessBase;
using Dralaren.MolSpec.Support;

namespace Dralaren.MolSpec.MSCustomPromptsProcess
{
    /// <summary>
    /// transform UI object that presents a custom prompt to the user while a process chain runs
    /// </summary>
    internal class PECustomPromptsTransformUI :
               PESimpleTransformUIImpl<PECustomPromptsSetupDisplay>
    {

        #region Object creation/destruction/ICloneable
        /// <summary>
        /// default constructor
        /// </summary>
        public PECustomPromptsTransformUI()
        {
        }
        #endregion


        #region PESimpleTransformUIImpl Methods
        /// <summary>
        /// host calls this after instantiation to allow the transform to link to the process plugin and the current graph
        /// </summary>
        /// <param name="pGraph">host's current tab's IMSPlugin interface</param>
        /// <param name="tabID">host's current tab's identifier</param>
        /// <param name="pProcess">process plugin owning this transform</param>
        /// <param name="sourceGraphSpectra">spectra currently in the tab on which this process chain was invoked.</param>
        /// <param name="centralParameters">host's stored set of name/value pairs uniquely associated with this instance</param>
        public override void Initialize(
                                IMSPlugin pGraph,
                                string tabID,
                                IMSProcess pProcess,
                                List<NamedIDSet2C1I> sourceGraphSpectra,
                                System.Collections.CollectionBase centralParameters)
        {
            base.Initialize(pGraph, tabID, pProcess, sourceGraphSpectra, centralParameters);
            // The setup display is built only when a process chain is present; otherwise
            // setupDisplay keeps whatever the base class left.
            if (ProcessChain != null)
            {
                this.setupDisplay = new PECustomPromptsSetupDisplay();
                this.setupDisplay.Initialize(this, transformParameters);
            }
        }

        /// <summary>
        /// shows the configured prompt to the user and decides whether the process chain continues.
        /// 
        /// the plot contents are not altered; the result spectra are cleared.
        /// </summary>
        /// <param name="processChainID"> current process chain id</param>
        /// <param name="instanceID">plot tab ID</param>
        /// <param name="stepIndex">index this process chain's execution occurs</param>
        /// <param name="executionSummary">record of total prior transform effects performed for this process chain</param>
        /// <param name="processingSpectra">spectra the chain has created to transmit to successive clients</param>
        /// <param name="resultSpectra">transform result that may overwrite the plot area</param>
        /// <param name="overwrite">indicates whether the transform is self-contained and will overwrite the plot area</param>
        /// <param name="stepVisibility">flag that indicates whether the 'result spectra' should be calculated or not</param>
        public override bool RunTransformEx(
                                string processChainID,
                                string instanceID,
                                int stepIndex,
                                string executionSummary,
                                ref List<NamedIDSet2C1I> processingSpectra,
                                ref List<NamedIDSet2C1I> resultSpectra,
                                out bool overwrite,
                                bool stepVisibility )
        {
            bool continueExecution = true;

            bool showCancel;
            // The unboxing cast throws if "ShowCancelBtn" is missing or not a bool, so the
            // parameter set must always hold it.
            if ((bool)transformParameters["ShowCancelBtn"] == true)
            {
                showCancel = true;
            }
            else
            {
                showCancel = false;
            }


            string caption = (string)transformParameters["Caption"];
            string prompt = (string)transformParameters["Prompt"];

            Image selectedIcon = null;
            // "Image" is optional; without it the box falls back to the system warning icon.
            if (transformParameters.Contains("Image"))
            {
                // The stored value is an image ID, not an image, and GetImageFromImageID turns it
                // into the picture to show.
                selectedIcon = PECustomPromptsSetupDisplay.GetImageFromImageID((int)transformParameters["Image"]);
            }
            else
            {
                selectedIcon = SystemIcons.Warning.ToBitmap();
            }

            SendOrPostCallback dlgThread =
                                 new SendOrPostCallback(ShowPromptsMessageBox);
            // Button texts come from this assembly's first module, so the Continue and Stop labels
            // follow its localized resources.
            ModuleLocalString stringLoader = new ModuleLocalString(
                                              System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0]);
            // The Stop text is passed even when showCancel is false; the flag alone decides
            // whether that button appears.
            PromptsMessageBox msgBoxPromptsDlg =
                                new PromptsMessageBox(
                                    prompt,
                                    caption,
                                    selectedIcon,
                                    stringLoader.LString(ResIds.IDS_BTN_CONTINUE),
                                    stringLoader.LString(ResIds.IDS_BTN_STOP),
                                    showCancel
                                    );

            // Send blocks until the box closes on the host's GUI thread, so the DialogResult read
            // below is already final; Post would return at once and the chain would not pause.
            processPlugin.HostApplication.GuiContext.Send(dlgThread, msgBoxPromptsDlg);

            // Only Cancel stops the chain; any other result, including the box closed another way,
            // lets it continue.
            if (msgBoxPromptsDlg.DialogResult == DialogResult.Cancel)
            {
                continueExecution = false;
            }

            // The plot is left as it was: nothing is written back and the result list is emptied
            // whether the user continues or stops.
            overwrite = false;
            resultSpectra.Clear();
            return continueExecution;
        }

        /// <summary>
        /// internal function that presents the dialog box to the user
        /// </summary>
        /// <param name="data">box to present</param>
        private void ShowPromptsMessageBox(object data)
        {
            // data is always the PromptsMessageBox passed to Send above.
            // It is disposed here, on the GUI thread that made its window; its DialogResult stays
            // readable for RunTransformEx.
            PromptsMessageBox msgBoxPromptsDlg = (PromptsMessageBox)data;
            msgBoxPromptsDlg.ShowDialog();
            msgBoxPromptsDlg.Dispose();
        }

        #endregion

    }
}
