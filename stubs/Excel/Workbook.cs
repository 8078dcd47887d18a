// Stand-in for Excel's Workbook and Sheets objects (Microsoft.Office.Interop.Excel). The workbook is held in memory
// by EPPlus 4.5.3.3; SaveAs writes it as .xlsx and has LibreOffice (headless) convert it for .xls, and
// ExportAsFixedFormat has LibreOffice convert it to PDF.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using OfficeOpenXml;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        private readonly ApplicationClass application;
        private ExcelPackage package;
        private readonly Sheets sheets;
        private string name;
        private string fullName;

        internal Workbook(ApplicationClass application, string name)
        {
            this.application = application;
            this.name = name;
            package = new ExcelPackage();
            sheets = new Sheets(this);
            int count = Math.Max(1, application.SheetsInNewWorkbook);
            for (int i = 0; i < count; i++)
            {
                sheets.AddSheet(null, null);
            }
            ActiveSheet = sheets[1];
            Saved = true;
        }

        internal ExcelPackage Package
        {
            get { return package; }
        }

        public ApplicationClass Application
        {
            get { return application; }
        }

        public string Name
        {
            get { return name; }
        }

        public string FullName
        {
            get { return fullName ?? name; }
        }

        public bool Saved { get; set; }

        public Sheets Worksheets
        {
            get { return sheets; }
        }

        public Sheets Sheets
        {
            get { return sheets; }
        }

        public object ActiveSheet { get; internal set; }

        public void Activate()
        {
            application.ActiveWorkbook = this;
        }

        /// <summary>
        /// This stub ignores Password, WriteResPassword, ReadOnlyRecommended, CreateBackup,
        /// AccessMode, ConflictResolution, AddToMru and the text arguments, which Excel applies. It
        /// also overwrites an existing file without the prompt Excel shows when DisplayAlerts is
        /// on.
        /// </summary>
        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange,
            object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            string path = Given(Filename) ? System.Convert.ToString(Filename) : FullName;
            path = System.IO.Path.GetFullPath(path);
            string target = TargetFormat(path, FileFormat);
            if (target == "xlsx")
            {
                WriteXlsx(path);
            }
            else
            {
                ConvertWithOffice(target, path);
            }
            fullName = path;
            name = System.IO.Path.GetFileName(path);
            Saved = true;
        }

        public void Save()
        {
            if (fullName == null)
            {
                throw new InvalidOperationException("The workbook has not been saved under a name yet.");
            }
            SaveAs(fullName);
        }

        /// <summary>
        /// This stub ignores Quality, IgnorePrintAreas, From, To and OpenAfterPublish. Excel uses
        /// From and To to export only that page range.
        /// </summary>
        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename = null, object Quality = null, object IncludeDocProperties = null,
            object IgnorePrintAreas = null, object From = null, object To = null, object OpenAfterPublish = null, object FixedFormatExtClassPtr = null)
        {
            // Excel also exports XPS with xlTypeXPS; this stub throws for every type but PDF.
            if (Type != XlFixedFormatType.xlTypePDF)
            {
                throw new NotSupportedException("Only PDF export is supported by this stand-in.");
            }
            string path = Given(Filename) ? System.Convert.ToString(Filename) : System.IO.Path.ChangeExtension(FullName, ".pdf");
            ConvertWithOffice("pdf", System.IO.Path.GetFullPath(path));
        }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            if (package == null)
            {
                return;
            }
            // When SaveChanges is omitted, this stub closes the workbook without saving and never
            // looks at Saved. Excel asks the user about unsaved changes when DisplayAlerts is on.
            if (Given(SaveChanges) && System.Convert.ToBoolean(SaveChanges))
            {
                if (Given(Filename)) SaveAs(Filename); else Save();
            }
            package.Dispose();
            package = null;
            application.Workbooks.Remove(this);
        }

        private static bool Given(object value)
        {
            return value != null && !(value is Missing);
        }

        private static string TargetFormat(string path, object fileFormat)
        {
            if (Given(fileFormat))
            {
                switch (System.Convert.ToInt32(fileFormat))
                {
                    case (int)XlFileFormat.xlOpenXMLWorkbook:
                        return "xlsx";
                    case (int)XlFileFormat.xlExcel8:
                    case (int)XlFileFormat.xlWorkbookNormal:
                        return "xls";
                    case (int)XlFileFormat.xlCSV:
                        return "csv";
                    case (int)XlFileFormat.xlHtml:
                        return "html";
                    // Excel accepts many more XlFileFormat values; this stub throws
                    // NotSupportedException for any value but these five.
                    default:
                        throw new NotSupportedException("File format " + fileFormat + " is not supported by this stand-in.");
                }
            }
            // Without FileFormat, this stub picks the format from the extension, so "a.xls"
            // becomes a real .xls file. Excel keeps the workbook's current or default format
            // whatever the extension.
            string ext = System.IO.Path.GetExtension(path).TrimStart('.').ToLowerInvariant();
            return ext == "xls" || ext == "csv" || ext == "html" ? ext : "xlsx";
        }

        /// <summary>Writes the workbook as .xlsx to <paramref name="path"/>.</summary>
        private void WriteXlsx(string path)
        {
            foreach (Worksheet sheet in sheets.List)
            {
                sheet.Flush();
            }
            Worksheet active = ActiveSheet as Worksheet;
            if (active != null)
            {
                package.Workbook.View.ActiveTab = sheets.List.IndexOf(active);
            }
            byte[] data = package.GetAsByteArray();
            // GetAsByteArray closes the package: reload it so that the workbook stays usable after saving.
            package = new ExcelPackage(new MemoryStream(data));
            foreach (Worksheet sheet in sheets.List)
            {
                sheet.Rebind(package.Workbook.Worksheets[sheet.Name]);
            }
            File.WriteAllBytes(path, data);
        }

        /// <summary>Writes the workbook as .xlsx into a temporary folder and has LibreOffice convert it to <paramref name="target"/>.</summary>
        private void ConvertWithOffice(string target, string path)
        {
            string work = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "excelstub_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(work);
            try
            {
                string source = System.IO.Path.Combine(work, "book.xlsx");
                WriteXlsx(source);
                string outDir = System.IO.Path.Combine(work, "out");
                Directory.CreateDirectory(outDir);
                string filter = target == "xls" ? "xls:\"MS Excel 97\"" : target == "pdf" ? "pdf:calc_pdf_Export" : target;
                ProcessStartInfo info = new ProcessStartInfo("soffice");
                info.Arguments = string.Format("-env:UserInstallation=file://{0} --headless --norestore --nologo --convert-to {1} --outdir \"{2}\" \"{3}\"",
                    Uri.EscapeUriString(System.IO.Path.Combine(work, "profile").Replace('\\', '/')), filter, outDir, source);
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                info.RedirectStandardOutput = true;
                info.RedirectStandardError = true;
                string result = System.IO.Path.Combine(outDir, "book." + target);
                System.Text.StringBuilder output = new System.Text.StringBuilder();
                using (Process process = new Process())
                {
                    process.StartInfo = info;
                    process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
                    process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
                    process.Start();
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                    if (!process.WaitForExit(300000))
                    {
                        process.Kill();
                        throw new IOException("LibreOffice did not finish converting the workbook to " + target + ".");
                    }
                    process.WaitForExit();
                    if (!File.Exists(result))
                    {
                        throw new IOException("LibreOffice could not convert the workbook to " + target + ": " + output.ToString().Trim());
                    }
                }
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                File.Move(result, path);
            }
            finally
            {
                try { Directory.Delete(work, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
            }
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly Workbook workbook;
        internal readonly List<Worksheet> List = new List<Worksheet>();

        internal Sheets(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count
        {
            get { return List.Count; }
        }

        public object this[object Index]
        {
            get
            {
                if (Index is string)
                {
                    foreach (Worksheet sheet in List)
                    {
                        if (string.Equals(sheet.Name, (string)Index, StringComparison.OrdinalIgnoreCase)) return sheet;
                    }
                    // An unknown sheet name throws ArgumentException in this stub, where Excel
                    // through interop raises a COMException.
                    throw new ArgumentException("No sheet named " + Index);
                }
                return List[System.Convert.ToInt32(Index) - 1];
            }
        }

        /// <summary>Adds Count new worksheets before Before, after After, or before the active sheet; returns the last one added.</summary>
        public object Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            // This stub ignores Type and only ever adds worksheets, whereas Excel can also add
            // chart sheets and other sheet types.
            int count = Count == null || Count is Missing ? 1 : System.Convert.ToInt32(Count);
            Worksheet before = Before as Worksheet;
            Worksheet after = After as Worksheet;
            if (before == null && after == null)
            {
                before = workbook.ActiveSheet as Worksheet;
            }
            Worksheet added = null;
            for (int i = 0; i < count; i++)
            {
                added = AddSheet(before, after);
                after = before == null ? added : null;
            }
            workbook.ActiveSheet = added;
            return added;
        }

        internal Worksheet AddSheet(Worksheet before, Worksheet after)
        {
            int n = List.Count + 1;
            while (List.Exists(s => string.Equals(s.Name, "Sheet" + n, StringComparison.OrdinalIgnoreCase)))
            {
                n++;
            }
            ExcelWorksheet ws = workbook.Package.Workbook.Worksheets.Add("Sheet" + n);
            Worksheet sheet = new Worksheet(workbook, ws);
            if (before != null)
            {
                workbook.Package.Workbook.Worksheets.MoveBefore(ws.Name, before.Name);
                List.Insert(List.IndexOf(before), sheet);
            }
            else if (after != null)
            {
                workbook.Package.Workbook.Worksheets.MoveAfter(ws.Name, after.Name);
                List.Insert(List.IndexOf(after) + 1, sheet);
            }
            else
            {
                List.Add(sheet);
            }
            return sheet;
        }

        internal void Remove(Worksheet sheet)
        {
            if (List.Count == 1)
            {
                throw new InvalidOperationException("A workbook must contain at least one visible worksheet.");
            }
            workbook.Package.Workbook.Worksheets.Delete(sheet.Name);
            List.Remove(sheet);
            if (workbook.ActiveSheet == sheet)
            {
                workbook.ActiveSheet = List[0];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return List.ToArray().GetEnumerator();
        }
    }
}
