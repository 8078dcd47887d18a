/*
 * Reads the executable's appSettings through a lazily created singleton, so the configuration file
 * is opened only once, on the first access to Instance. The private constructor fills the static
 * _config and _appSettingsSection fields, and GetString and GetInt both read from that section.
 * GetInt builds on GetString, so a missing key or an empty value becomes an empty string and then
 * zero.
 */
using System;
using System.Configuration;
using System.Text;

namespace BomEasySettingWizard
{
    /// <summary>
    /// アプリケーション設定を表す。
    /// </summary>
    /// <remarks>
    /// このクラスはシングルトンで実装されています。
    /// <see cref="BomEasySettingWizard.AppConfig.Instance"/> にアクセスしてインスタンスを生成および取得します。
    /// </remarks>
    internal class AppConfig
    {
        static private volatile AppConfig _instance = null;
        static private object syncObject = new object();
        /// <summary>
        /// These are static but set only by the constructor, so they stay null until Instance is
        /// first read.
        /// </summary>
        static private System.Configuration.Configuration _config = null;
        static private AppSettingsSection _appSettingsSection = null;

        /// <summary>
        /// プライベートコンストラクタ。シングルトンクラスなので、外部からのインスタンス生成を透過しない。
        /// </summary>
        private AppConfig()
        {
            _config = ConfigurationManager.OpenExeConfiguration(this.GetType().Assembly.Location);
            _appSettingsSection = (AppSettingsSection)_config.GetSection("appSettings");
        }

        /// <summary>
        /// このクラスのインスタンスを保持する。
        /// </summary>
        /// <value>
        /// このクラスのインスタンス。シングルトンなので１個のみ保持する。
        /// </value>
        public static AppConfig Instance
        {
            get
            {
                // Double-checked locking: the outer check skips the lock after creation, and the
                // inner check stops two threads that both saw null from each opening the
                // configuration.
                if (_instance == null)
                {
                    lock (syncObject)
                    {
                        if (_instance == null)
                        {
                            _instance = new AppConfig();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// 指定した <paramref name="key"/> から設定文字列を読み込む。
        /// </summary>
        /// <param name="key">アプリケーション設定キー。</param>
        /// <returns>
        /// 設定文字列。
        /// キーが存在しなくても、設定値が無くても、長さゼロの文字列を返す。
        /// </returns>
        public string GetString(string key)
        {
            KeyValueConfigurationElement node = _appSettingsSection.Settings[key];
            if (node != null)
            {
                var val = node.Value;
                // A key that exists with an empty value also falls through to string.Empty, so
                // callers cannot tell it apart from a missing key.
                if (!string.IsNullOrEmpty(val))
                {
                    return val;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 指定した <paramref name="key"/> から整数値を読み込む。
        /// </summary>
        /// <param name="key">アプリケーション設定キー。</param>
        /// <returns>
        /// 設定文字列から読み込んだ整数値。
        /// キーが存在しなくても、設定値が無くても、整数ゼロを返す。
        /// </returns>
        /// <remarks>
        /// 設定文字列が数値に変換できない形式の場合は FormatException がスローされる。
        /// </remarks>
        public int GetInt(string key)
        {
            var val = this.GetString(key);
            if (string.IsNullOrEmpty(val))
            {
                return 0;
            }
            // For example, "42" gives 42, and " 7 " gives 7 because int.Parse allows surrounding
            // white space. A value outside the int range throws OverflowException.
            return int.Parse(val);
        }

    }
}
