/*
 * Noggin variants, with Unset (value zero) as the enum's default value.
 */
namespace RenraNex.Sandbox.GH.Mellafen.Model;

public enum NogginType
{
    Unset = 0,
    Up = 1,
    Down = 2,
    Empty = 3,   
}
