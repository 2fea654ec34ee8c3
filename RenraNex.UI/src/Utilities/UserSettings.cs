/*
 * Loads and saves the user's settings through the web API's generic asset endpoints, keyed by the
 * pair "User" and "Settings". GetUserSettings replaces viewModel.UserSettings only when a reply
 * arrives. SetUserSettings sends whatever viewModel.UserSettings holds. Every failure is logged
 * against the active project and shown in an error box, and neither method rethrows, so callers
 * cannot tell success from failure.
 */
using Eto.Forms;
using RenraNex.Logging;
using RenraNex.UI.ViewModels;
using RenraNex.Web;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace RenraNex.UI.Utilities
{
    public class UserSettings
    {
        public ColorBy.ColorByOptions ColorMembersBy { get; set; } 

        public static async Task GetUserSettings(IPlatformViewModel viewModel)
        {
            try
            {
                // A Tuple serializes as an object with ItemN properties, so the request body is
                // {"Item1":"User","Item2":"Settings"}.
                var requestParams = JsonSerializer.Serialize(Tuple.Create("User", "Settings"));
                var response = await Api.Post<UserSettings>(Api.ApiType.TypeScriptApi, "GetAssets", requestParams);

                // On a null reply the view model keeps its previous settings object.
                if (response != null)
                {
                    viewModel.UserSettings = response;
                }
                else
                {
                    Log.Error(viewModel.ActiveProject, "74FCB0E3-AD1E-45E0-B377-1C70ADAF743D", "Post to retrieve user settings returned null.");
                    MessageBox.Show("Failed to load user settings", "RenraNex Error - 74FCB0E3-AD1E-45E0-B377-1C70ADAF743D", MessageBoxType.Error);
                }

            }
            catch(Exception ex)
            {
                Log.Error(viewModel.ActiveProject, "B220E099-771E-4342-88D4-E349E461A293", ex.Message);
                MessageBox.Show("An error occurred while attempting to load user settings: " + ex.Message, "RenraNex - B220E099-771E-4342-88D4-E349E461A293", MessageBoxType.Error);
            }
        }

        public static async Task SetUserSettings(IPlatformViewModel viewModel)
        {
            try
            {
                // Uses the same key pair with the settings object added as Item3. A null
                // UserSettings is sent as a JSON null.
                var requestParams = JsonSerializer.Serialize(Tuple.Create("User", "Settings", viewModel.UserSettings));
                var response = await Api.Post<bool>(Api.ApiType.TypeScriptApi, "PutAssets", requestParams);

                // A false reply means the write was not accepted. The local settings are left as
                // they are, so local and stored values can differ.
                if (!response)
                {
                    Log.Error(viewModel.ActiveProject, "37484278-1482-4F24-8986-7B5B9566E532", "Failed to update user settings");
                    MessageBox.Show("Failed to update user settings", "RenraNex", MessageBoxType.Error);
                }
            }
            catch(Exception ex)
            {
                Log.Error(viewModel.ActiveProject, "E07C63E1-FB6C-48B1-BF0F-51F5E9E7A089", ex.Message);
                MessageBox.Show("An error occurred while attempting to update user settings: " + ex.Message, "RenraNex Error - E07C63E1-FB6C-48B1-BF0F-51F5E9E7A089", MessageBoxType.Error);
            }
        }
    }
}
