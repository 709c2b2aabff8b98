/*
 * Declares the COM interface of a grid helper object, used to check whether a printer is available
 * and to get a licensed flex grid as a raw IUnknown reference.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace FLEXGRIDHELPERLib
{
	[CompilerGenerated]
	[Guid("A54C7DFE-085A-46D9-8DED-10306917114E")]
	[TypeIdentifier]
	[ComImport]
	public interface IFlexGridHelper
	{
		[DispId(13)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		bool IsPrinterAvailable();

		[DispId(17)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetLicensedFlexGrid([MarshalAs(UnmanagedType.IUnknown)] out object pUnkVsFlexGrid);
	}
}
