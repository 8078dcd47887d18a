// Stand-in for Excel's Application object (Microsoft.Office.Interop.Excel.ApplicationClass) and its window and
// workbook collection. No Excel process is started: workbooks live in memory (EPPlus) until they are saved.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class ApplicationClass
    {
        private readonly Workbooks workbooks;
        private readonly Window activeWindow;

        public ApplicationClass()
        {
            workbooks = new Workbooks(this);
            activeWindow = new Window(this);
            SheetsInNewWorkbook = 1;
        }

        /// <summary>Version string as Excel gives it ("16.0": a version that writes xls, xlsx and pdf).</summary>
        public string Version
        {
            get { return "16.0"; }
        }

        /// <summary>
        /// Visible, DisplayAlerts and UserControl are only stored and change nothing here. In Excel
        /// they show the window, suppress prompts and hand control to the user.
        /// </summary>
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public bool UserControl { get; set; }
        public int SheetsInNewWorkbook { get; set; }

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        public Workbook ActiveWorkbook { get; internal set; }

        public object ActiveSheet
        {
            get { return ActiveWorkbook == null ? null : ActiveWorkbook.ActiveSheet; }
        }

        public Window ActiveWindow
        {
            get { return activeWindow; }
        }

        public double CentimetersToPoints(double Centimeters)
        {
            return Centimeters * 72.0 / 2.54;
        }

        /// <summary>Closes every workbook without saving.</summary>
        public void Quit()
        {
            workbooks.Close();
        }
    }

    /// <summary>The window of the active sheet.</summary>
    public class Window
    {
        private readonly ApplicationClass application;

        internal Window(ApplicationClass application)
        {
            this.application = application;
        }

        private Worksheet Sheet
        {
            get { return application.ActiveSheet as Worksheet; }
        }

        public bool DisplayGridlines
        {
            get { return Sheet == null || Sheet.ShowGridLines; }
            set { if (Sheet != null) Sheet.ShowGridLines = value; }
        }

        public object Zoom
        {
            get { return Sheet == null ? 100 : Sheet.ViewZoom; }
            set { if (Sheet != null) Sheet.ViewZoom = Convert.ToInt32(value); }
        }
    }

    public class Workbooks : IEnumerable
    {
        private readonly ApplicationClass application;
        private readonly List<Workbook> list = new List<Workbook>();

        internal Workbooks(ApplicationClass application)
        {
            this.application = application;
        }

        public ApplicationClass Application
        {
            get { return application; }
        }

        public int Count
        {
            get { return list.Count; }
        }

        public Workbook this[object Index]
        {
            get
            {
                if (Index is string)
                {
                    foreach (Workbook book in list)
                    {
                        if (string.Equals(book.Name, (string)Index, StringComparison.OrdinalIgnoreCase)) return book;
                    }
                    // A name that matches no workbook throws ArgumentException here, whereas
                    // Excel's COM collection raises a COMException.
                    throw new ArgumentException("No workbook named " + Index);
                }
                return list[Convert.ToInt32(Index) - 1];
            }
        }

        /// <summary>Adds a new empty workbook (a template argument is not supported: the code builds every sheet itself).</summary>
        public Workbook Add(object Template = null)
        {
            if (Template != null && !(Template is System.Reflection.Missing) && !(Template is XlWBATemplate))
            {
                throw new NotSupportedException("Workbook templates are not supported by this stand-in.");
            }
            Workbook book = new Workbook(application, "Book" + (list.Count + 1));
            list.Add(book);
            application.ActiveWorkbook = book;
            return book;
        }

        internal void Remove(Workbook book)
        {
            list.Remove(book);
            if (application.ActiveWorkbook == book)
            {
                application.ActiveWorkbook = list.Count > 0 ? list[list.Count - 1] : null;
            }
        }

        public void Close()
        {
            foreach (Workbook book in list.ToArray())
            {
                book.Close(false);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return list.ToArray().GetEnumerator();
        }
    }
}
