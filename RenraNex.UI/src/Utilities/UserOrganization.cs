/*
 * Fetches the user's organization from the web API and stores it on the view model. It stores null
 * instead when the call throws, returns nothing, or returns an empty id. The request and the
 * assignment both run inside Application.Instance.Invoke, the Eto call that runs code on the UI
 * thread.
 */
using Eto.Forms;
using RenraNex.UI.ViewModels;
using RenraNex.Web;
using System;
using System.Threading.Tasks;

namespace RenraNex.UI.Utilities
{
    public class OrganizationInfo
    {
        public string id { get; set; }
        public bool admin { get; set; }
    }
    class UserOrganization
    {
        public async static Task GetUserOrganization(IPlatformViewModel viewModel)
        {

            await Application.Instance.Invoke(async () =>
            {
                try
                {
                    var response = await Api.Get<OrganizationInfo>(Api.ApiType.TypeScriptApi, "GetUserOrganization");
                    // Only an empty-string id counts as no organization. A response whose id is
                    // null passes this check and is stored.
                    if (response != null && response.id != "")
                    {
                        viewModel.OrganizationInfo = response;
                    }
                    else
                    {
                        viewModel.OrganizationInfo = null;
                    }
                }
                catch (Exception)
                {
                    viewModel.OrganizationInfo = null;
                }
            });
        }
    }
}
