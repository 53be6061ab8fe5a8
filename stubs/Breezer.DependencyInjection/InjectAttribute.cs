// Stand-in for the Breezer.DependencyInjection package, which no registry serves:
// only the [Inject] property marker that FontManager uses. The host's container fills such properties.
namespace Breezer.DependencyInjection;

[AttributeUsage(AttributeTargets.Property)]
public class InjectAttribute : Attribute
{
}
