using System;
using System.Drawing;
using System.Windows.Forms;

namespace POSLinkTest
{
    static class Program
    {
        /// <summary>
        /// Opens the main window: a Report page and a Manage page.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            TabControl tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;
            foreach (UserControl page in new UserControl[] { new Report(), new Manage() })
            {
                TabPage tab = new TabPage(page.Name);
                page.Dock = DockStyle.Fill;
                tab.Controls.Add(page);
                tabs.TabPages.Add(tab);
            }
            // Scaled like the pages, so that the window grows with them where the font is larger.
            Form main = new Form();
            main.SuspendLayout();
            main.AutoScaleDimensions = new SizeF(6F, 13F);
            main.AutoScaleMode = AutoScaleMode.Font;
            main.ClientSize = new Size(980, 670);
            main.Text = "POSLinkTest";
            main.Controls.Add(tabs);
            main.ResumeLayout(false);
            Application.Run(main);
        }
    }
}
