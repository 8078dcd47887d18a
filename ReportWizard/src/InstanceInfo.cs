/*
 * Holds one appliance instance's identity plus the customer, contract, seal and output-month
 * details for its report, and a separate selection flag. The constructor fills the customer name
 * and honorific from three parallel saved-settings lists keyed by "machine\instance".
 * SetUserInfoExcel can then overwrite these from a parsed spreadsheet row, writing through alias
 * properties that map the spreadsheet's field names onto the same fields.
 */
using ReportCreater;
using ReportWizard.Properties;

namespace ReportWizard {
	/// <summary>
	/// インスタンスプロパティ
	/// </summary>
	class InstanceInfo {
		public int			InstanceId			= 0;
		public string		InstanceName		= "";
		public string		ProductCode			= "";
		public string		ReleaseCode			= "";
		public string		InstanceType		= "";
		public string		MachineName			= "";
		public string		CustomerName		= "";
		public string		CustomerHonorific	= Resources.DefaultHonorific;
		public string		ContractNumber		= "";
		public string		SealNumber			= "";
		public string		OutputMonth			= "";

		public int? NumOfLog = null;

		#region 別名
		// 管理者
		public string UserId {
			get { return InstanceName; }
			set { InstanceName = value; }
		}
		// 会社名
		public string CompanyName {
			get { return CustomerName; }
			set { CustomerName = value; }
		}
		// コンピュータ名
		public string ComputerName {
			get { return MachineName; }
			set { MachineName = value; }
		}
		#endregion

		public InstanceInfo(int instanceId, string instanceName,
			string productCode, string releaseCode, string instanceType, string machineName) {
			InstanceId = instanceId;
			InstanceName = instanceName;
			ProductCode = productCode;
			ReleaseCode = releaseCode;
			InstanceType = instanceType;
			MachineName = machineName;
			NumOfLog = null;
			// If any of the three lists is missing, the customer name stays empty and the
			// honorific stays at its default.
			if (Settings.Default.InstanceNameList == null || Settings.Default.InstanceCustomerList == null || Settings.Default.InstanceHonorificList == null) {
				return;
			}

			// とりあえず管理者名から顧客情報を引いてくる
			string instanceFullName = MachineName + "\\" + InstanceName;
			// Index i of each list belongs to the same instance. Each list is bounds-checked on
			// its own, so a shorter list leaves its field at the default. The loop does not stop
			// at a match, so with duplicate names the last one wins.
			for (int i = 0; i < Settings.Default.InstanceNameList.Count; i++) {
				if (Settings.Default.InstanceNameList[i] == instanceFullName) {
					if (Settings.Default.InstanceCustomerList.Count > i) {
						CustomerName = Settings.Default.InstanceCustomerList[i];
					}
					if (Settings.Default.InstanceHonorificList.Count > i) {
						CustomerHonorific = Settings.Default.InstanceHonorificList[i];
					}
				}
			}
		}

		/// <summary>
		/// ユーザー情報EXCELからこのインスタンスの情報を設定する。
		/// </summary>
		/// <param name="userInfoExcel"></param>
		public void SetUserInfoExcel(UserInfoExcel userInfoExcel) {
			if (userInfoExcel == null) {
				return;
			}

			// The lookup uses InstanceName alone, not the machine-qualified key the constructor
			// uses.
			UserInfo userInfo = userInfoExcel.GetUserInfo(InstanceName);
			if (userInfo == null) {
				return;
			}

			// These aliases write through to InstanceName, CustomerName and MachineName, so the
			// spreadsheet values replace what the constructor was given.
			UserId = userInfo.UserId;
			ContractNumber = userInfo.ContractNumber;
			CompanyName = userInfo.CompanyName;
			ComputerName = userInfo.ComputerName;
			SealNumber = userInfo.SealNumber;
			OutputMonth = userInfo.OutputMonth;
			// Any honorific loaded from settings is discarded and reset to the default.
			CustomerHonorific = Resources.DefaultHonorific;
		}
	}

	/// <summary>
	/// インスタンスステータス
	/// </summary>
	class InstanceStatus {
		public bool	Selected = false;

		public InstanceStatus() {
			Selected	= false;
		}
	}
}
