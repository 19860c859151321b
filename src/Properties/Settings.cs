/*
 * Completes the generated Settings class with the parameterless constructor its synchronized
 * default instance calls, plus handlers for the setting-changing and settings-saving events.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}
