/*
 * Recipe step that groups a member tree by a chosen property path under a named level.
 * RegisterParams builds the set of properties for the path parameter, ToOp passes the level name
 * and path to GroupByProperty.Create, and TryLoadFrom reads both back by reflection from any
 * closed GroupByProperty type.
 */
using STUDIO.Core.DataStructures.PropertyPaths;
using STUDIO.Core.DataStructures.PropertyPaths.Abstractions;
using STUDIO.Core.DataStructures.PropertyPaths.Properties;
using STUDIO.Core.DataStructures.Trees.Abstractions;
using STUDIO.Core.DataStructures.Trees.Ops;
using STUDIO.Core.DataStructures.Trees.Ops.Group;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;
using RenraNex.Queries.Properties.MemberTypes;
using RenraNex.Queries.Properties.Members;
using RenraNex.UI.Recipes.Core.Params.Properties;
using RenraNex.UI.Recipes.Core.Params.Simple;
using RenraNex.UI.Recipes.Core.Steps;

namespace RenraNex.UI.Recipes.Core.Kits.MemberTrees.Steps.Group;

public class GroupByPropertyStep : StepBase<ITreeOp<Member>>
{
    private TextParam _level;
    private PropertyPathParam<INode<Member>> _propertyPath;

    public GroupByPropertyStep()
        : base("GroupByProprety", "Group By Property", "Group") { }

    protected override void RegisterParams(ParamManager p)
    {
        _level = p.AddText("Level name", "Level", "Label", "Assembly", false);

        // The registry passed to the path parameter holds these eight property types and is built
        // anew on each call.
        var registry = new PropertyRegistry();
        registry.Register<IdProperty>();
        registry.Register<NameProperty>();
        registry.Register<AssemblyProperty>();
        registry.Register<MemberTypeProperty>();
        registry.Register<StructureProperty>();
        registry.Register<MachineProperty>();
        registry.Register<AttributeProperty>();
        registry.Register<NodeItemProperty<Member>>();

        var propertyPathParam = new PropertyPathParam<INode<Member>>(
            "Property path",
            "Property",
            "The property to group by",
            registry,
            new PropertyEditorRegistry()
        );

        _propertyPath = p.Add(propertyPathParam);
    }

    public override ITreeOp<Member> ToOp()
    {
        return GroupByProperty.Create<Member>("GroupByProperty", _level.Value, _propertyPath.Value);
    }

    public override bool TryLoadFrom(ITreeOp<Member> op)
    {
        var type = op.GetType();

        // The type arguments are not known here, so the check is on the generic definition, and
        // any closed GroupByProperty<,> passes.
        if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(GroupByProperty<,>))
            return false;

        var levelProp = type.GetProperty("LevelName");
        if (levelProp != null)
            _level.Value = (string)(levelProp.GetValue(op) ?? "");

        var pathProp = type.GetProperty("Property");
        if (pathProp != null)
        {
            // A missing Property member, or a value that is not an IProperty, leaves the current
            // path unchanged, yet the method still returns true.
            if (pathProp.GetValue(op) is IProperty path)
                _propertyPath.Value = path;
        }

        return true;
    }
}
