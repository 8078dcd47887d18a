namespace LibEnvironmentControl.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをリビルドします。
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LibEnvironmentControl.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、現在のスレッドの CurrentUICulture
        ///   プロパティをすべてのリソース検索に対してオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string APPNAME {
            get {
                return ResourceManager.GetString("APPNAME", resourceCulture);
            }
        }

        internal static string AuthKeyLengthError {
            get {
                return ResourceManager.GetString("AuthKeyLengthError", resourceCulture);
            }
        }

        internal static string CommunityEmptyError {
            get {
                return ResourceManager.GetString("CommunityEmptyError", resourceCulture);
            }
        }

        internal static string EngineIDCharTypeError {
            get {
                return ResourceManager.GetString("EngineIDCharTypeError", resourceCulture);
            }
        }

        internal static string EngineIDFormatError {
            get {
                return ResourceManager.GetString("EngineIDFormatError", resourceCulture);
            }
        }

        internal static string EngineIDLengthError {
            get {
                return ResourceManager.GetString("EngineIDLengthError", resourceCulture);
            }
        }

        internal static string ManagerEmptyError {
            get {
                return ResourceManager.GetString("ManagerEmptyError", resourceCulture);
            }
        }

        internal static string NothingDefaultFile {
            get {
                return ResourceManager.GetString("NothingDefaultFile", resourceCulture);
            }
        }

        internal static string POP3WellKnownPortError {
            get {
                return ResourceManager.GetString("POP3WellKnownPortError", resourceCulture);
            }
        }

        internal static string PrivKeyLengthError {
            get {
                return ResourceManager.GetString("PrivKeyLengthError", resourceCulture);
            }
        }

        internal static string SmtpSubTitle {
            get {
                return ResourceManager.GetString("SmtpSubTitle", resourceCulture);
            }
        }

        internal static string SmtpTitle {
            get {
                return ResourceManager.GetString("SmtpTitle", resourceCulture);
            }
        }

        internal static string SMTPWellKnownPortError {
            get {
                return ResourceManager.GetString("SMTPWellKnownPortError", resourceCulture);
            }
        }

        internal static string SnmpSubTitle {
            get {
                return ResourceManager.GetString("SnmpSubTitle", resourceCulture);
            }
        }

        internal static string SnmpTitle {
            get {
                return ResourceManager.GetString("SnmpTitle", resourceCulture);
            }
        }

        internal static string SNMPWellKnownPortError {
            get {
                return ResourceManager.GetString("SNMPWellKnownPortError", resourceCulture);
            }
        }

        internal static string UserEmptyError {
            get {
                return ResourceManager.GetString("UserEmptyError", resourceCulture);
            }
        }
    }
}
