// Stand-in for Grasshopper (Grasshopper is not available here): the standard params the code creates.
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    /// <summary>Shared base: a persistent param with no interactive prompts (there is no canvas here).</summary>
    public abstract class GH_StandardParam<T> : GH_PersistentParam<T> where T : class, IGH_Goo
    {
        protected GH_StandardParam(string name, string nickname, string description)
            : base(new GH_InstanceDescription(name, nickname, description, "Params", "Primitive")) { }
        /// <summary>
        /// Both prompts return cancel at once, so the Set one and Set multiple menu items never
        /// change the persistent data; in Grasshopper these standard params ask the user for
        /// values.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref T value) => GH_GetterResult.cancel;
        protected override GH_GetterResult Prompt_Plural(ref List<T> values) => GH_GetterResult.cancel;
    }

    public class Param_Number : GH_StandardParam<GH_Number>
    {
        public Param_Number() : base("Number", "Num", "Contains a collection of floating point numbers") { }
        public override Guid ComponentGuid => new Guid("3e8ca6be-fda8-4aaf-b5c0-3c54c8bb7312");
    }

    public class Param_Integer : GH_StandardParam<GH_Integer>
    {
        public Param_Integer() : base("Integer", "Int", "Contains a collection of integer numbers") { }
        public override Guid ComponentGuid => new Guid("2e3ab970-8545-46bb-836c-1c11e5610bce");
    }

    public class Param_String : GH_StandardParam<GH_String>
    {
        public Param_String() : base("Text", "Txt", "Contains a collection of text fragments") { }
        public override Guid ComponentGuid => new Guid("3ede854e-c753-40eb-84cb-b48008f14fd4");
    }

    public class Param_Boolean : GH_StandardParam<GH_Boolean>
    {
        public Param_Boolean() : base("Boolean", "Bool", "Contains a collection of boolean values") { }
        public override Guid ComponentGuid => new Guid("cb95db89-6165-43b6-9c41-5702bc5bf137");
    }

    public class Param_Colour : GH_StandardParam<GH_Colour>
    {
        public Param_Colour() : base("Colour", "Col", "Contains a collection of RGB colours") { }
        public override Guid ComponentGuid => new Guid("203a91c3-287a-43b6-a9c5-ebb96240a650");
    }

    public class Param_Guid : GH_StandardParam<GH_Guid>
    {
        public Param_Guid() : base("Guid", "ID", "Contains a collection of Globally Unique Identifiers") { }
        public override Guid ComponentGuid => new Guid("faf6e3bb-4c84-4cbf-bd88-6d6a0db5667a");
    }

    public class Param_FilePath : GH_StandardParam<GH_String>
    {
        public Param_FilePath() : base("File Path", "File", "Contains a collection of file paths") { }
        public override Guid ComponentGuid => new Guid("06953bda-1d37-4d58-9b38-4b3c74e54c8f");
    }

    public class Param_GenericObject : GH_StandardParam<IGH_Goo>
    {
        public Param_GenericObject() : base("Generic Data", "Data", "Contains a collection of generic data") { }
        public override Guid ComponentGuid => new Guid("8ec86459-bf01-4409-baee-174d0d2b13d0");
    }

    public class Param_Geometry : GH_StandardParam<IGH_GeometricGoo>
    {
        public Param_Geometry() : base("Geometry", "Geo", "Contains a collection of generic geometry") { }
        public override Guid ComponentGuid => new Guid("ac2bc2cb-70fb-4dd5-9c78-7e1ea97fe278");
    }

    public class Param_Point : GH_StandardParam<GH_Point>
    {
        public Param_Point() : base("Point", "Pt", "Contains a collection of three-dimensional points") { }
        public override Guid ComponentGuid => new Guid("fbac3e32-f100-4292-8692-77240a42fd1a");
    }

    public class Param_Vector : GH_StandardParam<GH_Vector>
    {
        public Param_Vector() : base("Vector", "Vec", "Contains a collection of three-dimensional vectors") { }
        public override Guid ComponentGuid => new Guid("16ef3e75-e315-4899-b531-d3166b42dac9");
    }

    public class Param_Plane : GH_StandardParam<GH_Plane>
    {
        public Param_Plane() : base("Plane", "Pln", "Contains a collection of three-dimensional axis-systems") { }
        public override Guid ComponentGuid => new Guid("4f8984c4-7c7a-4d69-b0a2-183cbb330d20");
    }

    public class Param_Line : GH_StandardParam<GH_Line>
    {
        public Param_Line() : base("Line", "Ln", "Contains a collection of line segments") { }
        public override Guid ComponentGuid => new Guid("8529dbdf-9b6f-42e9-8e1f-c7a2bde56a70");
    }

    public class Param_Curve : GH_StandardParam<GH_Curve>
    {
        public Param_Curve() : base("Curve", "Crv", "Contains a collection of generic curves") { }
        public override Guid ComponentGuid => new Guid("d5967b9f-e8ee-436b-a8ad-29fdcecf32d5");
    }

    public class Param_Brep : GH_StandardParam<GH_Brep>
    {
        public Param_Brep() : base("Brep", "Brep", "Contains a collection of Breps (Boundary REPresentations)") { }
        public override Guid ComponentGuid => new Guid("919e146f-30ae-4aae-be34-4d72f555e7da");
    }

    public class Param_Surface : GH_StandardParam<GH_Surface>
    {
        public Param_Surface() : base("Surface", "Srf", "Contains a collection of generic surfaces") { }
        public override Guid ComponentGuid => new Guid("deaf8653-5528-4286-807c-3de8b8dad781");
    }

    public class Param_Mesh : GH_StandardParam<GH_Mesh>
    {
        public Param_Mesh() : base("Mesh", "Mesh", "Contains a collection of polygon meshes") { }
        public override Guid ComponentGuid => new Guid("1e936df3-0eea-4246-8549-514cb8862b7a");
    }

    public class Param_Box : GH_StandardParam<GH_Box>
    {
        public Param_Box() : base("Box", "Box", "Contains a collection of boxes") { }
        public override Guid ComponentGuid => new Guid("c9482db6-bea9-448d-98ff-fed6d69a8efc");
    }

    public class Param_Interval : GH_StandardParam<GH_Interval>
    {
        public Param_Interval() : base("Domain", "Dom", "Contains a collection of one-dimensional domains") { }
        public override Guid ComponentGuid => new Guid("15b7afe5-d0d0-43e1-b894-34fcfe3be384");
    }

    public class Param_Rectangle : GH_StandardParam<GH_Rectangle>
    {
        public Param_Rectangle() : base("Rectangle", "Rec", "Contains a collection of rectangles") { }
        public override Guid ComponentGuid => new Guid("abf9c670-5462-4cd8-acb3-f1ab0256dbf3");
    }

    public class Param_Transform : GH_StandardParam<GH_Transform>
    {
        public Param_Transform() : base("Transform", "X", "Contains a collection of transformations") { }
        public override Guid ComponentGuid => new Guid("ca4a5dd8-1ac2-4fc6-ae44-c8b8c4b1aa4c");
    }
}

namespace Grasshopper.Kernel.Parameters.Hints
{
    /// <summary>A type hint (how a scripting input casts its data); here only the name is kept.</summary>
    public interface IGH_TypeHint
    {
        string TypeName { get; }
    }
}
