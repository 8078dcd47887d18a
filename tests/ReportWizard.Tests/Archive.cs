using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ReportCreater.Tests;
using Xunit;
using Callback = ReportCreater.ArchiveDbBase.ArchiveAsyncCallback;

namespace ReportWizard.Tests
{
    /// <summary>
    /// The wizard as MainLoop leaves it after its archive step, behind the licence step: the period
    /// step set to January 2024 (the month of the stand-in's logs), FormMain's archive step connected
    /// to the SQL stand-in (ArchiveServer's archive plus a VMware instance), and the connection taken
    /// over as MainLoop takes it over, so that FormMain's own callbacks fill the instance, recipient
    /// and feature steps. Made and used on the UI thread (inside Ui.Run).
    /// </summary>
    sealed class Archive : IDisposable
    {
        const string ProductsAndVMware =
            "INSERT INTO bom_product_info VALUES ('20100', '00', 'BOM', 'SP2', 'Windows');\n" +
            "INSERT INTO bom_product_info VALUES ('15100', '00', 'BOM', 'SP2', 'VMware');\n" +
            "INSERT INTO bom_machine VALUES (3, 'VC01');\n" +
            "INSERT INTO bom_instance VALUES (103, 3, 'VC01_BOM', 1, '15100', '00');\n";

        public readonly ArchiveServer Server = new ArchiveServer(ProductsAndVMware);
        public readonly FormMain Main = new FormMain();

        public Archive()
        {
            FormPeriod period = Step<FormPeriod>("formPeriod");
            Ui.Field<DateTimePicker>(period, "dateTimePickerOutputMonth").Value = new DateTime(2024, 1, 1);
            Ui.Field<DateTimePicker>(period, "dateTimePickerOutputYear").Value = new DateTime(2024, 1, 1);

            FormDbConnect db = Step<FormDbConnect>("formDbConnect");
            Ui.Script(Ui.When(() => Ui.Shown<FormDbConnect>() != null, () =>
            {
                Ui.Field<TextBox>(db, "textBoxServer").Text = Server.Server;
                Ui.Field<TextBox>(db, "textBoxPassword").Text = ArchiveServer.Password;
                Ui.Click(db, "buttonNext");
            }));
            Assert.Equal(DialogResult.Yes, db.ShowDialog());
            Assert.True(db.archiveDb.IsConnected());

            typeof(FormMain).GetField("archiveDb", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Main, db.archiveDb);
            db.archiveDb.GetInstanceInfoListAsync(MainCallback("CallBackSelectInstanceList"));
            db.archiveDb.GetEventLogNameListAsync(MainCallback("CallBackSelectEventLogNameList"));
        }

        /// <summary>One of FormMain's step dialogs.</summary>
        public T Step<T>(string field)
        {
            return Ui.Field<T>(Main, field);
        }

        static T[] Fields<T>(object owner)
        {
            return owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(f => typeof(T).IsAssignableFrom(f.FieldType)).Select(f => (T)f.GetValue(owner)).ToArray();
        }

        Callback MainCallback(string name)
        {
            return (Callback)Delegate.CreateDelegate(typeof(Callback), Main, name);
        }

        public void Dispose()
        {
            Step<FormDbConnect>("formDbConnect").archiveDb.Cleannup();
            // FormMain keeps its steps and never disposes them; they are disposed here, on the UI thread (Mono's
            // finalizer of a menu's text box calls GDI+ after the runner has unloaded the test domain), their menus
            // too: Mono's ContextMenuStrip(IContainer) does not join the form's container.
            foreach (Form step in Fields<Form>(Main))
            {
                foreach (ContextMenuStrip menu in Fields<ContextMenuStrip>(step)) menu.Dispose();
                step.Dispose();
            }
            Main.Dispose();
            Server.Dispose();
        }
    }
}
