/*
 * Abstract Grasshopper goo base for non-geometric RenraNex objects, with the same JSON save and
 * load as GH_RenraNexObjectGeometricGoo. CastTo checks the requested wrapper type in turn. It
 * returns a Guid built from Id, or a region, structure, frame, assembly, member or connection
 * wrapper when the value is that kind of object. Otherwise it defers to the base cast.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Structures;
using System;

namespace RenraNexGH.Params
{

    /*
     * IGH_Goo specific to RenraNex Library object
     */

    public abstract class GH_RenraNexObjectGoo<T>
        : GH_Goo<T>
        where T : RenraNex.Projects.IRenraNexObject
    {
        #region Methods

        /// <summary>
        /// Each wrapper cast receives a duplicate of the value, so editing the cast result leaves
        /// this goo's object as it was.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(GH_Guid))
            {
                target = (Q)(object)new GH_Guid(Value.Id);
                return true;
            }

            // A type match alone is not enough: if Value is not a Region, control falls through to
            // the later checks and finally to base.CastTo.
            if (typeof(Q) == typeof(GH_Region))
            {
                if (Value is Region region)
                {
                    target = (Q)(object)new GH_Region(region.Duplicate());
                    return true;
                }
            }

            if (typeof(Q) == typeof(GH_Structure))
            {
                if (Value is Structure structure)
                {
                    target = (Q)(object)new GH_Structure(structure.DuplicateStructure());
                    return true;
                }
            }

            if (typeof(Q) == typeof(GH_Frame))
            {
                if (Value is Frame frame)
                {
                    // The result of Frame's Duplicate is cast back to Frame before wrapping, while
                    // Structure uses DuplicateStructure.
                    target = (Q)(object)new GH_Frame((Frame)frame.Duplicate());
                    return true;
                }
            }

            if (typeof(Q) == typeof(GH_Assembly))
            {
                if (Value is Assembly assembly)
                {
                    target = (Q)(object)new GH_Assembly(assembly.Duplicate());
                    return true;
                }
            }

            if (typeof(Q) == typeof(GH_Member))
            {
                if (Value is Member member)
                {
                    target = (Q)(object)new GH_Member(member.Duplicate());
                    return true;
                }
            }

            if (typeof(Q) == typeof(GH_Connection))
            {
                if (Value is Connection connection)
                {
                    target = (Q)(object)new GH_Connection(connection.Duplicate());
                    return true;
                }
            }

            return base.CastTo(ref target);
        }

        public override bool Write(GH_IWriter writer)
        {
            // A null Value writes only the base data, with no Version or Json entries.
            if (Value != null)
            {
                var version = RenraNexProject.ActiveProject.RenraNexVersion;
                writer.SetVersion("Version", version.Major, version.Minor, version.Revision);

                var json = System.Text.Json.JsonSerializer.Serialize(Value);
                if (json is null)
                {
                    return false;
                }

                writer.SetString("Json", json);
            }

            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            // The Version entry is read and discarded; loading depends only on the Json string.
            _ = reader.GetVersion("Version");

            var json = reader.GetString("Json");
            if (json is null)
            {
                return false;
            }

            // The Json is deserialized as T. A missing string or a null result returns false and
            // leaves Value unchanged.
            var value = System.Text.Json.JsonSerializer.Deserialize<T>(json);
            if (value is null)
            {
                return false;
            }

            Value = value;
            return base.Read(reader);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        #endregion
    }

}
