/*
 * Tests the custom prompts plug-in along the path a host takes. NewPlugin gives it a host whose
 * GUI context is a plain SynchronizationContext, Join finds and initializes its transform UI, and
 * Show puts the setup panel in a form. Tests edit the panel's controls and check the shared
 * parameter collection and the settings-changed events. They also run the step and check what it
 * returns and how it leaves the spectrum lists. Answer drives the modal prompt box with a WinForms
 * timer that ticks inside the dialog's message loop, reads the box, and clicks one of its buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Dralaren.MolSpec.MSControls;
using Dralaren.MolSpec.MSCustomPromptsProcess;
using Dralaren.MolSpec.MSInterfaces;
using Dralaren.MolSpec.MSProcessBase;
using Xunit;
using Timer = System.Windows.Forms.Timer;

/// <summary>the plug-in joined as a host joins it: plug-in, its transform UI, its setup panel in a form</summary>
public class PromptsStepTests
{
    [Fact]
    public void NewPluginCarriesItsDisplayNameAndDefaults()
    {
        PECustomPromptsProcessPlugin plugin = new PECustomPromptsProcessPlugin();
        MSParameterCollection table = plugin.centralTransformParameters;

        Assert.Equal("Custom Prompts", plugin.DisplayName);
        Assert.Equal(4, table.Count);
        // The four defaults are read by name, so this checks their values but not the order of the
        // entries.
        Assert.Equal(new object[] { "", "", true, 0 },
            new[] { table["Caption"], table["Prompt"], table["ShowCancelBtn"], table["Image"] });
    }

    [Fact]
    public void SetupPanelShowsTheStoredValuesAndReportsEachEdit()
    {
        PECustomPromptsProcessPlugin plugin = NewPlugin();
        MSParameterCollection table = plugin.centralTransformParameters;
        table["Caption"] = "Check";
        table["Prompt"] = "Insert\nsample";
        table["ShowCancelBtn"] = false;
        // The values are stored before Join, so the panel is expected to be initialized from them
        // rather than from the defaults.
        table["Image"] = 32;
        PETransformUIImpl transformUI = Join(plugin);
        List<ProcessSettingsChangedEventArgs> changes = new List<ProcessSettingsChangedEventArgs>();
        transformUI.ProcessSettingsChanged += (sender, args) => changes.Add(args);

        using (Form form = Show(transformUI))
        {
            TextBox caption = Find<TextBox>(form, "ultraTextEditorCaption");
            TextBox prompt = Find<TextBox>(form, "ultraTextEditorPrompt");
            CheckBox showStop = Find<CheckBox>(form, "ultraCheckEditorShowCancel");
            PELabeledComboBox images = Find<PELabeledComboBox>(form, "cbIconSelection");
            Assert.Equal("Check", caption.Text);
            // The prompt was stored with a bare line feed, but the editor is expected to show it
            // with a carriage return and line feed.
            Assert.Equal("Insert\r\nsample", prompt.Text);
            Assert.False(showStop.Checked);
            Assert.Equal(new[] { "Custom Prompts", "Caption", "Prompt", "Show Stop Button", "Image", "Preview" },
                new[] { Find<Control>(form, "ultraGroupBox1").Text, Find<Control>(form, "ultraLabelCaption").Text,
                    Find<Control>(form, "ultraLabelPrompt").Text, showStop.Text, images.Label,
                    Find<Control>(form, "btnTest").Text });
            Assert.Equal(new[] { "None", "Information", "Question", "Warning", "Error" },
                images.ListItems.Select(item => item.DisplayText));
            Assert.Equal(32, images.SelectedItem.DataValue);
            // A second Join over the same table builds a fresh transform UI. By now the stored
            // prompt is expected to hold the editor's CRLF form, and the new Join must leave it
            // so.
            Join(plugin);
            Assert.Equal("Insert\r\nsample", table["Prompt"]);

            caption.Text = "New";
            // Each edit is expected to reach the table at once and to raise a settings-changed
            // event whose summary already reflects it.
            Assert.Equal("New", table["Caption"]);
            Assert.StartsWith("Caption: New", changes.Last().ParametersSummary);
            prompt.Text = "Go";
            Assert.Equal("Go", table["Prompt"]);
            Assert.Contains("Prompt: Go", changes.Last().ParametersSummary);
            showStop.Checked = true;
            Assert.Equal(true, table["ShowCancelBtn"]);
            Assert.Contains("Show Stop: Yes", changes.Last().ParametersSummary);
            // Index 4 is the fifth item, Error in the list checked above, and its stored value is
            // expected to be 16.
            images.SelectedIndex = 4;
            Assert.Equal(16, table["Image"]);
            Assert.EndsWith("Image: Error", changes.Last().ParametersSummary);
            // The event must carry the very collection the plug-in owns, not a copy.
            Assert.Same(table, changes.Last().Parameters);
        }
    }

    [Fact]
    public void SummaryJoinsTheFourPartsWithTheListSeparatorAndIsEmptyWithoutShowCancelBtn()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // The invariant culture is read-only, so it is cloned before its list separator is
        // changed. The expected text below shows the separator followed by a space.
        CultureInfo semicolon = (CultureInfo) CultureInfo.InvariantCulture.Clone();
        semicolon.TextInfo.ListSeparator = ";";
        Thread.CurrentThread.CurrentCulture = semicolon;
        try
        {
            PECustomPromptsProcessPlugin plugin = NewPlugin();
            plugin.centralTransformParameters["Caption"] = "A";
            plugin.centralTransformParameters["Prompt"] = "B";
            plugin.centralTransformParameters["ShowCancelBtn"] = false;
            plugin.centralTransformParameters["Image"] = 48;
            Assert.Equal("Caption: A; Prompt: B; Show Stop: No; Image: Warning",
                Join(plugin).SetupControl.ParametersSummary);

            // This relies on entry 2 being ShowCancelBtn. With that entry gone, the summary is
            // expected to be empty.
            plugin.centralTransformParameters.RemoveAt(2);
            Assert.Equal("", Join(plugin).SetupControl.ParametersSummary);
        }
        finally
        {
            // The thread's culture is restored even if an assertion fails, so later tests on this
            // thread are unaffected.
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void RunStopsTheChainOnStopAndGoesOnOnContinue()
    {
        PETransformUIImpl transformUI = Join(NewPlugin());
        bool stopShown = false;

        // NewPlugin leaves ShowCancelBtn at its default of true, so Stop must be visible. Clicking
        // it must make the run report that the chain stops.
        Answer("ultraButtonStop", () => Assert.False(Run(transformUI)),
            box => stopShown = Find<Button>(box, "ultraButtonStop").Visible);
        Assert.True(stopShown);
        Answer("ultraButtonContinue", () => Assert.True(Run(transformUI)), box => { });
    }

    [Theory]
    [InlineData(16, "Error")]
    [InlineData(0, null)]
    [InlineData(-1, "Warning")]
    public void RunShowsTheChosenIconNoneForZeroAndWarningWithoutImage(int image, string icon)
    {
        PECustomPromptsProcessPlugin plugin = NewPlugin();
        plugin.centralTransformParameters["Caption"] = "Sample";
        plugin.centralTransformParameters["Prompt"] = "Load the sample";
        plugin.centralTransformParameters["Image"] = image;
        if (image < 0)
        {
            plugin.centralTransformParameters.RemoveAt(3);
        }
        PETransformUIImpl transformUI = Join(plugin);
        string[] shown = null;
        Image shownIcon = null;

        Answer("ultraButtonContinue", () => Run(transformUI), box =>
        {
            shown = new[] { box.Text, Find<Label>(box, "ultraLabelPrompt").Text,
                Find<Button>(box, "ultraButtonContinue").Text, Find<Button>(box, "ultraButtonStop").Text };
            // The image is copied into a new bitmap while the box is still open, so the comparison
            // after it closes does not read the box's own image.
            shownIcon = Copy(Find<PictureBox>(box, "ultraPictureBox").Image);
        });

        Assert.Equal(new[] { "Sample", "Load the sample", "Continue", "Stop" }, shown);
        AssertIcon(icon, shownIcon);
    }

    [Fact]
    public void PreviewShowsTheEditorsCurrentPromptWithoutStopWhenUnchecked()
    {
        using (Form form = Show(Join(NewPlugin())))
        {
            Find<TextBox>(form, "ultraTextEditorCaption").Text = "Preview caption";
            Find<TextBox>(form, "ultraTextEditorPrompt").Text = "Preview prompt";
            Find<CheckBox>(form, "ultraCheckEditorShowCancel").Checked = false;
            // Index 1 is Information in the item list. The preview must use these unsaved editor
            // values and hide Stop because the check box is cleared.
            Find<PELabeledComboBox>(form, "cbIconSelection").SelectedIndex = 1;
            object[] shown = null;
            Image shownIcon = null;

            // Clicking the panel's preview button is expected to open the same prompt box that a
            // run opens.
            Answer("ultraButtonContinue", () => Find<Button>(form, "btnTest").PerformClick(), box =>
            {
                shown = new object[] { box.Text, Find<Label>(box, "ultraLabelPrompt").Text,
                    Find<Button>(box, "ultraButtonStop").Visible };
                shownIcon = Copy(Find<PictureBox>(box, "ultraPictureBox").Image);
            });

            Assert.Equal(new object[] { "Preview caption", "Preview prompt", false }, shown);
            AssertIcon("Information", shownIcon);
        }
    }

    [Fact]
    public void BoxWithoutStopPutsContinueInStopsPlace()
    {
        using (PromptsMessageBox box = new PromptsMessageBox("Short", "Caption", null, "Continue", "Stop", false))
        {
            box.Show();
            Button continueButton = Find<Button>(box, "ultraButtonContinue");
            Assert.False(Find<Button>(box, "ultraButtonStop").Visible);
            // With Stop hidden, Continue is expected to sit at the right edge and top of the
            // button panel, where Stop would be.
            Assert.Equal(Find<Panel>(box, "panel1").ClientSize.Width, continueButton.Right);
            Assert.Equal(0, continueButton.Top);
        }
    }

    [Fact]
    public void LongPromptStopsTheBoxAt640By480()
    {
        // 60 lines of 150 characters are far larger than the box may grow, so its size must stop
        // at 640 by 480.
        string prompt = string.Join("\n", Enumerable.Repeat(new string('x', 150), 60));
        using (PromptsMessageBox box = new PromptsMessageBox(prompt, "Caption", null, "Continue", "Stop", true))
        {
            box.Show();
            Assert.Equal(new Size(640, 480), box.Size);
        }
    }

    private static PECustomPromptsProcessPlugin NewPlugin()
    {
        // A plain SynchronizationContext runs Send callbacks directly on the calling thread, so
        // the tests need no GUI thread of their own.
        return new PECustomPromptsProcessPlugin
            { HostApplication = new MSHostApplication { GuiContext = new SynchronizationContext() } };
    }

    /// <summary>finds the transform UI class by its base type, as a host does, and initializes it</summary>
    private static PETransformUIImpl Join(PECustomPromptsProcessPlugin plugin)
    {
        // This lookup matches the host's. Single throws unless exactly one type in the plug-in's
        // assembly derives from PETransformUIImpl, and each call builds a new instance.
        Type type = typeof(PECustomPromptsProcessPlugin).Assembly.GetTypes()
            .Single(t => typeof(PETransformUIImpl).IsAssignableFrom(t));
        PETransformUIImpl transformUI = (PETransformUIImpl) Activator.CreateInstance(type);
        transformUI.ProcessChain = new object();
        transformUI.Initialize(null, "tab", plugin, new List<NamedIDSet2C1I>(), plugin.centralTransformParameters);
        return transformUI;
    }

    private static Form Show(PETransformUIImpl transformUI)
    {
        // The caller owns the form and disposes it, which also disposes the setup panel inside it.
        Form form = new Form();
        form.Controls.Add(transformUI.SetupControl);
        form.Show();
        return form;
    }

    private static T Find<T>(Control parent, string name) where T : Control
    {
        // Searches nested controls too. Single throws if the name is missing or is used more than
        // once.
        return (T) parent.Controls.Find(name, true).Single();
    }

    /// <summary>runs the step as a chain does and checks that it leaves the plot alone</summary>
    private static bool Run(PETransformUIImpl transformUI)
    {
        List<NamedIDSet2C1I> processing = new List<NamedIDSet2C1I>();
        // The result list starts with one item, so the Empty check proves the step clears it
        // rather than merely adding nothing.
        List<NamedIDSet2C1I> result = new List<NamedIDSet2C1I> { new NamedIDSet2C1I() };
        bool overwrite;
        bool goesOn = transformUI.RunTransformEx("chain", "tab", 0, "", ref processing, ref result, out overwrite, true);
        Assert.False(overwrite);
        Assert.Empty(result);
        return goesOn;
    }

    /// <summary>
    /// hands the prompt box that open() shows to look(), which reads it before it closes, then clicks
    /// the named button; a box that the click leaves open is closed with Abort, so that the test
    /// fails instead of hanging
    /// </summary>
    private static void Answer(string button, Action open, Action<PromptsMessageBox> look)
    {
        PromptsMessageBox box = null;
        DialogResult clicked = DialogResult.None;
        // A Windows Forms timer ticks through the message loop, which the modal box runs while
        // open() blocks. Started before open(), its first tick comes 50 ms into that loop.
        using (Timer timer = new Timer { Interval = 50 })
        {
            timer.Tick += (sender, args) =>
            {
                PromptsMessageBox shown = Application.OpenForms.OfType<PromptsMessageBox>().FirstOrDefault(form => form.Visible);
                // The box is still visible a tick after the click, so it is closed with Abort. The
                // final Equal then fails, because Abort differs from the clicked button's result.
                if (shown != null && shown == box)
                {
                    box.DialogResult = DialogResult.Abort;
                }
                else if (shown != null)
                {
                    box = shown;
                    look(box);
                    // The button's DialogResult is taken before the click, to compare with the
                    // result the box ends with.
                    clicked = Find<Button>(box, button).DialogResult;
                    Find<Button>(box, button).PerformClick();
                }
            };
            timer.Start();
            open();
        }
        // A null box means no prompt box was ever visible while open() ran.
        Assert.NotNull(box);
        Assert.Equal(clicked, box.DialogResult);
    }

    private static Image Copy(Image image)
    {
        return image == null ? null : new Bitmap(image);
    }

    private static void AssertIcon(string systemIcon, Image shown)
    {
        if (systemIcon == null)
        {
            Assert.Null(shown);
            return;
        }
        // The icon is fetched by name from the SystemIcons property with that name. It is turned
        // into a bitmap and compared in size and then pixel by pixel.
        Bitmap expected = ((Icon) typeof(SystemIcons).GetProperty(systemIcon).GetValue(null)).ToBitmap();
        Bitmap actual = (Bitmap) shown;
        Assert.Equal(expected.Size, actual.Size);
        for (int x = 0; x < expected.Width; x++)
        {
            for (int y = 0; y < expected.Height; y++)
            {
                Assert.Equal(expected.GetPixel(x, y), actual.GetPixel(x, y));
            }
        }
    }
}
