/*
 * Builds the paths of files and folders inside an installer tree from a root that the caller
 * supplies, joining fixed names held in static readonly fields with Path.Combine. The Environment
 * builders nest on one another. The XML configs sit under root\Environment\Config, and the .ini
 * files and per-instance folders under root\Environment\Instance. bin, License and install.bat sit
 * directly under the root. Nothing here checks whether a path exists.
 */
using System;
using System.IO;

using System.Xml.Xsl;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BomEasySettingWizard
{
    /// <summary>インストール関連ファイル名・フォルダ名定義</summary>
    class InstallerFileSettings {
        /// <summary>インストーラファイル内での install.bat名</summary>
        static public readonly string InstallBatFileName = "install.bat";
        /// <summary>
        /// Path.Combine inserts the platform separator, so the root C:\inst gives C:\inst\bin.
        /// </summary>
        public static string MakeBinPath(string rootPath) {
            return (Path.Combine(rootPath, InstallerFileSettings.BinFolderName));
        }
        public static string MakeInstallBatPath(string rootPath) {
            return (Path.Combine(rootPath, InstallerFileSettings.InstallBatFileName));
        }
        /// <summary>インストーラファイル内でのbin文字列</summary>
        static public readonly string BinFolderName = "bin";


        /// <summary>インストーラファイル内でのEnvironment文字列</summary>
        static public readonly string EnvironmentFolderName = "Environment";
        /// <summary>
        /// This is the parent of both the Config and Instance folders, so changing
        /// EnvironmentFolderName moves every path built from it.
        /// </summary>
        public static string MakeEnvironmentPath(string rootPath) {
            return (Path.Combine(rootPath, InstallerFileSettings.EnvironmentFolderName));
        }

        /// <summary>インストーラファイル内でのConfig文字列</summary>
        static public readonly string ConfigFolderName = "Config";
        /// <summary>
        /// The root C:\inst gives C:\inst\Environment\Config, the folder that holds ARCHIVE.xml,
        /// SMTP.xml and SNMP.xml.
        /// </summary>
        public static string MakeEnvironmentConfigPath(string rootPath) {
            return (Path.Combine(MakeEnvironmentPath(rootPath), InstallerFileSettings.ConfigFolderName));
        }

        /// <summary>
        /// installerFolderName is joined as given. Under Path.Combine's rules a rooted folder name
        /// replaces rootPath entirely, and a null argument throws.
        /// </summary>
        public static string MakeBomInstallerFolderPath(string rootPath, string installerFolderName) {
            return (Path.Combine(rootPath, installerFolderName));
        }

        /// <summary>インストーラファイル内でのArchiveConfigファイル名</summary>
        static public readonly string ArchiveConfigFileName = "ARCHIVE.xml";

        /// <summary>
        /// Gives root\Environment\Config\ARCHIVE.xml. The SMTP and SNMP builders below follow the
        /// same pattern with their own file names.
        /// </summary>
        public static string MakeEnvironmentArchiveConfigPath(string rootPath) {
            return (Path.Combine(MakeEnvironmentConfigPath(rootPath), InstallerFileSettings.ArchiveConfigFileName));
        }

        /// <summary>インストーラファイル内でのSmtpConfigファイル名</summary>
        static public readonly string SmtpConfigFileName = "SMTP.xml";
        public static string MakeEnvironmentSMTPConfigPath(string rootPath) {
            return (Path.Combine(MakeEnvironmentConfigPath(rootPath), InstallerFileSettings.SmtpConfigFileName));
        }

        /// <summary>インストーラファイル内でのSnmpConfigファイル名</summary>
        static public readonly string SnmpConfigFileName = "SNMP.xml";
        public static string MakeEnvironmentSNMPConfigPath(string rootPath) {
            return (Path.Combine(MakeEnvironmentConfigPath(rootPath), InstallerFileSettings.SnmpConfigFileName));
        }

        /// <summary>インストーラファイル内でのInstance文字列</summary>
        static public readonly string InstanceFolderName = "Instance";
        /// <summary>
        /// root\Environment\Instance holds ARC.ini, Instances.ini and one subfolder per instance
        /// ID.
        /// </summary>
        public static string MakeEnvironmentInstancePath(string rootPath) {
            return (Path.Combine(MakeEnvironmentPath(rootPath), InstallerFileSettings.InstanceFolderName));
        }


        /// <summary>インストーラファイル内でのInstance配下のArchiveConfigファイル名</summary>
        static public readonly string InstanceArchiveConfigFileName = "ARC.ini";

        /// <summary>インストーラファイル内でのInstance配下のInstancesConfigファイル名</summary>
        static public readonly string InstancesConfigFileName = "Instances.ini";

        /// <summary>インストーラファイル内での{instanceId}配下のInstanceConfigファイル名</summary>
        static public readonly string InstanceConfigFileName = "Instance.ini";

        /// <summary>
        /// instanceId becomes a folder name as given. Validate.IsInstanceID is a separate check
        /// that limits an ID to letters, digits, hyphen and underscore.
        /// </summary>
        public static string MakeEnvironmentInstanceIDPath(string rootPath, string instanceId) {
            return (Path.Combine(MakeEnvironmentInstancePath(rootPath), instanceId));
        }
        /// <summary>
        /// The root C:\inst with the ID abc gives C:\inst\Environment\Instance\abc\Instance.ini.
        /// </summary>
        public static string MakeInstanceInstanceConfigPath(string rootPath, string instanceId) {
            return (Path.Combine(MakeEnvironmentInstanceIDPath(rootPath, instanceId), InstanceConfigFileName));
        }

        /// <summary>インストーラファイル内でのLicense文字列</summary>
        static public readonly string LicenseFolderName = "License";
        public static string MakeLicensePath(string rootPath) {
            return (Path.Combine(rootPath, InstallerFileSettings.LicenseFolderName));
        }

        /// <summary>
        /// Unlike ARCHIVE.xml, which sits under Config, ARC.ini sits directly under Instance:
        /// root\Environment\Instance\ARC.ini.
        /// </summary>
        public static string MakeInstanceArchiveConfigPath(string rootPath) {
            return (Path.Combine(MakeEnvironmentInstancePath(rootPath), InstallerFileSettings.InstanceArchiveConfigFileName));
        }
        /// <summary>
        /// Gives root\Environment\Instance\Instances.ini, in the same folder as ARC.ini.
        /// </summary>
        public static string MakeInstanceInstancesConfigPath(string rootPath) {
            return (Path.Combine(MakeEnvironmentInstancePath(rootPath), InstallerFileSettings.InstancesConfigFileName));
        }
    }
}
