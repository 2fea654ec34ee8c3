/*
 * Carries the member object whose display geometry was just rebuilt to handlers of the static
 * display-reset event.
 */
using System;

namespace RenraNexRhino.Members
{
    public class DisplayResetEventArgs : EventArgs
    {
        public MemberObject MemberObject { get; }

        public DisplayResetEventArgs(MemberObject memberObject)
        {
            MemberObject = memberObject;
        }
    }
}
