/*
 * Example host of the setting-wizard pages. It shows each IWizardPage in turn (Title as the
 * window caption, SubTitle as the header, Content in the body, Load when shown). Next runs IsValid
 * and then Save; Finish does the same on the last page and then ExportFile of every page into the
 * export folder. With an import folder, every page reads it (ResetSetting, then ImportFile) first.
 *
 *   SettingWizard.exe EXPORT_FOLDER [IMPORT_FOLDER]
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LibPluginInterface;

namespace SettingWizard
{
    public class WizardForm : Form
    {
        private readonly List<IWizardPage> _pages;
        private readonly string _exportRoot;
        private int _current = -1;
        private readonly Label _header = new Label();
        private readonly Panel _body = new Panel();
        private readonly Button _back = new Button();
        private readonly Button _next = new Button();
        private readonly Button _cancel = new Button();

        public WizardForm(List<IWizardPage> pages, string exportRoot, string importRoot)
        {
            _pages = pages;
            _exportRoot = exportRoot;
            foreach (var page in _pages.OfType<IFileImportExport>())
            {
                page.ResetSetting();
                if (importRoot != null)
                {
                    page.ImportFile(importRoot);
                }
            }

            // The pages are laid out for 6x12 font units; the host scales the same way they do.
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(513, 510);
            _header.SetBounds(10, 8, 493, 36);
            _body.SetBounds(10, 48, 493, 414);
            _back.SetBounds(253, 472, 80, 28);
            _next.SetBounds(338, 472, 80, 28);
            _cancel.SetBounds(423, 472, 80, 28);
            _back.Text = "< 戻る(&B)";
            _cancel.Text = "キャンセル";
            _back.Click += (s, e) => ShowPage(_current - 1);
            _next.Click += (s, e) => NextOrFinish();
            _cancel.Click += (s, e) => { _pages[_current].Cancel(); Close(); };
            Controls.AddRange(new Control[] { _header, _body, _back, _next, _cancel });
            ResumeLayout(false);
            ShowPage(0);
        }

        private void ShowPage(int index)
        {
            _current = index;
            IWizardPage page = _pages[index];
            _body.Controls.Clear();
            UserControl content = page.Content;
            content.Dock = DockStyle.Fill;
            _body.Controls.Add(content);
            Text = page.Title;
            _header.Text = page.SubTitle;
            _back.Enabled = 0 < index;
            _next.Text = index + 1 < _pages.Count ? "次へ(&N) >" : "完了(&F)";
            page.Load();
        }

        private void NextOrFinish()
        {
            IWizardPage page = _pages[_current];
            if (!page.IsValid)
            {
                return;
            }
            page.Save();
            if (_current + 1 < _pages.Count)
            {
                ShowPage(_current + 1);
                return;
            }
            foreach (var file in _pages.OfType<IFileImportExport>())
            {
                file.ExportFile(_exportRoot);
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }

    static class Program
    {
        /// <summary>
        /// The pages in the order the wizard shows them. The licence and completion pages are not
        /// among them: InstancesControl shows them in its own sub-wizard on Add and Edit.
        /// </summary>
        static List<IWizardPage> CreatePages()
        {
            return new List<IWizardPage> {
                new LibEnvironmentControl.SMTPControl(),
                new LibEnvironmentControl.SNMPControl(),
                new LibInstanceControl.InstancesControl(),
            };
        }

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 1 || 2 < args.Length)
            {
                Console.Error.WriteLine("usage: SettingWizard.exe EXPORT_FOLDER [IMPORT_FOLDER]");
                return 1;
            }
            string exportRoot = Path.GetFullPath(args[0]);
            string importRoot = args.Length == 2 ? Path.GetFullPath(args[1]) : null;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            using (var form = new WizardForm(CreatePages(), exportRoot, importRoot))
            {
                Application.Run(form);
                if (form.DialogResult == DialogResult.OK)
                {
                    Console.WriteLine("exported: " + exportRoot);
                    return 0;
                }
            }
            return 2;
        }
    }
}
