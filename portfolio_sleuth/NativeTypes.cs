/*
 * The native types that Module1's externs and wrappers take by pointer. The Win32 and C runtime
 * ones are declared as their headers give them; the GAlib classes are opaque here, each sized to
 * cover the byte offsets that Module1 reads or writes (the population's statistics up to 112 + 4,
 * the algorithm's population pointer at 180, the selection scheme's fields at 4 and 8).
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct HKEY__ { public int unused; }

[StructLayout(LayoutKind.Sequential)]
internal struct HINSTANCE__ { public int unused; }

[StructLayout(LayoutKind.Sequential)]
internal unsafe struct _SECURITY_ATTRIBUTES
{
	public uint nLength;
	public void* lpSecurityDescriptor;
	public int bInheritHandle;
}

[StructLayout(LayoutKind.Sequential)]
internal unsafe struct _iobuf
{
	public sbyte* _ptr;
	public int _cnt;
	public sbyte* _base;
	public int _flag;
	public int _file;
	public int _charbuf;
	public int _bufsiz;
	public sbyte* _tmpfname;
}

[StructLayout(LayoutKind.Sequential, Size = 116)]
internal struct GAPopulation { }

[StructLayout(LayoutKind.Sequential, Size = 188)]
internal struct GAGeneticAlgorithm { }

[StructLayout(LayoutKind.Sequential, Size = 188)]
internal struct GADemeGA { }

[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct GASelectionScheme { }

internal struct GAID { }
internal struct GAGenome { }
internal struct GA1DBinaryStringGenome { }
internal struct GABinaryString { }
internal struct GAParameterList { }
internal struct GAScalingScheme { }
internal struct GANoScaling { }
internal struct GALinearScaling { }
internal struct GASigmaTruncationScaling { }
internal struct GAPowerLawScaling { }
internal struct GASharing { }
internal struct GARankSelector { }
internal struct GARouletteWheelSelector { }
internal struct GATournamentSelector { }
internal struct GAUniformSelector { }
internal struct GASRSSelector { }
internal struct GADSSelector { }
