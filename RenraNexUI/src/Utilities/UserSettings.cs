/*
 * Serves both as the stored user settings record, which holds the member coloring option, and as
 * the load and save routines for it. Both routines post JSON to the Stud API, write or read the
 * view model's settings, and turn any failure into a log entry plus an error dialog rather than an
 * exception, so callers can await them without their own try block.
 */
using Eto.Forms;
using RenraNex.Logging;
using RenraNex.Web;
using RenraNexUI.ViewModels;
using System;
using System.Text.Json;
using System.Threading.Tasks;

namespace RenraNexUI.Utilities
{
    public class UserSettings
    {
        public ColorBy.ColorByOptions ColorMembersBy {get; set;}

        public static async Task GetUserSettings(BaseViewModel viewModel)
        {
            try
            {
                string jsonData = JsonSerializer.Serialize(new { id = "Settings" });

                // The request only names the asset id; the response body is deserialized straight
                // into a new UserSettings.
                var settingsResponse = await Api.Post<UserSettings>(Api.ApiType.Stud, "GetUserAssets", jsonData);
                if (settingsResponse != null)
                {
                    // Assigning through the property raises a UserSettings change notification
                    // only when the instance differs.
                    viewModel.UserSettings = settingsResponse;
                }
                else
                {
                    // On a null reply the earlier settings stay in place.
                    Log.Error(viewModel.ActiveProject, "74FCB0E3-AD1E-45E0-B377-1C70ADAF743D", "Post to retrieve user settings returned null.");
                    MessageBox.Show("Failed to load user settings", "RenraNex Error - 74FCB0E3-AD1E-45E0-B377-1C70ADAF743D", MessageBoxType.Error);
                }
            }
            catch (Exception ex)
            {
                Log.Error(viewModel.ActiveProject, "B220E099-771E-4342-88D4-E349E461A293", ex.Message);
                MessageBox.Show($"An error occurred while attempting to load user settings: {ex.Message}", $"RenraNex - B220E099-771E-4342-88D4-E349E461A293", MessageBoxType.Error);
            }
        }

        public static async Task SetUserSettings(BaseViewModel viewModel)
        {
            try
            {
                // The whole current settings object is sent as data under the same id that loading
                // asks for.
                string putAssetPayload = JsonSerializer.Serialize(new { id = "Settings", data = viewModel.UserSettings });
                var writeResult = await Api.Post<bool>(Api.ApiType.Stud, "PutUserAssets", putAssetPayload);
                if (!writeResult)
                {
                    Log.Error(viewModel.ActiveProject, "37484278-1482-4F24-8986-7B5B9566E532", "Failed to update user settings");
                    MessageBox.Show("Failed to update user settings", "RenraNex", MessageBoxType.Error);

                }
            }
            catch (Exception ex)
            {
                Log.Error(viewModel.ActiveProject, "E07C63E1-FB6C-48B1-BF0F-51F5E9E7A089", ex.Message);
                MessageBox.Show($"An error occurred while attempting to update user settings: {ex.Message}", "RenraNex Error - E07C63E1-FB6C-48B1-BF0F-51F5E9E7A089", MessageBoxType.Error);
            }
        }
    }
}
