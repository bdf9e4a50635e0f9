/*
 * Wraps an opaque 28-byte native block that managed code reaches only through pointers, handing
 * assignment and release to Module1.
 */
namespace std {
    /// <summary>
    /// With a fixed Size and no declared fields, the struct keeps a 28-byte layout whose members
    /// managed code cannot read.
    /// </summary>
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size=28)]
    [global::Microsoft.VisualC.MiscellaneousBitsAttribute(64)]
    [global::System.Runtime.CompilerServices.UnsafeValueTypeAttribute()]
    [global::Microsoft.VisualC.DebugInfoInPDBAttribute()]
    [global::System.Runtime.CompilerServices.NativeCppClassAttribute()]
    public struct NativeBlock {
        
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        public unsafe static void AssignFrom(NativeBlock* target, NativeBlock* source) {
            Module1.AssignBlock(target, source);
        }
        
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        public unsafe static void Release(NativeBlock* target) {
            Module1.ReleaseBlock(target);
        }
    }
}
