/*
 * Defines the nested types the instances page works with: the enums for wizard pages, archive
 * settings, instance kinds and account modes, plus two data classes. BomLicense holds a licence
 * key and the fields parsed from it, and sorts its product code into an INSTANCECONTENT category.
 * Instance holds one instance's settings and converts them between the forms the page stores and
 * displays. Those forms are the parameter command line, the service startup string, and the
 * list-view display strings. ImportInstances fills an Instance through CommandToMember and
 * ScStartUpType, and ExportInstanceData writes it back through CommandLine and ScStartUpType.
 */
using System;
using System.Collections.Generic;
using BomEasySettingWizard;
using BomEasySettingWizard.Common;
using NLog;

namespace LibInstanceControl
{
    /// <summary>
    /// InstancesControl内部で使う型定義
    /// </summary>
    public partial class InstancesControl
    {
        /// <summary>
        /// The values start at 1. They serve as the wizard's page dictionary keys and as the page
        /// numbers passed to PreviousPageAction and NextPageAction.
        /// </summary>
        private enum WIZARD_IDX
        {
            license = 1,
            instanceService = 2,
            account = 3,
            import = 4,
            complete = 5,
            
        };
        
        /// <summary>
        /// アーカイブのインターバル
        /// </summary>
        public enum ArchiveInterval
        {
            /// <summary>
            /// Each value equals its number of minutes, so casting to int gives the number saved to
            /// the INI; for example, InterVal120 becomes 120.
            /// </summary>
            InterVal30 = 30,     // 30分
            InterVal60 = 60,     // 60分
            InterVal90 = 90,		// 90分
            InterVal120 = 120,	    // 120分
            InterVal180 = 180,     // 180分
            InterVal240 = 240,	// 240分
            InterVal360 = 360,	// 360分
            InterVal480 = 480,	// 480分
            InterVal720 = 720,	// 720分
            InterVal1440 = 1440    // 1440分

        };
        
        /// <summary>
        /// アーカイブDBの選択
        /// </summary>
        public enum ARCHIVESELECT
        {
            /// <summary>
            /// These values are stored in the radio buttons' Tags and read back by ArchiveSelect.
            /// </summary>
            None,               // 接続しない
            
            Remote  			// SQLServerに接続する
        };
        
        /// <summary>
        /// モニターを表示する種類
        /// </summary>
        public enum INSTANCE_TYPE
        {
            
            /// <summary>
            /// The numeric order 0 to 4 matters. InstanceType2Name indexes its array by this value,
            /// and the InstanceType setter accepts exactly these five numbers.
            /// </summary>
            LOCAL,      // ローカル
            REMOTE,     //リモート
            LINUX,      // Linux
            VM,         // 
            //--------
            UNKNOWN,   // 未登録   不明の場合はUnknownに行ってしまう
        };
        
        /// <summary>
        /// ライセンスの監視内容の種類
        /// </summary>
        public enum INSTANCECONTENT
        {
            /// <summary>
            /// BomLicense.InstanceContent returns one of these categories based on the product
            /// code.
            /// </summary>
            BASIC = 0,      // 基本
            LINUX = 1,     // Linux
            VMWARE= 2,      // VMWARE
            VL = 3,         // 
        };
        /// <summary>
        /// インスタンスの選択
        /// </summary>
        public enum INSTANCEIDSELECT
        {
            /// <summary>
            /// When CommandToMember sees an instance ID equal to the local ID resource, it chooses
            /// Computer. ExportInstanceData then writes a LOCAL instance with Computer under that
            /// resource name.
            /// </summary>
            Computer,   // コンピュータ選択
            Select,     // 選択　
        };
        
        
        /// <summary>
        /// サービスのスタートアッップタイプの種類　sc.exe --> Managementに合わせることで、さらに変更があった場合はここを変える
        /// </summary>
        public enum STARTUP_TYPE
		{
			/// <summary>
			/// ScStartUpType maps AUTOMATIC to "auto", MANUAL to "demand" and
			/// AUTOMATIC_DELAYED_START to "delayed-auto".
			/// </summary>
			AUTOMATIC = 0,					//!< Hostの状態に合わせて自動でサービスを開始
			MANUAL,							//!< サービスを手動で開始
			AUTOMATIC_DELAYED_START,		//!< Hostの状態に合わせて自動でサービスを開始	（TimingDelaye）
			
		};
        
