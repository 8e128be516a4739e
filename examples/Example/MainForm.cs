/*
 * The host's part of a CalnoRix program: a main Form with a SmartForm page host, one SmartInnerForm
 * page and a few Smart controls, showing the main page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalnoRix;

namespace Example
{
    /// <summary>
    /// Main window of the example: it builds every control and page in its constructor, and Main
    /// runs it.
    /// </summary>
    public class MainForm : Form
    {
        private readonly SmartForm smartForm = new SmartForm();
        private readonly SmartInnerForm settingsPage = new SmartInnerForm();

        public MainForm()
        {
            Text = "CalnoRix example";
            // The four controls below go straight into this window's Controls, next to the page
            // host rather than inside a page.
            var label = new SmartLabel { Text = "Brightness", Location = new Point(20, 20), Size = new Size(200, 30) };
            var trackBar = new SmartTrackBar { Location = new Point(20, 60), Size = new Size(300, 40) };
            // A plain TextBox, not a Smart control, placed among the Smart ones.
            var textBox = new TextBox { Location = new Point(20, 120), Width = 200 };
            var button = new SmartButton { Text = "OK", Location = new Point(20, 160), Size = new Size(120, 40) };
            // The settings page gets its own label as a child, so that label moves and shows with
            // that page.
            settingsPage.Controls.Add(new SmartLabel { Text = "Settings page", Location = new Point(20, 20), Size = new Size(200, 30) });

            Controls.Add(label);
            Controls.Add(trackBar);
            Controls.Add(textBox);
            Controls.Add(button);
            Controls.Add(smartForm);
            Controls.Add(settingsPage);

            // The host is given this window and the settings page before Show(0) is called.
            smartForm.MainForm = this;
            smartForm.AddChildForm(settingsPage);
            smartForm.Show(0);
        }

        /// <summary>
        /// Windows Forms needs its UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // Runs the message loop until this window closes.
            Application.Run(new MainForm());
        }
    }
}
