using System.Configuration;

namespace ApneaStaticTrainer.Properties
{
    /// <summary>
    /// The application's settings. RssLocation is the address of the release feed that the
    /// version check reads; an application configuration file can point it elsewhere.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue(Model.ApneaTrainerService.RSS_LOCATION)]
        public string RssLocation
        {
            get { return (string)this["RssLocation"]; }
        }
    }
}