        /// <summary>
        ///   ACCOUNT_SELECT  アカウント選択の有り無し
        /// </summary>
        public enum ACCOUNT_SELECT
		{
			/// <summary>
			/// Account makes CommandLine add the du and dw parameters.
			/// </summary>
			LocalSystem = 0,		        //!<  LocalSystemで動作（デフォルト）
			Account,				        //!< アカウントの入力
		};
        
        /// <summary>
        /// BOMライセンスクラス
        /// </summary>
        public class BomLicense
        {
            public string license;
            public uint productCode;
            public uint term;
            public uint licenceNum;
            public uint addInfo;
            public string keyDetail;

            /// <summary>
            /// The key is parsed through GetLicenseKeyInfo. On failure, no field is assigned, so
            /// license stays null and all numbers stay 0.
            /// </summary>
            public BomLicense(string licenseKey)
            {
                uint _productCode;
                uint _term;
                uint _licenceNum;
                uint _addInfo;
                string _keyDetail;
                if (BomHelperWrap.GetLicenseKeyInfo(licenseKey/*ロード*/, out _productCode, out _term, out _licenceNum, out _addInfo, out _keyDetail))
                {
                    this.license = licenseKey;
                    this.productCode = _productCode;
                    this.term = _term;
                    this.licenceNum = _licenceNum;
                    this.addInfo = _addInfo;
                    this.keyDetail = _keyDetail;
                }
            }

            /// <summary>
            /// This constructor stores the given values as they are, without parsing the key.
            /// </summary>
            public BomLicense(string licenseKey, uint code, uint tm, uint num, uint info, string detail)
            {
                this.license = licenseKey;
                this.productCode = code;
                this.term = tm;
                this.licenceNum = num;
                this.addInfo = info;
                this.keyDetail = detail;
            }
            
            /// <summary>
            ///　ライセンスタイプを返す
            /// </summary>
            public INSTANCECONTENT InstanceContent
            {
                get
                {
                    INSTANCECONTENT instanceBasic;
                    // Each category covers a pair of product codes; for example, 21100 and 21101
                    // both give LINUX. Any other code, including the 0 left by a failed parse,
                    // falls through to VL.
                    switch (productCode)
                    {
                        case 20100:
                        case 20101:
                            instanceBasic = INSTANCECONTENT.BASIC;
                            break;
                        case 21100:
                        case 21101:
                            instanceBasic = INSTANCECONTENT.LINUX;
                            break;
                        case 22100:
                        case 22101:
                            instanceBasic = INSTANCECONTENT.VMWARE;
                            break;
                        case 32100:
                        case 32101:
                            instanceBasic = INSTANCECONTENT.VL;
                            break;
                        default:
                            // 指定外のものはVLとして取り扱う。
                            instanceBasic = INSTANCECONTENT.VL;
                            break;
                    }
                    return instanceBasic;
                }
            }
            
            public override string ToString()
            {
                // The output lists the key, the product code and the detail text on separate
                // lines.
                return "LicenseKey:" + this.license + Environment.NewLine +
                    "LicenseProductCode:" + this.productCode + Environment.NewLine +
                    "LicenseDetail:" + this.keyDetail;
            }
        }
        
        
        /// <summary>
        /// 　　　インスタンスを構成するメンバー   
        /// </summary>
        public class Instance
        {
            //----- フォーム　ウィザードそのもの情報
            public BomLicense license;            					//!< Bomライセンス
			public INSTANCE_TYPE instanceType;							//!< 監視するサーバー
            public string computerName;             					//!< マシン名
			public INSTANCEIDSELECT instanceIdSelect;					//!< エージェントIDの選択。　選択済みだと0で選択なしだと1
            public string instanceId;           						//!< エージェントID　選択なしだとLOCAL
			public STARTUP_TYPE startupType;							//!< サービスのスタート方法指定

