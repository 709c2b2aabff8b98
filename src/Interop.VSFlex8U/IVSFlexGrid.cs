/*
 * Declares the part of a COM flex grid control's interface that managed code uses. It covers row
 * and column counts, fixed rows and columns, cell text, word wrap, grid lines, auto-sizing, column
 * alignment and clearing. Each member carries the dispatch ID of the COM member it maps to, and
 * the runtime's COM interop supplies every body. Changing an ID or a signature therefore changes
 * which COM member is reached, or how its arguments are marshaled.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace VSFlex8U
{
	/// <summary>
	/// The runtime matches this local declaration to the real COM interface through the Guid
	/// together with TypeIdentifier, so the GUID has to equal the control's own.
	/// </summary>
	[CompilerGenerated]
	[Guid("8951B2CE-ED39-4CF9-AA53-EFE34AE4A24E")]
	[TypeIdentifier]
	[ComImport]
	public interface IVSFlexGrid
	{
		[DispId(7)]
		int Rows
		{
			[DispId(7)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(7)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		[DispId(8)]
		int Cols
		{
			[DispId(8)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(8)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		[DispId(11)]
		int FixedRows
		{
			[DispId(11)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(11)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		[DispId(12)]
		int FixedCols
		{
			[DispId(12)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(12)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		/// <summary>
		/// Dispatch ID 0 is the COM default member, so this is the control's value property,
		/// marshaled as a BSTR in both directions.
		/// </summary>
		[DispId(0)]
		string Text
		{
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(0)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(25)]
		bool WordWrap
		{
			[DispId(25)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(25)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		[DispId(41)]
		GridStyleSettings GridLines
		{
			[DispId(41)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(41)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		/// <summary>
		/// -515 is the standard dispatch ID for a control's window handle, which is read-only here
		/// and typed as a 32-bit int.
		/// </summary>
		[DispId(-515)]
		int hWnd
		{
			[DispId(-515)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}

		[DispId(93)]
		AutoSizeSettings AutoSizeMode
		{
			[DispId(93)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(93)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		/// <summary>
		/// C# reaches this as an indexer, grid[col], while IndexerName keeps ColAlignment as its
		/// metadata name, and the index is a column number.
		/// </summary>
		[IndexerName("ColAlignment")]
		[DispId(119)]
		AlignmentSettings this[int Col]
		{
			[DispId(119)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(119)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		/// <summary>
		/// TextMatrix takes both a row and a column index, which a named C# property cannot
		/// express. So its getter and setter appear as SpecialName methods sharing dispatch ID 130,
		/// called directly with row then column.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[SpecialName]
		[DispId(130)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_TextMatrix(int Row, int Col);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(130)]
		[SpecialName]
		void set_TextMatrix(int Row, int Col, [In] [MarshalAs(UnmanagedType.BStr)] string pVal);

		/// <summary>
		/// Where and What are optional and marshaled as VARIANTs, so any boxed value can be passed
		/// for either.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(131)]
		void Clear([Optional] [MarshalAs(UnmanagedType.Struct)] object Where, [Optional] [MarshalAs(UnmanagedType.Struct)] object What);

		/// <summary>
		/// Col1 is the only required argument, and Col2, Equal and ExtraSpace are optional
		/// VARIANTs.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(147)]
		void AutoSize(int Col1, [Optional] [MarshalAs(UnmanagedType.Struct)] object Col2, [Optional] [MarshalAs(UnmanagedType.Struct)] object Equal, [Optional] [MarshalAs(UnmanagedType.Struct)] object ExtraSpace);
	}
}
