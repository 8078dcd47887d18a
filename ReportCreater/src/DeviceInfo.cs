/*
 * Holds one device found by a WMI hardware query. The constructor turns the device's WMI class
 * name into a Japanese category label and a numeric display order. CompareTo sorts on that order
 * first, so a sorted list groups devices by category in a fixed sequence, then by label, status,
 * device name and description. Equals compares label, device name, description and status. Flag is
 * the one property settable from outside, and it marks an entry as added, deleted or unchanged.
 */
using System;

namespace ReportCreater
{
    //デバイスの検索結果から出力するリストを作成するために使用する
    class DeviceInfo : IComparable, IEquatable<DeviceInfo>
    {
        public string ClassName { get; private set; }
        public string DeviceName { get; private set; }
        public string Description { get; private set; }
        public string User { get; private set; }
        public string Status { get; private set; }
        public AddDelFlag Flag { get; set; }
        public enum AddDelFlag
        {
            ADD = 0,   //追加された
            DELETE = 1,    //削除された
            NO_CAHNGE = 2    //変化なし
        }

        //リストに出力する項目が変わるごと増やす値（リスト出力時にソートキーにするため）
        private int DisplayOrder;

        /// <summary>
        /// Null text arguments become empty strings, so CompareTo and Equals can call string
        /// members on these fields without null checks. The user value is stored but is used by
        /// neither of them.
        /// </summary>
        public DeviceInfo(
            string className,
            string deviceName,
            string description,
            string user,
            string status)
        {
            this.DeviceName = deviceName ?? "";
            this.Description = description ?? "";
            this.User = user ?? "";
            this.Status = status ?? "";
            // Several WMI classes share one label and one order. For example, Win32_DiskPartition
            // and Win32_DiskDrive both become the disk drive label with order 700, so they sort as
            // one group.
            switch (className)
            {
                case "Win32_MotherBoardDevice":
                    this.ClassName = "マザーボード";
                    DisplayOrder = 100;
                    break;
                case "Win32_Processor":
                    this.ClassName = "プロセッサ";
                    DisplayOrder = 200;
                    break;
                case "Win32_MemoryDevice":
                case "Win32_MemoryArray":
                    this.ClassName = "メモリ";
                    DisplayOrder = 300;
                    break;
                case "Win32_CacheMemory":
                    this.ClassName = "キャッシュ メモリ";
                    DisplayOrder = 400;
                    break;
                case "Win32_IDEController":
                    this.ClassName = "IDE ATA/ATAPI コントローラー";
                    DisplayOrder = 500;
                    break;
                case "Win32_SCSIController":
                    this.ClassName = "SCSI と RAID コントローラー";
                    DisplayOrder = 600;
                    break;
                case "Win32_DiskPartition":
                case "Win32_DiskDrive":
                    this.ClassName = "ディスク ドライブ";
                    DisplayOrder = 700;
                    break;
                case "Win32_CDROMDrive":
                    this.ClassName = "DVD/CD-ROM ドライブ";
                    DisplayOrder = 800;
                    break;
                case "Win32_LogicalDisk":
                    this.ClassName = "論理ドライブ";
                    DisplayOrder = 900;
                    break;
                case "Win32_Bus":
                    this.ClassName = "システム";
                    DisplayOrder = 1000;
                    break;
                case "Win32_PnPEntity":
                    this.ClassName = "プラグ アンド プレイ デバイス";
                    DisplayOrder = 1100;
                    break;
                case "Win32_VideoController":
                    this.ClassName = "ディスプレイ アダプター";
                    DisplayOrder = 1200;
                    break;
                case "Win32_DesktopMonitor":
                    this.ClassName = "モニター";
                    DisplayOrder = 1300;
                    break;
                case "Win32_USBHub":
                case "Win32_USBController":
                    this.ClassName = "USB コントローラー";
                    DisplayOrder = 1400;
                    break;
                                case "Win32_SoundDevice":
                this.ClassName = "サウンド";
                // Steps smaller than 100 fit sound (1450), network (1500), floppy controller
                // (1530) and floppy drive (1570) between the USB group at 1400 and ports at 1600.
                DisplayOrder = 1450;                    break;                case "Win32_NetworkAdapter":					this.ClassName = "ネットワーク アダプター";					DisplayOrder = 1500;					break;				case "Win32_FloppyController":					this.ClassName = "フロッピー ディスク コントローラー";					DisplayOrder = 1530;					break;
                case "Win32_FloppyDrive":
                    this.ClassName = "フロッピー ディスク ドライブ";
                    DisplayOrder = 1570;
                    break;                case "Win32_SerialPort":
                case "Win32_ParallelPort":					this.ClassName = "ポート";					DisplayOrder = 1600;					break;
                case "Win32_PotsModem":
                    this.ClassName = "モデム";
                    DisplayOrder = 1650;
                    break;
                case "Win32_Printer":
                    this.ClassName = "プリンター";
                    DisplayOrder = 1700;
                    break;
                case "Win32_Keyboard":
                    this.ClassName = "キーボード";
                    DisplayOrder = 1800;
                    break;
                case "Win32_PointingDevice":
                    this.ClassName = "マウス／その他のポインティング デバイス";
                    DisplayOrder = 1900;
                    break;
                case "Win32_Battery":
                case "Win32_PortableBattery":
                    this.ClassName = "バッテリー";
                    DisplayOrder = 2000;
                    break;
                // Any unlisted class keeps its raw name as the label, with an empty label for
                // null, and takes order 9000. Unknown classes therefore sort after every known
                // category, and among themselves by that raw name.
                default:
                    this.ClassName = className ?? "";
                    DisplayOrder = 9000;
                    break;
            }
        }

        /// <summary>
        /// Used when no user is known; the text "(N/A)" is stored as the user.
        /// </summary>
        public DeviceInfo(string className, string deviceName, string description, string status) : this(className, deviceName, description, "(N/A)", status) { }

        public int CompareTo(object obj)
        {
            DeviceInfo objDevice = obj as DeviceInfo;
            // Any argument that is null or not a DeviceInfo yields 1, so this instance sorts after
            // it.
            if (objDevice == null) { return 1; }

            if (this.DisplayOrder != objDevice.DisplayOrder)
            {
                // Orders lie between 100 and 9000, so the difference stays small. For example,
                // processor 200 against memory 300 gives -100, which puts the processor first.
                return this.DisplayOrder - objDevice.DisplayOrder;
            }
            // With equal orders, the ties break by current-culture string comparison. The label
            // comes first and differs only between unknown classes at 9000, then status, device
            // name and description.
            if (this.ClassName.CompareTo(objDevice.ClassName) != 0)
            {
                return this.ClassName.CompareTo(objDevice.ClassName);
            }
            if (this.Status.CompareTo(objDevice.Status) != 0)
            {
                return this.Status.CompareTo(objDevice.Status);
            }
            if (this.DeviceName.CompareTo(objDevice.DeviceName) != 0)
            {
                return this.DeviceName.CompareTo(objDevice.DeviceName);
            }
            if (this.Description.CompareTo(objDevice.Description) != 0)
            {
                return this.Description.CompareTo(objDevice.Description);
            }
            return 0;
        }

        /// <summary>
        /// Value equality over label, device name and description. User and Flag are not compared,
        /// so the same device seen in two snapshots with different flags counts as equal.
        /// </summary>
        public bool Equals(DeviceInfo other)
        {
            if (ClassName != other.ClassName) { return false; }
            if (DeviceName != other.DeviceName) { return false; }
            if (Description != other.Description) { return false; }
            if (Status != other.Status) { return false; }
            return true;
        }
    }
}
