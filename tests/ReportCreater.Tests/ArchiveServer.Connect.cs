/*
 * Opens the server's BOMArchive database with User and Password.
 */
namespace ReportCreater.Tests
{
    public sealed partial class ArchiveServer
    {
        internal ArchiveDb Connect()
        {
            return new ArchiveDb(Server, "BOMArchive", User, Password, 15, 300);
        }
    }
}
