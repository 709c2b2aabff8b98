/*
 * An empty COM interop enum, matched by GUID and name through TypeIdentifier.
 */
using System.Runtime.InteropServices;
namespace VSFlex8U
{
	[TypeIdentifier("c115893a-a3bf-43af-b28d-69db846077f3", "VSFlex8U.AlignmentSettings")]
	public enum AlignmentSettings
	{
	}
}
