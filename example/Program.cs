// Example host: plays the host program's part. It loads the plug-in, shows its setup panel with
// the parameters summary, and runs its step as a process chain does.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Dralaren.MolSpec.MSCustomPromptsProcess;
using Dralaren.MolSpec.MSInterfaces;
using Dralaren.MolSpec.MSProcessBase;

internal static class Program
{
    /// <summary>
    /// Windows Forms needs a single-threaded apartment on the thread that runs its message loop and
    /// modal dialogs.
    /// </summary>
    [STAThread]
    private static void Main()
    {
        Form window = new Form { ClientSize = new Size(503, 420) };
        // This is built after the form because creating the first control installs the Windows
        // Forms synchronization context on this thread. That makes Current here the GUI context
        // rather than null.
        PECustomPromptsProcessPlugin plugin = new PECustomPromptsProcessPlugin
            { HostApplication = new MSHostApplication { GuiContext = SynchronizationContext.Current } };
        window.Text = plugin.DisplayName;

        // Picks the one type in the plug-in's assembly that derives from PETransformUIImpl, as a
        // host does. Single throws unless exactly one type there matches.
        Type type = typeof(PECustomPromptsProcessPlugin).Assembly.GetTypes()
            .Single(t => typeof(PETransformUIImpl).IsAssignableFrom(t));
        PETransformUIImpl transformUI = (PETransformUIImpl) Activator.CreateInstance(type);
        transformUI.ProcessChain = new object();
        // The plug-in's own parameter collection is handed over, so edits in the panel land in
        // plugin.centralTransformParameters.
        transformUI.Initialize(null, "example", plugin, new List<NamedIDSet2C1I>(), plugin.centralTransformParameters);

        PEProcessControlImpl panel = transformUI.SetupControl;
        panel.Dock = DockStyle.Top;
        Label summary = new Label { Dock = DockStyle.Fill, Padding = new Padding(8), Text = panel.ParametersSummary };
        Label outcome = new Label { Dock = DockStyle.Bottom, Padding = new Padding(8, 0, 0, 0) };
        Button run = new Button { Dock = DockStyle.Bottom, Text = "Run" };
        // Keeps the summary label in step with every settings change the panel reports.
        transformUI.ProcessSettingsChanged += (sender, args) => summary.Text = args.ParametersSummary;
        run.Click += (sender, args) =>
        {
            // The button stays disabled until the worker posts its result back, so a second run
            // cannot start while a prompt is still open.
            run.Enabled = false;
            // Off the GUI thread, as a chain runs, so that the GUI context's Send blocks until the box closes.
            ThreadPool.QueueUserWorkItem(state =>
            {
                List<NamedIDSet2C1I> processing = new List<NamedIDSet2C1I>();
                List<NamedIDSet2C1I> result = new List<NamedIDSet2C1I>();
                bool overwrite;
                bool goesOn = transformUI.RunTransformEx("chain", "example", 0, "", ref processing, ref result,
                    out overwrite, true);
                string text = goesOn ? "Run: the chain goes on." : "Run: the chain stops.";
                Console.WriteLine(text);
                // Labels belong to the GUI thread, so the outcome is marshalled back with
                // BeginInvoke, which does not wait for it.
                window.BeginInvoke((Action) (() =>
                {
                    outcome.Text = text;
                    run.Enabled = true;
                }));
            });
        };
        // Docking is laid out from the last control to the first. Run therefore takes the bottom
        // edge, the outcome label sits above it, the panel takes the top, and the summary, added
        // first, fills the rest.
        window.Controls.AddRange(new Control[] { summary, panel, outcome, run });
        Application.Run(window);
    }
}