			public ACCOUNT_SELECT accountType;							//!< アカウントの有無。要アカウントの場合だと1
			public string account;										//!< domain&username 
			public string password;										//!< password
            
            // インポートするファイルのリスト
            public string[] importFiles;						    //!< おまけ設定
			
 
            /// <summary>
            /// サーバー名
            /// </summary>
            public string Computer
            {
                // Returns the host part that HostPortParse takes from computerName, or "" when no
                // name is set.
                get
                {
                    if (string.IsNullOrEmpty( computerName ) )
                    {
                        return "";
                    }
                    
                    string host;
                    string port;
                    BomEasySettingWizard.Common.CommonUtil.HostPortParse(computerName, out host, out port);
                    return host;
                }
            }
            
            /// <summary>
            /// サーバーのポート
            /// </summary>
            public int port
            {
                // Returns -1 when there is no name, no port part, or a port part that is not an
                // integer.
                get 
                {
                    if (string.IsNullOrEmpty( computerName ) )
                    {
                        return -1;
                    }
                    
                    string host;
                    string port;
                    BomEasySettingWizard.Common.CommonUtil.HostPortParse(computerName, out host, out port);
                    int conv;
                    if (!string.IsNullOrEmpty(port) && int.TryParse(port, out conv))
                    {
                        return conv;
                    }
                    
                    return -1;
                }
            }
            
            public string ScStartUpType
            {
                get
                {
                    // Any STARTUP_TYPE value not handled in the switch keeps the default "auto".
                    string workStartType = SC_STARTUP_TYPE_AUTO;
                    switch(startupType)
				    {
					case STARTUP_TYPE.AUTOMATIC:
						workStartType = SC_STARTUP_TYPE_AUTO;
						break;
					case STARTUP_TYPE.MANUAL:
						workStartType = SC_STARTUP_TYPE_DEMAND;
						break;
					case STARTUP_TYPE.AUTOMATIC_DELAYED_START:
						workStartType = SC_STARTUP_TYPE_DELAYED_AUTO;
						break;
                    }
                    
                    return workStartType;
                }
                
                set
                {
                    // スタート指定
                    if (SC_STARTUP_TYPE_AUTO == value)
                    {
                        startupType = STARTUP_TYPE.AUTOMATIC ;
                    }
                    else if (SC_STARTUP_TYPE_DEMAND == value)
                    {
                        startupType = STARTUP_TYPE.MANUAL  ;
                    }
                    else if (SC_STARTUP_TYPE_DELAYED_AUTO == value)
                    {
                        startupType = STARTUP_TYPE.AUTOMATIC_DELAYED_START  ;
                    }
                    else 
                    {
                        startupType = STARTUP_TYPE.AUTOMATIC  ;
                    }
                }
            }
            
            public string username
            {
                get
                {
                    if (string.IsNullOrEmpty(account))
                    {
                        return "";
                    }

                    string[] userdomain = account.Split('\\');
                    
                    // ドメインなし
                    if (1 == userdomain.Length)
                    {
                        return account;
                    }
                    else if (1 < userdomain.Length)
                    {
                        return userdomain[1];
                        
                    }
                    return account;
                }
            }
            
            public string domain
            {
                get
                {
                    if (string.IsNullOrEmpty(account))
                    {
                        return "";
                    }
                    
                    string[] userdomain = account.Split('\\');
                    
                    // ドメインあり
                    if ( 1 < userdomain.Length)
                    {
                        return userdomain[0];
                        
                    }
                    
                    return "";
                }
            }
            
