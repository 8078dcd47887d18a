/*
 * Builds small archive and update databases in a temporary folder and serves them from a separate
 * dotnet process for tests that read through ArchiveDb. The constructor writes the seed scripts,
 * starts the process with each database's schema script ahead of its seed, and waits for its first
 * output line to learn the address kept in Server. Seed derives every archive value from hour and
 * day arithmetic, so a test can work out expected values from the timestamp alone. Dispose stops
 * the process and removes the folder.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace ReportCreater.Tests
{
    /// <summary>
    /// A small archive database served by the SQL Server stand-in (stubs/SqlServer) on a free port of 127.0.0.1:
    /// one Windows instance (id 101, machine SRV01) with CPU, memory, disk-stress, disk and NIC watches hourly over
    /// November 2023 to January 2024, its WMI data (OS, disk C:, one NIC, devices, software, disk quotas), process
    /// lists and some System and Security events; a second instance (102, SRV02) has CPU and SQL Server process
    /// watches in January only and SQL Server table sizes of each month.
    /// The wizard's tests link this file and add rows of their own.
    /// </summary>
    public sealed partial class ArchiveServer : IDisposable
    {
        /// <summary>
        /// The same credentials go to the server process at start and to ArchiveDb in Connect.
        /// </summary>
        public const string User = "sa";
        public const string Password = "pw";
        /// <summary>
        /// A folder unique to this instance, holding the database files and the scripts written for
        /// them.
        /// </summary>
        public readonly string Folder;
        /// <summary>
        /// The server address in host,port form, read from the process's first output line.
        /// </summary>
        public readonly string Server;
        private readonly Process process;

        public ArchiveServer() : this("")
        {
        }

        /// <summary>
        /// moreSeed is appended after the built-in archive rows, so a caller's rows run last and
        /// may refer to the ids created there; the parameterless constructor passes an empty
        /// string.
        /// </summary>
        internal ArchiveServer(string moreSeed)
        {
            Folder = Path.Combine(Path.GetTempPath(), "ReportCreaterTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            string seed = Path.Combine(Folder, "seed.sql");
            // Scripts are written as UTF-8 without a byte order mark; they hold Japanese text in
            // string literals.
            File.WriteAllText(seed, Seed() + moreSeed, new UTF8Encoding(false));
            string seedUpdate = Path.Combine(Folder, "seed_update.sql");
            File.WriteAllText(seedUpdate, SeedUpdate, new UTF8Encoding(false));
            string schemas = Path.Combine(RepoRoot, "stubs", "SqlServer");

            string standIn = Path.Combine(RepoRoot, "stubs", "SqlServer", "bin", "Release", "SqlServerStandIn.dll");
            // Starting needs the compiled server assembly; without it the constructor throws,
            // naming the project to build, and no process is started.
            if (!File.Exists(standIn)) throw new FileNotFoundException("build stubs/SqlServer first", standIn);
            // --port 0 leaves the port choice to the process, and every path is quoted so spaces
            // survive. The four --init scripts give each database its schema before its seed,
            // since the seeds insert into the schema's tables. Standard output is redirected,
            // which needs UseShellExecute off, so the ready line can be read.
            var info = new ProcessStartInfo("dotnet")
            {
                Arguments = string.Format("\"{0}\" --port 0 --user {1} --password {2} --db \"BOMArchive={3}\" --db \"BOMUpdate={4}\"" +
                    " --init \"BOMArchive={5}\" --init \"BOMArchive={6}\" --init \"BOMUpdate={7}\" --init \"BOMUpdate={8}\"",
                    standIn, User, Password, Path.Combine(Folder, "archive.db"), Path.Combine(Folder, "update.db"),
                    Path.Combine(schemas, "archive_db.sql"), seed, Path.Combine(schemas, "update_db.sql"), seedUpdate),
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            process = Process.Start(info);
            // ReadLine blocks until the process writes its first line, or returns null if the
            // stream ends first, for example when the process exits at start.
            string line = process.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("ready ")) throw new InvalidOperationException("stand-in did not start: " + line);
            // Drops the six-character "ready " prefix and turns host:port into the comma form SQL
            // Server connection strings use; for example, "ready host:49152" gives "host,49152".
            Server = line.Substring(6).Replace(':', ',');
        }

        /// <summary>
        /// Walks up from the test assembly's folder to the first one holding ReportSuite.sln; if
        /// none does, dir becomes null past the root and Path.Combine throws.
        /// </summary>
        public static string RepoRoot
        {
            get
            {
                string dir = Path.GetDirectoryName(typeof(ArchiveServer).Assembly.Location);
                while (!File.Exists(Path.Combine(dir, "ReportSuite.sln"))) dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        public void Dispose()
        {
            // Each step swallows its own failure, so Dispose never throws; the folder is removed
            // only after the kill and a wait of up to five seconds for the process to exit.
            try { process.Kill(); process.WaitForExit(5000); } catch { }
            try { Directory.Delete(Folder, true); } catch { }
        }

        /// <summary>The update server knows instance SRV01_BOM (host SRV01) of customer 契約A.</summary>
        private const string SeedUpdate =
            "INSERT INTO tbl_m_bom VALUES (7, 'SRV01');\n" +
            "INSERT INTO tbl_m_bom_srs VALUES ('SRV01_BOM', 7);\n" +
            "INSERT INTO tbl_m_srs_customer (fld_s_srs_id, fld_s_customer_contract_no, fld_s_customer_contract_name, fld_s_customer_seal_no," +
            " fld_s_customer_alpha_code, fld_s_customer_alpha_code_old, fld_s_customer_alpha_code_datetime)" +
            " VALUES ('SRV01_BOM', 'C-001', '契約A', 'S-123', 'ALPHA01', 'ALPHA00', '20231201093000');\n";

        private static string Time(DateTime t)
        {
            // Renders a quoted timestamp literal with milliseconds in the invariant culture, so
            // the seed text does not depend on the machine's date settings.
            return "'" + t.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
        }

        private static string Seed()
        {
            var sql = new StringBuilder();
            Action<string> add = s => sql.AppendLine(s);
            // Two machines with one instance each, 101 on machine 1 and 102 on machine 2; appl
            // rows 201 and 202 link the watches below to those instances.
            add("INSERT INTO bom_machine VALUES (1, 'SRV01');");
            add("INSERT INTO bom_machine VALUES (2, 'SRV02');");
            add("INSERT INTO bom_instance VALUES (101, 1, 'SRV01_BOM', 1, '20100', '00');");
            add("INSERT INTO bom_instance VALUES (102, 2, 'SRV02_BOM', 1, '20100', '00');");
            add("INSERT INTO bom_appl VALUES (201, 101, 1);");
            add("INSERT INTO bom_appl VALUES (202, 102, 1);");
            // watch_setup_id, appl, num, on, name, kind, y, y type, r, r type, comment, deleted; then the condition
            string[][] watches =
            {
                new[] { "301", "201", "1", "CPU使用率", "CPU", "_Total", "% Processor Time", "%" },
                new[] { "302", "201", "2", "メモリ空き容量", "Memory", "", "Available Bytes", "MB" },
                new[] { "303", "201", "3", "ディスク負荷", "DiskStress", "_Total", "% Disk Time", "%" },
                new[] { "304", "201", "4", "ディスク空き容量", "Disk", "C:", "FreeSpace", "MB" },
                new[] { "305", "201", "5", "受信量", "Perf", "\\Network Interface(Intel[R] Ethernet)\\Bytes Received/sec", "CalculatedValue", "B/s" },
                new[] { "312", "202", "2", "SQL Server CPU", "Process", "MSSQLSERVER", "% Processor Time", "%", "-SpecifyServiceName" },
                new[] { "313", "202", "3", "SQL Server メモリ", "Process", "MSSQLSERVER", "Working Set", "B", "-SpecifyServiceName" },
                new[] { "314", "202", "4", "SQL Server I/O", "Process", "MSSQLSERVER", "IO Data Bytes/sec", "B/s", "-SpecifyServiceName" },
                new[] { "315", "202", "5", "データファイルサイズ", "Perf", "\\SQLServer:Databases(_Total)\\Data File(s) Size (KB)", "CalculatedValue", "KB" },
                new[] { "311", "202", "1", "CPU使用率", "CPU", "_Total", "% Processor Time", "%" },
            };
            // Each watch row yields a bom_watch row and a bom_watch_condition row keyed by the
            // same id.
            foreach (string[] w in watches)
            {
                // Thresholds '80' and '90' are the same for every watch, and the name in {3} is
                // reused in the comment column.
                add(string.Format("INSERT INTO bom_watch VALUES ({0}, {1}, {2}, 1, '{3}', '{4}', '80', 1, '90', 1, '{3}の監視', 0);", w[0], w[1], w[2], w[3], w[4]));
                // Arguments and columns differ in order: {3} is w[7], the unit, written last, and
                // {4} is w[8], the optional switch, written fourth and empty for eight-item rows.
                add(string.Format("INSERT INTO bom_watch_condition VALUES ({0}, '{1}', '{2}', '{4}', 1, '{3}');", w[0], w[5], w[6], w[7], w.Length > 8 ? w[8] : ""));
            }
            // Hourly values; instance 102 only in January.
            var rows = new StringBuilder();
            // Steps one hour at a time from the first hour of the first month up to, but not
            // including, the start of the fourth, so each value below depends only on hour and
            // day.
            for (DateTime t = new DateTime(2023, 11, 1); t < new DateTime(2024, 2, 1); t = t.AddHours(1))
            {
                int h = t.Hour, d = t.Day;
                // CPU adds 30 during hours 9 to 17, plus day mod 7: day 10 at 14:00 gives 20 + 30
                // + 3 = 53, and at 20:00 gives 23.
                double cpu = 20 + (h >= 9 && h < 18 ? 30 : 0) + d % 7;
                // Free memory in MB drops 100 per unit of day mod 10 and another 1000 in working
                // hours. Day 10 at 14:00 gives 6000 - 0 - 1000 = 5000, written as 5242880000 bytes
                // in long arithmetic.
                long freeMb = 6000 - 100 * (d % 10) - (h >= 9 && h < 18 ? 1000 : 0);
                rows.AppendFormat("INSERT INTO bom_archive_watch VALUES (101, 301, {0}, '{1}', 0);\n", Time(t), cpu.ToString(CultureInfo.InvariantCulture));
                rows.AppendFormat("INSERT INTO bom_archive_watch VALUES (101, 302, {0}, '{1}', 0);\n", Time(t), freeMb * 1024 * 1024);
                // Disk stress cycles from 5 to 9 with the hour.
                rows.AppendFormat("INSERT INTO bom_archive_watch VALUES (101, 303, {0}, '{1}', 0);\n", Time(t), 5 + h % 5);
                // Free disk shrinks 100 MB per day of the month, stored in bytes; day 31 gives
                // 36900 MB.
                rows.AppendFormat("INSERT INTO bom_archive_watch VALUES (101, 304, {0}, '{1}', 0);\n", Time(t), (40000L - d * 100) * 1024 * 1024);
                // Received bytes per second are 5000000 in working hours and 500000 outside them,
                // plus 1000 per day.
                rows.AppendFormat("INSERT INTO bom_archive_watch VALUES (101, 305, {0}, '{1}', 0);\n", Time(t), (h >= 9 && h < 18 ? 5000000 : 500000) + d * 1000);
                // One row per month, at hour 1 of day 20. The orders size is 10000 * (Month % 12 +
                // 1): month 11 gives 120000, month 12 wraps to 10000 and month 1 gives 20000.
                if (t.Day == 20 && t.Hour == 1)
                {
                    // Table sizes (KB) of SRV02's SQL Server instance, once a month
                    rows.AppendFormat("INSERT INTO bom_archive_history VALUES (102, 21, 'MSSQLSERVER', {0}, 'SQL Server(MSSQLSERVER)\r\nsales|orders|U|{1}|2048|1500|400|148|\r\nsales|customers|U|1200|512|400|80|32|\r\n');\n",
                        Time(t), 10000 * (t.Month % 12 + 1));
                }
                // Hours 0, 6, 12 and 18 of month 1 only. Idle is 70 - (d % 7) * 5 and sqlservr is
                // 10 + (d % 7) * 5, so with w3wp's 15 they always add to 95; day 3 gives 55 and
                // 25.
                if (t.Hour % 6 == 0 && t.Month == 1)
                {
                    // Process list every 6 hours: name|pid|service|cpu|working set bytes|io bytes
                    rows.AppendFormat("INSERT INTO bom_archive_history VALUES (101, 20, 'BOM', {0}, 'ProcessDetailInfo\r\n_Total|0||100|8000000000|90000\r\nIdle|0||{1}|0|0\r\nsqlservr|1200|MSSQLSERVER|{2}|2000000000|{3}\r\nw3wp|2200|W3SVC|15|500000000|8000\r\n');\n",
                        Time(t), 70 - d % 7 * 5, 10 + d % 7 * 5, 20000 + d * 100);
                }
                // Instance 102's process rows exist for month 1 only, as the class summary states.
                if (t.Month == 1)
                {
                    // SQL Server process of SRV02
                    rows.AppendFormat("INSERT INTO bom_archive_watch VALUES (102, 312, {0}, '{1}', 0);\n", Time(t), 5 + h % 4);
                    // Working set grows one million bytes per day; day 15 gives 2015000000.
                    rows.AppendFormat("INSERT INTO bom_archive_watch VALUES (102, 313, {0}, '{1}', 0);\n", Time(t), 2000000000L + d * 1000000L);
                    // IO bytes rise by 100 per hour from 20000.
                    rows.AppendFormat("INSERT INTO bom_archive_watch VALUES (102, 314, {0}, '{1}', 0);\n", Time(t), 20000 + h * 100);
                    // Data file size in KB grows by 1024 per day from 5120000.
                    rows.AppendFormat("INSERT INTO bom_archive_watch VALUES (102, 315, {0}, '{1}', 0);\n", Time(t), 5120000 + d * 1024);
                }
                // Instance 102's CPU cycles from 10 to 12 with the hour.
                if (t.Month == 1) rows.AppendFormat("INSERT INTO bom_archive_watch VALUES (102, 311, {0}, '{1}', 0);\n", Time(t), 10 + h % 3);
            }
            // The hourly rows follow the watch definitions they refer to.
            sql.Append(rows);
            // WMI data at one archive time per month
            string[][] ids =
            {
                new[] { "1", "root\\cimv2", "Win32_OperatingSystem", "CSName" }, new[] { "2", "root\\cimv2", "Win32_OperatingSystem", "Caption" },
                new[] { "3", "root\\cimv2", "Win32_OperatingSystem", "CSDVersion" }, new[] { "4", "root\\cimv2", "Win32_OperatingSystem", "TotalVisibleMemorySize" },
                new[] { "5", "root\\cimv2", "Win32_OperatingSystem", "TotalVirtualMemorySize" }, new[] { "6", "root\\cimv2", "Win32_Processor", "Name" },
                new[] { "7", "root\\cimv2", "Win32_LogicalDisk", "DeviceID" }, new[] { "8", "root\\cimv2", "Win32_LogicalDisk", "DriveType" },
                new[] { "9", "root\\cimv2", "Win32_LogicalDisk", "Size" },
                new[] { "10", "root\\cimv2", "CIM_LogicalDevice", "CreationClassName" }, new[] { "11", "root\\cimv2", "CIM_LogicalDevice", "Name" },
                new[] { "12", "root\\cimv2", "CIM_LogicalDevice", "Description" }, new[] { "13", "root\\cimv2", "CIM_LogicalDevice", "Status" },
                new[] { "14", "root\\cimv2", "Win32_Product", "Name" }, new[] { "15", "root\\cimv2", "Win32_Product", "Vendor" },
                new[] { "16", "root\\cimv2", "Win32_Product", "Version" }, new[] { "17", "root\\cimv2", "Win32_Product", "InstallDate" },
                new[] { "18", "root\\cimv2", "Win32_OperatingSystem", "InstallDate" }, new[] { "19", "root\\cimv2", "Win32_ComputerSystem", "Manufacturer" },
                new[] { "20", "root\\cimv2", "Win32_DiskQuota", "User" }, new[] { "21", "root\\cimv2", "Win32_DiskQuota", "QuotaVolume" },
                new[] { "22", "root\\cimv2", "Win32_DiskQuota", "DiskSpaceUsed" }, new[] { "23", "root\\cimv2", "Win32_DiskQuota", "WarningLimit" },
                new[] { "24", "root\\cimv2", "Win32_DiskQuota", "Limit" },
                new[] { "25", "root\\cimv2", "Win32_NetworkAdapterConfiguration", "Index" }, new[] { "26", "root\\cimv2", "Win32_NetworkAdapterConfiguration", "Description" },
                new[] { "27", "root\\cimv2", "Win32_NetworkAdapterConfiguration", "IPAddress" }, new[] { "28", "root\\cimv2", "Win32_NetworkAdapterConfiguration", "IPSubnet" },
                new[] { "29", "root\\cimv2", "Win32_NetworkAdapter", "DeviceID" }, new[] { "30", "root\\cimv2", "Win32_NetworkAdapter", "Speed" },
                new[] { "31", "root\\cimv2", "Win32_NetworkAdapter", "ConfigManagerErrorCode" },
            };
            foreach (string[] i in ids)
            {
                // Each id maps a namespace, WMI class and property; bom_archive_sysinfo rows name
                // the property by this id.
                add(string.Format("INSERT INTO bom_archive_sysinfo_id VALUES ({0}, '{1}', '{2}', '{3}');", i[0], i[1], i[2], i[3]));
            }
            // One archive time per month, at midnight, so the same properties appear three times
            // and changes between months show up.
            foreach (DateTime at in new[] { new DateTime(2023, 11, 15), new DateTime(2023, 12, 15), new DateTime(2024, 1, 15) })
            {
                // info writes one property value for instance 101; set numbers the object within
                // its class, such as the quota user or the device.
                Action<int, int, string> info = (id, set, value) =>
                    add(string.Format("INSERT INTO bom_archive_sysinfo VALUES (101, {0}, {1}, {2}, '{3}');", id, Time(at), set, value));
                info(1, 1, "SRV01"); info(2, 1, "Microsoft Windows Server 2019 Standard"); info(3, 1, "");
                info(4, 1, "8388608"); info(5, 1, "12582912"); info(6, 1, "Intel(R) Xeon(R) CPU");
                info(18, 1, "20230401120000.000000+540"); info(19, 1, "Example Corp.");
                info(7, 1, "C:"); info(8, 1, "3"); info(9, 1, "107374182400");
                info(25, 1, "1"); info(26, 1, "Intel(R) Ethernet"); info(27, 1, "192.0.2.10"); info(28, 1, "255.255.255.0");
                info(29, 1, "1"); info(30, 1, "1000000000"); info(31, 1, "0");
                // Disk quotas of two users of domain CORP on C: (the usage grows month by month)
                for (int u = 1; u <= 2; u++)
                {
                    // Sets 1 and 2 hold one quota row per user on C:.
                    info(20, u, "Win32_Account.Domain=\"CORP\",Name=\"user" + u + "\"");
                    info(21, u, "Win32_LogicalDisk.DeviceID=\"C:\"");
                    // Usage is u * Month * 100 MiB, with u cast to long first: user 2 in month 12
                    // gives 2516582400 bytes, above the int range.
                    info(22, u, ((long)u * at.Month * 100 * 1024 * 1024).ToString());
                    // Warning limit 4 GiB and hard limit 5 GiB, the same for both users and all
                    // months.
                    info(23, u, (4L * 1024 * 1024 * 1024).ToString());
                    info(24, u, (5L * 1024 * 1024 * 1024).ToString());
                }
                string[][] devices = { new[] { "Win32_DiskDrive", "DISK0", "ディスク ドライブ", "OK" }, new[] { "Win32_Keyboard", "KBD0", "キーボード", "OK" } };
                // In month 1 the keyboard is replaced by a USB hub, so the device lists differ
                // between archive times.
                if (at.Month == 1) devices = new[] { devices[0], new[] { "Win32_USBHub", "USB0", "USB ハブ", "OK" } };
                for (int n = 0; n < devices.Length; n++)
                {
                    // Property ids 10 to 13 take the four device fields in order, with set n + 1
                    // for each device.
                    for (int p = 0; p < 4; p++) info(10 + p, n + 1, devices[n][p]);
                }
                string[][] products = { new[] { "Office", "Example Soft", "1.0", "20230101" } };
                // Month 1 adds a second product.
                if (at.Month == 1) products = new[] { products[0], new[] { "Backup Agent", "Example Soft", "2.1", "20240110" } };
                for (int n = 0; n < products.Length; n++)
                {
                    // Ids 14 to 17 likewise take name, vendor, version and install date.
                    for (int p = 0; p < 4; p++) info(14 + p, n + 1, products[n][p]);
                }
            }
            // Instance 102 gets only its computer name and OS caption, at a single archive time.
            add(string.Format("INSERT INTO bom_archive_sysinfo VALUES (102, 1, {0}, 1, 'SRV02');", Time(new DateTime(2024, 1, 15))));
            add(string.Format("INSERT INTO bom_archive_sysinfo VALUES (102, 2, {0}, 1, 'Microsoft Windows Server 2016 Standard');", Time(new DateTime(2024, 1, 15))));
            // Events of January: a few errors in System and logons in Security
            for (int d = 2; d < 30; d += 3)
            {
                // Days 2, 5, ..., 29 give ten days, each with a Disk error at 03:00, a service
                // message at 04:00 and a logon at 09:00, thirty events in all.
                add(string.Format("INSERT INTO bom_archive_ntevent VALUES (101, 'System', {0}, 'Disk', 1, 11, '', 'SRV01', '', 'The driver detected a controller error.');", Time(new DateTime(2024, 1, d, 3, 0, 0))));
                add(string.Format("INSERT INTO bom_archive_ntevent VALUES (101, 'System', {0}, 'Service Control Manager', 4, 7036, '', 'SRV01', '', 'The service entered the running state.');", Time(new DateTime(2024, 1, d, 4, 0, 0))));
                add(string.Format("INSERT INTO bom_archive_ntevent VALUES (101, 'Security', {0}, 'Security', 8, 528, 'ログオン/ログオフ', 'SRV01', 'user1', 'Successful Logon');", Time(new DateTime(2024, 1, d, 9, 0, 0))));
            }
            return sql.ToString();
        }
    }
}
