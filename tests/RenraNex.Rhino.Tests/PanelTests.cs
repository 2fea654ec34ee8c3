// The RenraNex panel, opened when Rhino has started, shows the sign-in form while nobody is signed in.
using RenraNex.Rhino.UI;
using Rhino;
using Rhino.UI;
using STUDIO.Auth.UI;
using Xunit;

namespace RenraNex.Rhino.Tests
{
    public class PanelTests
    {
        [Fact]
        public void PanelOpensOnStartAndShowsTheLoginForm()
        {
            var id = typeof(RenraNexRhinoView).GUID;
            RhinoSession.Ui(() => RhinoApp.RaiseInitialized());

            Assert.True(RhinoSession.Ui(() => Panels.IsPanelVisible(id)));
            var panel = RhinoSession.Ui(() => Panels.GetPanel(id)) as RenraNexRhinoView;
            Assert.NotNull(panel);
            var end = DateTime.UtcNow.AddSeconds(10);
            while (RhinoSession.Ui(() => panel.Content) is not LoginForm && DateTime.UtcNow < end) Thread.Sleep(50);
            Assert.IsType<LoginForm>(RhinoSession.Ui(() => panel.Content));
        }
    }
}
