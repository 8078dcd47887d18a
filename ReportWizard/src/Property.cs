/*
 * Static command-line options for the wizard, filled by Parse from the program arguments.
 */
using ReportCreater;

namespace ReportWizard
{
    /// <summary>
    /// 本ソリューションのプロパティ
    /// </summary>
    internal static class Property
    {
        public static bool OTS;
        public static string OptionValueToCreater;

        public static bool Parse( string[] args )
        {
            CommandLine cmd = new CommandLine( args );

            bool ret = true;

            OTS = cmd.HasParam( "ots" );

            // OptionValueToCreater stays null unless a V parameter is present; Parse always
            // returns true.
            if( cmd.HasParam( "V" ) )
            {
                OptionValueToCreater = cmd.GetValue( "V" );
            }

            return ret;
        }


    }
}
