using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using System.Text.Json.Serialization;

namespace RenraNex.Operations.StudOperations
{
    /// <summary>
    /// WebTabPunch
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(WebTabPunch), "RenraNex.Operations.StudOperations.WebTabPunch")]
    public class WebTabPunch : StudOperationType
    {
        /// <summary>
        /// Offsets of the web tabs from the center of the stud
        /// </summary>
        public IEnumerable<double> TabOffsets { get; set; }

        /// <summary>
        /// Width of each web tab in the direction orthogonal to the web
        /// </summary>
        public double TabWidth { get; set; }

        /// <summary>
        /// Height of each web tab in the direction parallel to the web
        /// </summary>
        public double TabHeight { get; set; }

        /// <summary>
        /// Constructor of WebTabPunch
        /// </summary>
        [JsonConstructor]
        public WebTabPunch(IEnumerable<double> tabOffsets, double tabWidth, double tabHeight, string fabricationName)
        {
            Name = "WebTab";
            FabricationName = fabricationName;
            TabOffsets = tabOffsets;
            TabWidth = tabWidth;
            TabHeight = tabHeight;

            CreatePunches();
        }

        /// <inheritdoc/>
        private void CreatePunches()
        {
            // There is one tab per offset. An empty list gives no tabs.
            foreach (double offset in TabOffsets)
            {
                // The tab is an open three-sided outline: its base edge at y = 0 is left uncut,
                // and the tab rises TabHeight from there. Example: TabWidth 2 and TabHeight 1 give
                // corners at x ±1, with y running from 0 to 1.
                List<Point3d> webTabPoints = new List<Point3d>()
                {
                    new Point3d(TabWidth / 2.0, 0, 0),
                    new Point3d(TabWidth / 2.0, TabHeight, 0),
                    new Point3d(-TabWidth / 2.0, TabHeight, 0),
                    new Point3d(-TabWidth / 2.0, 0, 0)
                };
                Polyline webTab = new Polyline(webTabPoints);
                Punches.Add(new StudOperationPunch(StudProfileFace.Web, offset, webTab));
            }
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            // The lazy Select re-multiplies every time TabOffsets is enumerated.
            TabOffsets = TabOffsets.Select(o => o * factor);
            TabWidth *= factor;
            TabHeight *= factor;
            base.Scale(factor);
        }
    }
}
