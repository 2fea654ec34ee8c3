/*
 * The application-wide view model: authentication, user and organization settings, the active
 * project and tab, a loading flag and the selected object, with changes reported through
 * PropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using RenraNex.UI.Utilities;
using RenraNex.Projects;

namespace RenraNex.UI.ViewModels;

public interface IPlatformViewModel
{
	event PropertyChangedEventHandler PropertyChanged;

	bool Authenticated { get; set; }
	UserSettings UserSettings { get; set; }
	OrganizationInfo OrganizationInfo { get; set; }

	RenraNexProject ActiveProject { get; set; }
	int ActiveTab { get; set; }
	bool Loading { get; set; }

	IRenraNexObject SelectedObject { get; set; }
	void SetSFObjectSelection(IRenraNexObject panelDisplayObject);
	void SelectRenraNexObjectsInView(IEnumerable<IRenraNexObject> sfObjects);
}