            /// <summary>
            /// インスタンスコンピュータ名 ListView表示用
            /// </summary>
            public string ViewComputerName
            {
                get
                {
                    // LOCAL instances show the localized local-computer text instead of the stored
                    // name.
                    if (INSTANCE_TYPE.LOCAL == instanceType)
                    {
                        return BomEasySettingWizard.PubResource.InstanceLocalComputer;  // コンピュータ名
                    }

                    return computerName;
                }
            }
            
            /// <summary>
            /// インスタンスID ListView表示用
            /// </summary>
            public string ViewInstanceId
            {
                get
                {
                    // With Computer selection the list shows the localized local-computer text
                    // instead of the stored ID.
                    if (INSTANCEIDSELECT.Computer == instanceIdSelect)
                    {
                        return  BomEasySettingWizard.PubResource.InstanceLocalComputer;		// コンピュータを選択
                    }
                    
                    return instanceId;
                }
            }
            
            

            public int InstanceType
            {
                get
                {
                    // The int form is the connection type number, which CommandLine writes as the
                    // t parameter.
                    return InstanceType2ConType(instanceType );
                }
                set
                {
                    // Only numbers 0 to 4 are accepted; any other number, for example 7, sets
                    // LOCAL.
                    if (Enum.IsDefined(typeof(INSTANCE_TYPE), value))
                    {
                        instanceType = (INSTANCE_TYPE)Enum.ToObject(typeof(INSTANCE_TYPE), value );
                    }
                    else
                    {
                        instanceType = INSTANCE_TYPE.LOCAL ;
                    }
                }
            }
            
             
            /// <summary>
            /// インスタンスタイプを接続タイプへ変換する。 一致しない場合は-1を戻す
            /// </summary>
            public static int InstanceType2ConType( INSTANCE_TYPE type )
            {
                int conType;
                // LOCAL to VM map to 0 to 3, the same numbers as their enum values. UNKNOWN and
                // anything else log an error and give -1.
                switch (type)
                {
                    case INSTANCE_TYPE.LOCAL:
                        conType = BomHelperWrap.MXH_INSTANCE_CON_TYPE_LOCAL;
                        break;
                    case INSTANCE_TYPE.REMOTE:
                        conType = BomHelperWrap.MXH_INSTANCE_CON_TYPE_REMOTE;
                        break;
                    case INSTANCE_TYPE.LINUX:
                        conType = BomHelperWrap.MXH_INSTANCE_CON_TYPE_LINUX_OP;
                        break;
                    case INSTANCE_TYPE.VM:
                        conType = BomHelperWrap.MXH_INSTANCE_CON_TYPE_VMWARE_OP;
                        break;
                    default:
                        _logger.Error( "instance type Error:{0}", type);
                        conType = -1;
                        break;
                }

                return conType;
            }
            
			public override string ToString()
			{
				// The password appears as asterisks when it is non-empty, and as empty text
				// otherwise.
				string work =  license.ToString() +  Environment.NewLine +
					"InstanceType:" + InstanceType2Name(instanceType) + Environment.NewLine + 
					"ComputerName:" + computerName + Environment.NewLine +
					"InstanceIDSelect:" +  instanceIdSelect.ToString()  + Environment.NewLine +
					"InstanceID:" + instanceId + "(" + ViewInstanceId + ")" + Environment.NewLine + 
					"StartUpType:" + startupType.ToString()  + Environment.NewLine +   
					"AccountSelect:" + accountType.ToString()  + Environment.NewLine +  
					"AccountName:" + account + Environment.NewLine +
					"AccountPassword:" + (string.IsNullOrEmpty(password) ? "" : "********") + Environment.NewLine ;

                string importinfo = "";
                // The template paths are joined with newlines, with no separator before the first
                // one.
                foreach (var importfile in importFiles)
                {
                    if (0 < importinfo.Length)
                    {
                        importinfo += Environment.NewLine;
                    }
                    importinfo += importfile;
                }
                
                
                work += "MonitorTemplate:" + importinfo;
                
				return work ;
			}
			
