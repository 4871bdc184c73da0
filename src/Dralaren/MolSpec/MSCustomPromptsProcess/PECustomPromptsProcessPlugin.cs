#region

using System;
using System.Drawing;
using System.Windows.Forms;
using Dralaren.MolSpec.MSInterfaces;
using Dralaren.MolSpec.MSProcessBase;
using Dralaren.MolSpec.Support;

#endregion

namespace Dralaren.MolSpec.MSCustomPromptsProcess
{
    /// <summary>
    /// This class implements a plugin PE process.
    /// </summary>
    public class PECustomPromptsProcessPlugin
        : PEProcessPluginBase
    {
        #region Constructors
        /// <summary>
        /// Constructor for custom prompts transform.
        /// </summary>
        public PECustomPromptsProcessPlugin()
        {
            m_strDisplayName = LString(ResIds.IDS_DISPLAY_NAME);
            iconFile = "";
            m_UILocation = UILocation.ACTION_AREA_SURROUND;
            m_strID = "0245a0d2-280a-11dd-9a43-00142250015e";
            UIClass = TransformUIClass.PromptForExternalFile;
            InitializeTransformParameters();
        }

        #endregion

        #region Member Functions
        /// <summary>
        /// Method to populate the default parameters of the custom prompt transform.
        /// </summary>
        private void InitializeTransformParameters()
        {
            // Defaults are empty caption and prompt, Stop button shown, and the None entry of the
            // setup list as Image. Nothing is added when centralTransformParameters is null.
            try
            {
                if (centralTransformParameters != null)
                {
                    centralTransformParameters.Add("Caption", "");
                    centralTransformParameters.Add("Prompt", "");
                    centralTransformParameters.Add("ShowCancelBtn", true);
                    centralTransformParameters.Add("Image", (int) MessageBoxIcon.None);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
