/*
 * Supplies preset connection types as static properties. Each one builds a new connection object
 * from the RenraNex.Connections classes and gives it a fixed Guid Id and a display color parsed
 * from an HTML hex string. Several presets share one class and differ only in the properties set
 * in their object initializer, such as slop values, punch type or coping permission. No state is
 * shared between reads: every getter constructs a new instance, so a caller may change the object
 * it receives without affecting later reads.
 */
using RenraNex.Connections;
using System.Drawing;

namespace RenraNex.Projects.Types
{
    public static class ConnectionTypes
    {
        /// <summary>
        /// Only the two StudDimple presets set OverridePriority to true. Every other preset leaves
        /// it at its class default.
        /// </summary>
        static public ConnectionType StudDimple
        {
            get
            {
                // The Id is parsed from a constant string on each read. Repeated reads therefore
                // return distinct objects that carry equal Guid values, so match presets by Id
                // rather than by reference.
                return new StudDimpleConnectionType()
                {
                    OverridePriority = true,
                    Id = System.Guid.Parse("2581731e-58da-4c77-8935-8fd2473f4eea"),
                    Color = System.Drawing.ColorTranslator.FromHtml("#FF5733")
                };
            }
        }

        /// <summary>
        /// Uses the same class as StudDimple, with NotchSlop and LipCutSlop raised to 1 and its own
        /// Name, Id and Color. The plain StudDimple preset leaves both slop values at the class
        /// defaults.
        /// </summary>
        static public ConnectionType StudDimple_Sloppy
        {
            get
            {
                return new StudDimpleConnectionType()
                {
                    Name = "Stud Dimple (Sloppy)",
                    OverridePriority = true,
                    NotchSlop = 1,
                    LipCutSlop = 1,
                    Id = System.Guid.Parse("97297fbf-3f6c-4598-8d00-57c771488e64"),
                    Color = System.Drawing.ColorTranslator.FromHtml("#845EC2")
                };
            }
        }

        /// <summary>
        /// This is the base handshake preset, which sets no Name. The next two presets use the same
        /// StudHandshakeConnectionType and each changes one behaviour property plus Name, Id and
        /// Color.
        /// </summary>
        static public ConnectionType StudHandshake
        {
            get
            {
                return new StudHandshakeConnectionType()
                {
                    Id = System.Guid.Parse("f55e9af3-dd87-4f58-bea4-11cbdfaba10b"),
                    Color = System.Drawing.ColorTranslator.FromHtml("#FFDD33")
                };
            }
        }

        /// <summary>
        /// CenterPunchType is a string, set to "Web" here. No other handshake preset in this class
        /// sets it.
        /// </summary>
        static public ConnectionType StudHandshakeWithCenterWebPunch
        {
            get
            {
                return new StudHandshakeConnectionType()
                {
                    Name = "Stud Handshake w/ Center Web Punch",
                    CenterPunchType = "Web",
                    Id = System.Guid.Parse("ffc14e6b-fc85-4a09-a48e-93dc26fc5657"),
                    Color = System.Drawing.ColorTranslator.FromHtml("#a71793")
                };
            }
        }

        /// <summary>
        /// AllowCopedHandshakes is set to true only in this preset. The other two handshake presets
        /// leave it at the class default.
        /// </summary>
        static public ConnectionType StudCopableHandshake
        {
            get
            {
                return new StudHandshakeConnectionType()
                {
                    Name = "Stud Copable Handshake",
                    AllowCopedHandshakes = true,
                    Id = System.Guid.Parse("28199d8a-6f95-48c0-bf3b-d206664cd57a"),
                    Color = System.Drawing.ColorTranslator.FromHtml("#F6758B")
                };
            }
        }

        /// <summary>
        /// Despite the strongback name, this preset builds a StudFlangeWebConnectionType. Code that
        /// checks the concrete class will see a flange-web type here, not
        /// StudParallelStrongbackConnectionType.
        /// </summary>
        static public ConnectionType StudStrongback
        {
            get
            {
                return new StudFlangeWebConnectionType()
                {
                    Id = System.Guid.Parse("9bd6b3c9-839b-4600-bba6-c8ec132b99ff"),
                    Color = System.Drawing.ColorTranslator.FromHtml("#BBFF33")
                };
            }
        }

        static public ConnectionType StudParallelStrongback
        {
            get
            {
                return new StudParallelStrongbackConnectionType()
                {
                    Id = System.Guid.Parse("462d45a9-2dc7-484d-ac61-3db88dbc2aa7"),
                    Color = System.Drawing.ColorTranslator.FromHtml("#75C6FF")
                };
            }
        }
        static public ConnectionType StudFlangeFlange
        {
            get
            {
                return new StudFlangeFlangeConnectionType()
                {
                    Id = System.Guid.Parse("ebff9ad3-4e19-4e53-9aab-f2a6b3a4be09"),
                    Color = System.Drawing.ColorTranslator.FromHtml("#33FF68")
                };
            }
        }
        static public ConnectionType StudSlottedTrack
        {
            get
            {
                return new StudSlottedTrackConnectionType()
                {
                    Id = System.Guid.Parse("a975710c-f35d-4f71-ac29-f77ada96126b"),
                    Color = System.Drawing.ColorTranslator.FromHtml("#33FFE9")
                };
            }
        }

        static public ConnectionType RibStudWeb
        {
            get
            {
                return new RibStudWebConnectionType()
                {
                    Id = System.Guid.Parse("4cb0c20f-06d5-4907-8e42-da93d5ef216a"),
                    Color = System.Drawing.ColorTranslator.FromHtml("#339FFF")
                };
            }
        }

        static public ConnectionType RibStudFlange
        {
            get
            {
                return new RibStudFlangeConnectionType()
                {
                    Id = System.Guid.Parse("d6eaef59-66f2-4c19-a9c5-b24c5579aa15"),
                    Color = System.Drawing.ColorTranslator.FromHtml("#3336FF")
                };
            }
        }

        static public ConnectionType RibSlot
        {
            get
            {
                return new RibSlotConnectionType()
                {
                    Id = System.Guid.Parse("b9677c3b-e555-419f-ac2c-2ca0755ef883"),
                    Color = System.Drawing.ColorTranslator.FromHtml("#BB33FF")
                };
            }
        }

        static public ConnectionType SimpleHSS
        {
            get
            {
                // The property name and the class name use different word order, so search for
                // HSSSimpleConnectionType when tracing this preset.
                return new HSSSimpleConnectionType()
                {
                    Id = System.Guid.Parse("07a45022-a3e4-4477-8a23-1ed4e580f013"),
                    Color = System.Drawing.ColorTranslator.FromHtml("#FF33AF")
                };
            }
        }
        /// <summary>
        /// Like most presets here, it sets only Id and Color. Name and every behaviour setting come
        /// from StudExtendableConnectionType's own defaults.
        /// </summary>
        static public ConnectionType StudExtendable
        {
            get
            {
                return new StudExtendableConnectionType()
                {
                    Id = System.Guid.Parse("56bd2050-fdc7-4a68-ab7c-448841783ef1"),
                    Color = System.Drawing.ColorTranslator.FromHtml("#00BB2D")
                };
            }
        }
    }
}