			/// <summary>
            /// インスタンスメンバーからBomSdkへ伝送するコマンドパラメータを取得。
            /// </summary>
            public string CommandLine
            {
                get
                {
                    Dictionary< string, string> paramValues = new Dictionary<string, string>();
                    
                    // The d parameter is added only for non-LOCAL instances, and t is always
                    // added. For example, a LOCAL instance running as LocalSystem produces only
                    // t=0.
                    if (INSTANCE_TYPE.LOCAL != instanceType)
                    {
                        paramValues.Add( BOMCMDINSTANCE_PARAM_DOMAIN , computerName);
                    }

                    paramValues.Add( BOMCMDINSTANCE_PARAM_TYPE, InstanceType.ToString() );

                    if (ACCOUNT_SELECT.Account == accountType)
                    {
                        paramValues.Add( BOMCMDINSTANCE_PARAM_DOMAIN_USER , account );
                        // The password is encrypted before it goes into the command line, and
                        // CommandToMember decrypts it on import.
                        paramValues.Add( BOMCMDINSTANCE_PARAM_DOMAIN_PASSWORD, BomHelperWrap.Encrypt(password, 4096 ));
                    }
                    
                    return BomHelperWrap.MakeCommandLine(paramValues, 4096);
                }
            }
            
            /// <summary>
            /// コマンドパラメータをメンバーへ
            /// </summary>
            /// <param name="paramValues"></param>
            /// <returns></returns>
            public bool CommandToMember( Dictionary< string, string> paramValues )
            {
                // instanceId must already be set, because the selection is decided by comparing it
                // with the local ID resource.
                instanceIdSelect = INSTANCEIDSELECT.Computer;
                if (this.instanceId == Properties.Resources.InstanceIdLocal)
                {
                    instanceIdSelect = INSTANCEIDSELECT.Computer;
                }
                else
                {
                    instanceIdSelect = INSTANCEIDSELECT.Select;
                }
                
                // Without a t parameter, instanceType keeps its current value. A value that is not
                // an integer is treated as 0, which is LOCAL.
                if (paramValues.ContainsKey(BOMCMDINSTANCE_PARAM_TYPE) )
                {
                    int conv;
                    if (int.TryParse(paramValues[BOMCMDINSTANCE_PARAM_TYPE], out conv))
                    {
                        this.InstanceType = conv;
                    }
                    else
                    {
                        this.InstanceType = 0;
                    }
                }
                
                if (paramValues.ContainsKey(BOMCMDINSTANCE_PARAM_DOMAIN) )
                {
                    this.computerName = paramValues[BOMCMDINSTANCE_PARAM_DOMAIN];
                }
                
                if (paramValues.ContainsKey(BOMCMDINSTANCE_PARAM_DOMAIN_USER) )
                {
                    this.account = paramValues[BOMCMDINSTANCE_PARAM_DOMAIN_USER];
                }
                
                if (paramValues.ContainsKey(BOMCMDINSTANCE_PARAM_DOMAIN_PASSWORD) )
                {
                    this.password = BomHelperWrap.Decrypt( paramValues[BOMCMDINSTANCE_PARAM_DOMAIN_PASSWORD], 4096); ;
                }
                
                // Account is chosen only when both the account and the decrypted password are
                // non-empty; otherwise LocalSystem is used.
                this.accountType = ACCOUNT_SELECT.LocalSystem;
                if (!string.IsNullOrEmpty(account) && !string.IsNullOrEmpty(password))
                {
                    this.accountType = ACCOUNT_SELECT.Account;
                }
                
                return true;
            }
        }
    }
}
