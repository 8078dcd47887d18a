using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BomVmReportCreater.Tests")]
