/*
 * Base type for the effects that member operations produce on profile face breps.
 */
using Rhino.Geometry;
using RenraNex.Members;

namespace RenraNex.Rhino.Core.Visualization;

public abstract record MemberBrepOperationEffect;
