/*
 * The scripts' singleton base: Softleton<T> under the name they use, so the first instance to
 * Awake becomes Instance and later ones destroy their own component.
 */
namespace LANMETRA.Core
{
	public abstract class Singleton<T> : Softleton<T> where T : Singleton<T>
	{
	}
}
