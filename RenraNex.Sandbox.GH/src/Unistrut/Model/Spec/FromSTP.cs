/*
 * Builds a strut project spec from pairs of geometry and underscore-separated data strings. The
 * first token decides the kind: PUNCH entries become punch specs from curves, points or planes,
 * and AXIS entries on curves become members grouped into assemblies by name. Entries of any other
 * kind are ignored. After all entries are read, every punch is added to every assembly, so punches
 * alone, with no AXIS entry, produce a project with no assemblies.
 */
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Sandbox.GH.Unistrut.Model.Spec
{
    using Rhino = global::Rhino;
    public class FromSTP
    {
        #region Public Methods

        public StrutProjectSpec Import(List<(object geometry, string data)> stpData)
        {
            var assDict = new Dictionary<string, AssemblySpec>();
            var punches = new List<PunchSpec>();

            foreach ((object geom, string data) in stpData)
            {
                // Splitting on every underscore means a field value containing an underscore would
                // shift all later fields.
                var dataArr = data.Split('_');

                if (dataArr[0] == "PUNCH")
                {
                    (string punchType, var geometry) = ExtractPunch(dataArr, geom);
                    var punch = new PunchSpec(geometry, punchType);
                    punches.Add(punch);
                }
                else if (dataArr[0] == "AXIS")
                {
                    Rhino.Geometry.Curve crv = geom as Rhino.Geometry.Curve;
                    // AXIS entries whose geometry is not a curve are skipped without an error.
                    if (crv != null)
                    {
                        (string memberName, string profile, var xj, var yj, var profileYAxis, var assName, string printType) = ExtractMember(dataArr);

                        STUDIO.Core.Geometry.Line line = crv.ToStudioLine();
                        if (line == null)
                        {
                            throw new Exception($"Invalid line axis provided for member {dataArr[1]}");
                        }

                        // An assembly is created the first time its name is seen, and later
                        // members are added to it.
                        if (!assDict.TryGetValue(assName, out var currEntry))
                        {
                            assDict[assName] = currEntry = new AssemblySpec(assName, new List<MemberSpec>(), new List<PunchSpec>());
                        }

                        var member = new MemberSpec(memberName, line, profile, xj, yj, profileYAxis, printType);
                        currEntry.Members.Add(member);
                    }
                }
            }

            var assembliesList = assDict.Values.ToList();

            foreach (var ass in assembliesList)
            {
                // Every assembly gets the same full punch list. Punches are not matched to
                // assemblies by position or name.
                ass.Punches.AddRange(punches);
            }

            return new StrutProjectSpec("Strut Project", assembliesList);
        }

        #endregion

        #region Non-Public Methods

        /// <summary>
        /// Takes the punch type from the second token. Geometry other than a curve, point or plane
        /// throws.
        /// </summary>
        private static (string punchType, IGeometry3d geometry) ExtractPunch (string[] dataArr, object geometry)
        {
            string type = dataArr[1];

            if (geometry is Rhino.Geometry.Curve curve)
            {
                return (type, curve.ToStudioCurve());
            }
            else if (geometry is Rhino.Geometry.Point3d point)
            {
                return (type, point.ToStudioPoint3d());
            }
            else if (geometry is Rhino.Geometry.Plane plane)
            {
                return (type, plane.ToStudioPlane());
            }

            throw new Exception($"Unsupported geometry type for punch {type}");
        }

        /// <summary>
        /// Expects the fields name, profile, X and Y justification, a comma-separated Y-axis
        /// vector, assembly name and an optional print location. Fewer than seven fields throws an
        /// index error.
        /// </summary>
        private static (string memName, string profile, XJustification xj, YJustification yj, STUDIO.Core.Geometry.Vector3d profileYAxis, string assName, string printLoc) ExtractMember(string[] dataArr)
        {
            string memName = dataArr[1];
            string profile = dataArr[2];
            // Enum.Parse is case-sensitive here and throws on names that are not in the enum.
            XJustification xj = (XJustification)Enum.Parse(typeof(XJustification), dataArr[3]);
            YJustification yj = (YJustification)Enum.Parse(typeof(YJustification), dataArr[4]);

            string assName = dataArr[6].Trim();

            var rotDataArr = dataArr[5].Split(',');
            // double.Parse uses the current culture, so the decimal separator in the data must
            // match it.
            STUDIO.Core.Geometry.Vector3d profileYAxis = new STUDIO.Core.Geometry.Vector3d(double.Parse(rotDataArr[0]), double.Parse(rotDataArr[1]), double.Parse(rotDataArr[2]));

            string printLoc = dataArr.Length >= 8 ? dataArr[7] : string.Empty;

            return (memName, profile, xj, yj, profileYAxis, assName, printLoc);
        }

        #endregion
    }
}
