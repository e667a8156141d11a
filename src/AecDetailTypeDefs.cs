/// <summary>
/// Two opaque value types that reserve 38 and 24 bytes of sequential native layout; the explicit
/// StructLayout Size sets each size, so the single long field does not decide it.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 38)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeRecord38
{
    long _storage;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeRecord24
{
    long _storage;
}
