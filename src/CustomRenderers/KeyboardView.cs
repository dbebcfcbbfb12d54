/*
 * A Grid subclass that adds no members or behavior of its own.
 */
namespace PrideTro.CustomRenderers;

public class KeyboardView : Grid
{

}
