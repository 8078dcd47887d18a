using System.Runtime.CompilerServices;

// The report jobs are tested behind the licence check by driving the internal classes as Create does.
[assembly: InternalsVisibleTo("ReportCreater.Tests")]
