/*
 * Defines OnExit, a parameterless delegate type that returns nothing.
 */
namespace PPTImporter2
{
	public delegate void OnExit();
}
