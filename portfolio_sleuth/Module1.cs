/*
 * Gathers the native bindings, small numeric helpers and program entry points that the portfolio
 * search needs. C runtime, Win32 registry, GAlib and eSellerate routines are declared as
 * raw-pointer externs, and thin wrappers read GAlib object fields at fixed byte offsets.
 * Population statistics are computed lazily and cached inside the native population object, and
 * the deme-level setters forward to the base genetic algorithm before calling the deme overload.
 * The remaining methods share static state with the form: versionNumber selects trial or bought
 * behaviour for the menu and the store calls, and the slider helper writes riskaversionfactor and
 * returnbiasfactor.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

internal partial class Module1
{
	/// <summary>
	/// Blocks the calling thread for p0 milliseconds; when called on the UI thread, the form also
	/// stops repainting for that time.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "Sleep", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint p0);

	/// <summary>
	/// Parses a null-terminated ANSI string; text with no leading digits yields 0, so a zero result
	/// cannot tell "0" apart from bad input.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "atoi", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int atoi(sbyte* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt.dll", EntryPoint = "fclose", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public unsafe static extern int fclose(_iobuf* p0);

	/// <summary>
	/// Reads at most p1 - 1 bytes into p0, stops after a newline and keeps it, and returns null at
	/// end of file or on error; the stream must come from fopen and be released with fclose.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt.dll", EntryPoint = "fgets", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern sbyte* fgets(sbyte* p0, int p1, _iobuf* p2);

	/// <summary>
	/// Returns null when the file cannot be opened, so the result must be checked before it reaches
	/// fgets or fclose.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "fopen", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern _iobuf* fopen(sbyte* p0, sbyte* p1);

	/// <summary>
	/// Ends the process at once, without returning through the Windows Forms message loop.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt.dll", EntryPoint = "exit", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public static extern void exit(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt.dll", EntryPoint = "strstr", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte* strstrImpl(sbyte* _Str, sbyte* _SubStr);

	/// <summary>
	/// Keeps its position in hidden static state: the first call passes the string and later calls
	/// pass null to continue. It writes zero bytes into p0, so the buffer must be writable and no
	/// other tokenizing may interleave.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "strtok", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern sbyte* strtok(sbyte* p0, sbyte* p1);

	/// <summary>
	/// Returns NaN for a negative argument rather than throwing.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "sqrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern double sqrt(double p0);

	[DllImport("msvcrt.dll", EntryPoint = "fabs", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern double fabs(double p0);

	/// <summary>
	/// From here the GAlib routines take the object they act on first, so every pointer passed must
	/// point at a live native object of the named type.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void SharingEvaluate(GASharing* p0, GAPopulation* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void PowerLawScalingEvaluate(GAPowerLawScaling* p0, GAPopulation* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void SigmaTruncationScalingEvaluate(GASigmaTruncationScaling* p0, GAPopulation* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void LinearScalingEvaluate(GALinearScaling* p0, GAPopulation* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void NoScalingEvaluate(GANoScaling* p0, GAPopulation* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern GAGenome* DSSelectorSelect(GADSSelector* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DSSelectorUpdate(GADSSelector* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern GAGenome* SRSSelectorSelect(GASRSSelector* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void SRSSelectorUpdate(GASRSSelector* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern GAGenome* UniformSelectorSelect(GAUniformSelector* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern GAGenome* TournamentSelectorSelect(GATournamentSelector* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern GAGenome* RouletteWheelSelectorSelect(GARouletteWheelSelector* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void RouletteWheelSelectorUpdate(GARouletteWheelSelector* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern GAGenome* RankSelectorSelect(GARankSelector* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DemeGAStep(GADemeGA* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void DemeGAInitialize(GADemeGA* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DemeGAReplacement(GADemeGA* p0, int p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DemeGAMigration(GADemeGA* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int DemeGACount(GADemeGA* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DemeGADestroy(GADemeGA* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern GADemeGA* DemeGAConstruct(GADemeGA* p0, GAGenome* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void BinaryStringGenomeDestroy(GA1DBinaryStringGenome* p0);

	/// <summary>
	/// Like atoi, returns 0.0 when no number can be parsed, so a zero result does not prove the
	/// text was "0".
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt.dll", EntryPoint = "atof", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public unsafe static extern double atof(sbyte* p0);

	[DllImport("galib")]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern GAScalingScheme* Scaling(GADemeGA* a, int which, GAScalingScheme* s);

	[DllImport("galib")]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern int PopulationSize(GADemeGA* a, int which, uint n);

	[DllImport("galib")]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern int GeneticAlgorithmPopulationSize(GAGeneticAlgorithm* a, uint n);

	[DllImport("galib")]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern GAScalingScheme* PopulationScaling(GAPopulation* a, GAScalingScheme* s);

	/// <summary>
	/// Shares its name with the void* overload below; C# picks this form for numeric values and the
	/// other for pointers.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern int SetParameter(GAParameterList* p0, sbyte* p1, double p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void PopulationSort(GAPopulation* p0, int p1, int p2);

	[DllImport("galib")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void PopulationStatistics(GAPopulation* a, int flag);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void SharingCopy(GASharing* p0, GAScalingScheme* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern float SigmaTruncationMultiplier(GASigmaTruncationScaling* p0, float p1);

	/// <summary>
	/// Allocates p0 bytes on the native heap, outside the garbage collector; the memory is released
	/// only through delete, never by the runtime.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("msvcrt.dll", EntryPoint = "malloc", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public unsafe static extern void* @new(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SetParameter(GAParameterList* p0, sbyte* p1, void* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt.dll", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public unsafe static extern void delete(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void BinaryStringCopy(GABinaryString* p0, GABinaryString* p1);

	/// <summary>
	/// The double-exponent form; a call with an int exponent resolves to the managed pow overload
	/// further down instead.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "pow", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern double pow(double p0, double p1);

	/// <summary>
	/// Copies up to and including the terminating zero with no length limit, so p0 must hold at
	/// least lstrlenA(p1) + 1 bytes.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("kernel32.dll", EntryPoint = "lstrcpyA", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte* lstrcpyA(sbyte* p0, sbyte* p1);

	/// <summary>
	/// p5 is in/out: on entry it holds the buffer size and on return the stored byte count. A
	/// nonzero result is a Win32 error code, and the contents of p4 should then not be used.
	/// </summary>
	[DllImport("advapi32.dll", EntryPoint = "RegQueryValueExA", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int RegQueryValueExA(HKEY__* p0, sbyte* p1, uint* p2, uint* p3, byte* p4, uint* p5);

	/// <summary>
	/// Returns zero on success and writes the opened handle through p4; each key opened or created
	/// must be closed with RegCloseKey.
	/// </summary>
	[DllImport("advapi32.dll", EntryPoint = "RegOpenKeyExA", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int RegOpenKeyExA(HKEY__* p0, sbyte* p1, uint p2, uint p3, HKEY__** p4);

	[DllImport("advapi32.dll", EntryPoint = "RegCloseKey", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int RegCloseKey(HKEY__* p0);

	[DllImport("kernel32.dll", EntryPoint = "lstrlenA", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int lstrlenA(sbyte* p0);

	/// <summary>
	/// p5 is the byte count of p4; for string values it should include the terminating zero.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("advapi32.dll", EntryPoint = "RegSetValueExA", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int RegSetValueExA(HKEY__* p0, sbyte* p1, uint p2, uint p3, byte* p4, uint p5);

	/// <summary>
	/// Opens the key if it already exists and otherwise creates it; p8 receives which of the two
	/// happened.
	/// </summary>
	[DllImport("advapi32.dll", EntryPoint = "RegCreateKeyExA", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern int RegCreateKeyExA(HKEY__* p0, sbyte* p1, uint p2, sbyte* p3, uint p4, uint p5, _SECURITY_ATTRIBUTES* p6, HKEY__** p7, uint* p8);

	/// <summary>
	/// The eSellerate routines return uint status codes; callers compare them with specific values,
	/// as EngineInstalled and the update methods do with 1.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint eSellerate_ManualActivateSerialNumber(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern uint eSellerate_ActivateSerialNumber(sbyte* p0, sbyte* p1, sbyte* p2, ushort p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern uint eSellerate_ValidateActivation(sbyte* p0, sbyte* p1, sbyte* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint eSellerate_LaunchUpdate(sbyte* p0, sbyte* p1);

	/// <summary>
	/// With a null module handle, p1 receives the running executable's path. p2 is the buffer size
	/// in characters, and the return value is the copied length, 0 on failure.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("kernel32.dll", EntryPoint = "GetModuleFileNameA", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public unsafe static extern uint GetModuleFileNameA(HINSTANCE__* p0, sbyte* p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern ushort eSellerate_IndexFileLocationData(void* p0, sbyte** p1, sbyte** p2, ushort p3);

	/// <summary>
	/// Hands back a result block through the final void** parameter, the same pointer type the
	/// Index routines read and eSellerate_DeleteResultData takes.
	/// </summary>
	[DllImport("esellerate")]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern uint eSellerate_CheckForUpdate(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4, sbyte* p5, ushort p6, sbyte* p7, sbyte* p8, sbyte* p9, sbyte* p10, sbyte* p11, void** p12);

	[DllImport("esellerate")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void eSellerate_DeleteResultData(void* p0);

	[DllImport("esellerate")]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern ushort eSellerate_IndexSerialNumberData(void* p0, sbyte** p1, sbyte** p2, sbyte** p3, ushort p4);

	[DllImport("esellerate")]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern uint eSellerate_Purchase(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3, sbyte* p4, sbyte* p5, ushort p6, sbyte* p7, sbyte* p8, sbyte* p9, sbyte* p10, sbyte* p11, void** p12);

	[DllImport("esellerate")]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public static extern uint eSellerate_InstallEngine();

	/// <summary>
	/// An int exponent resolves to this overload instead of the native pow(double, double), so the
	/// result comes from repeated multiplication: pow(1.5, 2) is 1.5 * 1.5 = 2.25.
	/// </summary>
	internal static double pow(double _X, int _Y)
	{
		return IntegerPower(_X, _Y);
	}

	/// <summary>
	/// Does the same work as Main: blocks in Application.Run until the form closes, then returns 0
	/// whatever happened. The handles, command line and show flag are never read.
	/// </summary>
	internal unsafe static int WinMain(HINSTANCE__* hInstance, HINSTANCE__* hPrevInstance, sbyte* lpCmdLine, int nCmdShow)
	{
		// Windows Forms expects its UI thread to be a single-threaded apartment for features such
		// as the clipboard and drag-and-drop, so this is set before any form exists.
		System.Threading.Thread.CurrentThread.ApartmentState = System.Threading.ApartmentState.STA;
		Application.Run(new portfolio_sleuth.Form1());
		return 0;
	}

	/// <summary>
	/// Raises _X to _Y by repeated squaring: each set bit of |_Y|, lowest first, multiplies the
	/// matching square of _X into the result. For _X = 2 and _Y = 5 (binary 101), the result
	/// becomes 2, stays 2 while _X squares to 4 and then 16, and finally becomes 2 * 16 = 32.
	/// </summary>
	internal static double IntegerPower(double _X, int _Y)
	{
		// Works on the magnitude only; the sign is applied at the end by taking the reciprocal.
		uint bits = ((_Y < 0) ? ((uint)(-_Y)) : ((uint)_Y));
		double result = 1.0;
		while (true)
		{
			if ((bits & 1) != 0)
			{
				result *= _X;
			}
			bits >>= 1;
			// Because the loop leaves before squaring, _X is squared only while higher bits
			// remain; _Y = 0 exits on the first pass and returns 1.0.
			if (bits == 0)
			{
				break;
			}
			_X *= _X;
		}
		// _Y = -2 with _X = 2 gives 4, which is returned as 1 / 4 = 0.25; a zero _X with a
		// negative _Y gives infinity from the division.
		if (_Y < 0)
		{
			return 1.0 / result;
		}
		return result;
	}

	/// <summary>
	/// Returns a pointer into _Str at the first match, or null when there is none, so the result
	/// shares _Str's buffer and lifetime.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static sbyte* strstr(sbyte* _Str, sbyte* _SubStr)
	{
		return strstrImpl(_Str, _SubStr);
	}

	/// <summary>
	/// Math.Abs(float) already returns float, so the value stays in single precision rather than
	/// passing through the native double fabs.
	/// </summary>
	internal static float fabsf(float _X)
	{
		return Math.Abs(_X);
	}

	/// <summary>
	/// A float argument selects this overload over the native fabs(double); the result is the same
	/// as fabsf.
	/// </summary>
	internal static float fabs(float _X)
	{
		return Math.Abs(_X);
	}

	/// <summary>
	/// Returns a fixed id that does not depend on a. The class-id methods below each return their
	/// own constant, 40 to 46 for selection schemes and 15 to 20 for scaling schemes, so classes
	/// can be told apart by number.
	/// </summary>
	internal unsafe static int ClassId(GAID* a)
	{
		return 0;
	}

	internal unsafe static int SelectionSchemeClassId(GASelectionScheme* a)
	{
		return 40;
	}

	/// <summary>
	/// Copies the int fields at offsets 4 and 8. Offset 4 is the slot SelectionSchemeAssign fills
	/// with the population pointer, so the copy refers to the same population as orig rather than
	/// to a duplicate of it.
	/// </summary>
	internal unsafe static void SelectionSchemeCopy(GASelectionScheme* a, GASelectionScheme* orig)
	{
		*(int*)((byte*)a + 4) = *(int*)((byte*)orig + 4);
		*(int*)((byte*)a + 8) = *(int*)((byte*)orig + 8);
	}

	/// <summary>
	/// Attaches the scheme to population p by writing the pointer's value into the int at offset 4.
	/// </summary>
	internal unsafe static void SelectionSchemeAssign(GASelectionScheme* a, GAPopulation* p)
	{
		*(int*)((byte*)a + 4) = (int)p;
	}

	/// <summary>
	/// Does nothing at the base level; the roulette-wheel, SRS and DS selectors declare their own
	/// Update routines above.
	/// </summary>
	internal unsafe static void SelectionSchemeUpdate(GASelectionScheme* a)
	{
	}

	internal unsafe static int RankSelectorClassId(GARankSelector* a)
	{
		return 41;
	}

	internal unsafe static int RouletteWheelSelectorClassId(GARouletteWheelSelector* a)
	{
		return 42;
	}

	internal unsafe static int TournamentSelectorClassId(GATournamentSelector* a)
	{
		return 43;
	}

	internal unsafe static int UniformSelectorClassId(GAUniformSelector* a)
	{
		return 44;
	}

	internal unsafe static int SRSSelectorClassId(GASRSSelector* a)
	{
		return 45;
	}

	internal unsafe static int DSSelectorClassId(GADSSelector* a)
	{
		return 46;
	}

	internal unsafe static int ScalingSchemeClassId(GAScalingScheme* a)
	{
		return 15;
	}

	/// <summary>
	/// Copies nothing at this level; the sharing scheme's own data is copied by SharingCopy.
	/// </summary>
	internal unsafe static void ScalingSchemeCopy(GAScalingScheme* a, GAScalingScheme* e)
	{
	}

	internal unsafe static int NoScalingClassId(GANoScaling* a)
	{
		return 16;
	}

	internal unsafe static int LinearScalingClassId(GALinearScaling* a)
	{
		return 17;
	}

	internal unsafe static int SigmaTruncationScalingClassId(GASigmaTruncationScaling* a)
	{
		return 18;
	}

	internal unsafe static int PowerLawScalingClassId(GAPowerLawScaling* a)
	{
		return 19;
	}

	internal unsafe static int SharingClassId(GASharing* a)
	{
		return 20;
	}

	/// <summary>
	/// Statistics are computed lazily: while the int at offset 32 is zero, PopulationStatistics(a,
	/// 0) fills the cached values, and the float at offset 96 is read afterwards.
	/// </summary>
	internal unsafe static float Average(GAPopulation* a)
	{
		if (*(int*)((byte*)a + 32) == 0)
		{
			PopulationStatistics(a, 0);
		}
		return *(float*)((byte*)a + 96);
	}

	/// <summary>
	/// Reads offset 100. It shares the offset-32 check with Average, Deviation, Maximum and
	/// Minimum, so whichever of them runs first decides whether PopulationStatistics is called.
	/// </summary>
	internal unsafe static float Variance(GAPopulation* a)
	{
		if (*(int*)((byte*)a + 32) == 0)
		{
			PopulationStatistics(a, 0);
		}
		return *(float*)((byte*)a + 100);
	}

	/// <summary>
	/// Reads offset 104, next to the variance at 100, under the same lazy check.
	/// </summary>
	internal unsafe static float Deviation(GAPopulation* a)
	{
		if (*(int*)((byte*)a + 32) == 0)
		{
			PopulationStatistics(a, 0);
		}
		return *(float*)((byte*)a + 104);
	}

	/// <summary>
	/// Reads offset 108; Minimum follows at 112, so the five cached floats sit back to back from
	/// 96.
	/// </summary>
	internal unsafe static float Maximum(GAPopulation* a)
	{
		if (*(int*)((byte*)a + 32) == 0)
		{
			PopulationStatistics(a, 0);
		}
		return *(float*)((byte*)a + 108);
	}

	internal unsafe static float Minimum(GAPopulation* a)
	{
		if (*(int*)((byte*)a + 32) == 0)
		{
			PopulationStatistics(a, 0);
		}
		return *(float*)((byte*)a + 112);
	}

	/// <summary>
	/// Reads the population pointer at offset 180 of the algorithm object, sets the scaling scheme
	/// on that population and returns what PopulationScaling returns.
	/// </summary>
	internal unsafe static GAScalingScheme* GeneticAlgorithmScaling(GAGeneticAlgorithm* a, GAScalingScheme* s)
	{
		return PopulationScaling(*(GAPopulation**)((byte*)a + 180), s);
	}

	/// <summary>
	/// Uses the same offset 180 as GeneticAlgorithmScaling, which is what lets PopulationSize below
	/// pass a GADemeGA pointer as a GAGeneticAlgorithm.
	/// </summary>
	internal unsafe static GAPopulation* DemePopulation(GADemeGA* a)
	{
		return *(GAPopulation**)((byte*)a + 180);
	}

	/// <summary>
	/// Sets the size on the base genetic algorithm first, then calls the native three-argument
	/// overload with -1 and n. Only that second result is returned; the return value of the base
	/// call is dropped.
	/// </summary>
	internal unsafe static int PopulationSize(GADemeGA* a, uint n)
	{
		GeneticAlgorithmPopulationSize((GAGeneticAlgorithm*)a, n);
		return PopulationSize(a, -1, n);
	}

	/// <summary>
	/// Follows the same two-step pattern as PopulationSize: the scheme is set on the population at
	/// offset 180, then passed to the native Scaling with -1, whose result is returned.
	/// </summary>
	internal unsafe static GAScalingScheme* Scaling(GADemeGA* a, GAScalingScheme* s)
	{
		PopulationScaling(*(GAPopulation**)((byte*)a + 180), s);
		return Scaling(a, -1, s);
	}

	/// <summary>
	/// The exit code is always 0, however the form was closed.
	/// </summary>
	[STAThread]
	internal static int Main()
	{
		Application.Run(new portfolio_sleuth.Form1());
		return 0;
	}

	/// <summary>
	/// Splits the value in textBox1 into two factors that sum to 1.0 up to rounding: 3 gives risk
	/// aversion 3 * 0.1 = 0.3 and return bias (10 - 3) * 0.1 = 0.7. Inputs outside 0 to 10 make one
	/// factor negative; 12, for example, gives 1.2 and -0.2.
	/// </summary>
	internal static int apply_autoset_values(TextBox textBox18, TextBox textBox19, TextBox textBox1)
	{
		double autosetValue = Convert.ToDouble(textBox1.Text);
		double riskAversion = autosetValue * 0.1;
		textBox18.Text = Convert.ToString(riskAversion);
		// Sets both the box and the shared field, keeping the display and riskaversionfactor in
		// step; the field holds the float cast of the shown double.
		riskaversionfactor = (float)riskAversion;
		double returnBias = (10.0 - autosetValue) * 0.1;
		textBox19.Text = Convert.ToString(returnBias);
		returnbiasfactor = (float)returnBias;
		return 0;
	}

	/// <summary>
	/// True exactly when eSellerate_InstallEngine returns something other than 1, the same test
	/// that es_PurchaseUpdate and es_DemoUpdate apply before calling the store. Each call runs the
	/// install routine again; no answer is cached.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EngineInstalled()
	{
		uint num = eSellerate_InstallEngine();
		return ((num == 1) ? 1u : 0u) == 0u;
	}

	/// <summary>
	/// Sets four controls from versionNumber. Version 0 gives menuItem14 the buy wording and shows
	/// or enables the rest; version 1 relabels the same menuItem14 for updates, hides button24 and
	/// disables menuItem6 and menuItem16. Any other value leaves all four controls as they were.
	/// </summary>
	internal static void AdjustMenu(MenuItem menuItem14, MenuItem menuItem6, MenuItem menuItem16, Button button24)
	{
		switch (versionNumber)
		{
		case 0:
			menuItem14.Text = "Buy Portfolio Sleuth now...";
			button24.Visible = true;
			menuItem6.Enabled = true;
			menuItem16.Enabled = true;
			break;
		case 1:
			menuItem14.Text = "Check for software update...";
			menuItem6.Enabled = false;
			button24.Visible = false;
			menuItem16.Enabled = false;
			break;
		}
	}

	/// <summary>
	/// Acts only when eSellerate_InstallEngine returns something other than 1, then branches on the
	/// same versionNumber values that AdjustMenu uses: 0 returns the result of yi and 1 returns the
	/// result of yj.
	/// </summary>
	internal static int es_PurchaseUpdate()
	{
		int result = 0;
		uint num = eSellerate_InstallEngine();
		if (num != 1)
		{
			switch (versionNumber)
			{
			case 0:
				result = yi();
				break;
			case 1:
				result = yj();
				break;
			}
		}
		// Returns 0 when the engine call gave 1 or versionNumber is neither 0 nor 1, so a caller
		// cannot tell a skipped call from one that itself returned 0.
		return result;
	}

	/// <summary>
	/// Applies the same engine check as es_PurchaseUpdate but acts only for versionNumber 0,
	/// returning the result of yk. In the bought state, or when the engine call returns 1, it does
	/// nothing and returns 0.
	/// </summary>
	internal static int es_DemoUpdate()
	{
		int result = 0;
		uint num = eSellerate_InstallEngine();
		if (num != 1 && versionNumber == 0)
		{
			result = yk();
		}
		return result;
	}

	/// <summary>
	/// 0 is the trial and 1 bought; it starts as the trial, and only a serial number in the
	/// store's answer to a purchase (yi) makes it bought.
	/// </summary>
	internal static int versionNumber;

	internal static float riskaversionfactor;

	internal static float returnbiasfactor;

	// The three store routines hand the store no strings (IDs, SKUs), so each passes none.

	/// <summary>
	/// The purchase: returns the store's status, and makes the program bought when the store's
	/// answer holds a serial number.
	/// </summary>
	internal unsafe static int yi()
	{
		void* result = null;
		int status = (int)eSellerate_Purchase(null, null, null, null, null, null, 0, null, null, null, null, null, &result);
		if (result != null)
		{
			sbyte* serialNumber = null, name = null, company = null;
			if (eSellerate_IndexSerialNumberData(result, &serialNumber, &name, &company, 1) != 0 && serialNumber != null)
			{
				versionNumber = 1;
			}
			eSellerate_DeleteResultData(result);
		}
		return status;
	}

	/// <summary>
	/// The update check of the bought program.
	/// </summary>
	internal static int yj()
	{
		return CheckForUpdate();
	}

	/// <summary>
	/// The demo's update check.
	/// </summary>
	internal static int yk()
	{
		return CheckForUpdate();
	}

	private unsafe static int CheckForUpdate()
	{
		void* result = null;
		int status = (int)eSellerate_CheckForUpdate(null, null, null, null, null, null, 0, null, null, null, null, null, &result);
		if (result != null)
		{
			eSellerate_DeleteResultData(result);
		}
		return status;
	}
}
