/*
 * Declares one internal header region, Title, with explicit value 28.
 */
namespace Grid
{
	internal enum HeaderRegion
	{
		Title = 28
	}
}
